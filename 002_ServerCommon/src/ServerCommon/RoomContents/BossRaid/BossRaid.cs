/*
 * Defines the boss-raid room packets exchanged between client and server: requests, responses and
 * notifications, each identified by the packet number its constructor stores in pn. Every class
 * follows one pattern. SerializeToBytes writes the shared header through SerializeHeaderToBytes
 * and appends its own fields with the Write helpers while a cursor advances. It then stamps the
 * total byte count over the four bytes at startpos, and DeserializeFromBytes reads the header and
 * the same fields back in the same order. Nothing on the wire names a field, so a class's two
 * methods must agree exactly on field order and type. Nested values such as PlayerDescription,
 * PlayerExtendInfo, Position3D and CombatObjectData write and read themselves through the same
 * shared cursor.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ServerCommon;
using ServerCommon.RoomContents.BossRaid.DataClass;
using static ServerCommon.RoomContents.ProtocolHeader;

namespace ServerCommon.RoomContents.BossRaid
{
//::::::::::제작:::::::::://

////////////////////////
//AI 지정 설정 해제
////////////////////////

	// MMO_MSC_PT47 요청
	public class SetAIPlayerRequest : ProtocolHeader
	{
		public string ctoken; // 클라이언트 토큰
		public int memberNo;
		public bool bSet;
		public int ai_teamidx;
		public int roletype;

		/// <summary>
		/// The constructor only fixes pn at 47; every payload field must be assigned by the sender
		/// before SerializeToBytes, as nothing here fills them.
		/// </summary>
		public SetAIPlayerRequest()
		{
			pn = 47;
		}
		
		/// <summary>
		/// Reading the header first leaves curpos at the payload start; the five fields then follow
		/// in the same order SerializeToBytes writes them, and moving any read would shift every
		/// later field onto the wrong bytes.
		/// </summary>
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			ctoken = ReadString(buffer, ref curpos, len);
			memberNo = ReadInt(buffer, ref curpos, len);
			bSet = ReadBool(buffer, ref curpos, len);
			ai_teamidx = ReadInt(buffer, ref curpos, len);
			roletype = ReadInt(buffer, ref curpos, len);
		}
		
		/// <summary>
		/// The caller must supply a buffer large enough for the whole message, since only the
		/// header writer receives maxlen and the field writes here are given no limit.
		/// </summary>
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteString(buffer, ref curpos, ctoken);
			WriteInt(buffer, ref curpos, memberNo);
			WriteBool(buffer, ref curpos, bSet);
			WriteInt(buffer, ref curpos, ai_teamidx);
			WriteInt(buffer, ref curpos, roletype);
			// curpos has advanced past everything written, so the difference is the full message
			// length including the header; for example startpos 100 and a final curpos of 137 give
			// a size of 37.
			int size = curpos - startpos;
			// The length is only known once all fields are written, so it is patched afterwards as
			// a 4-byte int in the machine's byte order over the bytes at startpos, replacing
			// whatever the header put in those four bytes.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
	// MMO_MSC_PT48 응답
	public class SetAIPlayerResponse : ResponseHeader
	{
		/// <summary>
		/// Carries memberNo, bSet and ai_teamidx under the request's names, but neither ctoken nor
		/// roletype.
		/// </summary>
		public int memberNo;
		public bool bSet;
		public int ai_teamidx;

		public SetAIPlayerResponse()
		{
			pn = 48;
		}
		
		/// <summary>
		/// ResponseHeader's header reader runs first, so any extra header fields a response carries
		/// are consumed before memberNo is read.
		/// </summary>
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			memberNo = ReadInt(buffer, ref curpos, len);
			bSet = ReadBool(buffer, ref curpos, len);
			ai_teamidx = ReadInt(buffer, ref curpos, len);
		}
		
		/// <summary>
		/// Same cursor-and-patch scheme as the request; the returned size is what the caller should
		/// send from startpos.
		/// </summary>
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, memberNo);
			WriteBool(buffer, ref curpos, bSet);
			WriteInt(buffer, ref curpos, ai_teamidx);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
	// MMO_MSC_PT14 요청
	public class TestEnterRoomRequest : ProtocolHeader
	{
		public string ctoken; // 클라이언트 토큰
		public string ticket; // 사인받은 티켓
		/// <summary>
		/// Defaults to "{}" so an unset value still serializes as an empty JSON object rather than
		/// relying on how WriteString treats null.
		/// </summary>
		public string gameDatasJSON = "{}";  // 최초 입장시 게임별로 JSON 형태로 전달.

		public TestEnterRoomRequest()
		{
			pn = 14;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			// ctoken, ticket and the JSON string are all length-dependent strings, so each must be
			// read in turn before the next one's position is known.
			ctoken = ReadString(buffer, ref curpos, len);
			ticket = ReadString(buffer, ref curpos, len);
			gameDatasJSON = ReadString(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteString(buffer, ref curpos, ctoken);
			WriteString(buffer, ref curpos, ticket);
			WriteString(buffer, ref curpos, gameDatasJSON);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
	// MMO_MSC_PT15 응답
	public class TestEnterRoomResponse : ResponseHeader
	{
		public long roomNo;
		/// <summary>
		/// Sits between roomNo and partyNo, so partyNo lands at an offset that depends on the JSON
		/// length and cannot be reached without reading the string first.
		/// </summary>
		public string gameDatasJSON = "{}";
		public int partyNo;

		public TestEnterRoomResponse()
		{
			pn = 15;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			roomNo = ReadLong(buffer, ref curpos, len);
			gameDatasJSON = ReadString(buffer, ref curpos, len);
			// partyNo is read last, after the variable-length string, matching the write order
			// below.
			partyNo = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteLong(buffer, ref curpos, roomNo);
			WriteString(buffer, ref curpos, gameDatasJSON);
			WriteInt(buffer, ref curpos, partyNo);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
	// MMO_MSC_PT22 요청
	public class RefreshRoomContextRequest : ProtocolHeader
	{
		/// <summary>
		/// Wire order puts roomidx before ctoken, unlike SetAIPlayerRequest and
		/// TestEnterRoomRequest, which start with ctoken.
		/// </summary>
		public long roomidx;
		public string ctoken; // 클라이언트 토큰

		public RefreshRoomContextRequest()
		{
			pn = 22;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			roomidx = ReadLong(buffer, ref curpos, len);
			ctoken = ReadString(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteLong(buffer, ref curpos, roomidx);
			WriteString(buffer, ref curpos, ctoken);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
	// MMO_MSC_PT23 응답
	public class RefreshRoomContextResponse : ResponseHeader
	{
		/// <summary>
		/// Sent as a plain int with no range check here, so any value the sender sets travels
		/// unchanged.
		/// </summary>
		public int roomstate;
		public string gameDatasJSON = "{}"; 
		public RefreshRoomContextResponse()
		{
			pn = 23;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			roomstate = ReadInt(buffer, ref curpos, len);
			// roomstate precedes the JSON, so a reader gets the state even if it ignores the JSON
			// payload that follows.
			gameDatasJSON = ReadString(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
		
			WriteInt(buffer, ref curpos, roomstate);
			WriteString(buffer, ref curpos, gameDatasJSON);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
////////////////////////
//선택 구매
////////////////////////

	// MMO_MSC_PT39 요청
	public class BuySelectedItemRequest : ProtocolHeader
	{
		public long accidx;
		/// <summary>
		/// Initialized empty so SerializeToBytes can take Count without a null check and
		/// DeserializeFromBytes can append directly.
		/// </summary>
		public List<int> buyitems = new List<int>();

		public BuySelectedItemRequest()
		{
			pn = 39;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			accidx = ReadLong(buffer, ref curpos, len);

			// The count prefix drives the loop: 0 or a negative value reads no items, and each
			// item read is appended, so deserializing into an instance that already holds items
			// keeps the earlier ones too.
			int count = ReadInt(buffer, ref curpos, len);
			for (int i = 0; i < count; i++)
			{
				buyitems.Add(ReadInt(buffer, ref curpos, len));
			}
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
		
			WriteLong(buffer, ref curpos, accidx);
			// Writes the count first and then each id, mirroring the reader; a list of 3 ids
			// becomes one count int followed by three ints.
			int count = buyitems.Count;
			WriteInt(buffer, ref curpos, count);
			for (int i = 0; i < count; i++)
			{
				WriteInt(buffer, ref curpos, buyitems[i]);
			}
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT40 응답
	public class BuySelectedItemResponse : ResponseHeader
	{
		/// <summary>
		/// No payload fields: the message is the header alone, so SerializeToBytes returns just the
		/// header's length.
		/// </summary>
		public BuySelectedItemResponse()
		{
			pn = 40;
		}
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			// Only the header is read, so ResponseHeader's fields are all this response carries.
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

////////////////////////
//PlayerState 변경 
////////////////////////

	// MMO_MSC_PT43 알림
	public class ChangePlayerStateNotification : ProtocolHeader
	{
		public long accidx;
		/// <summary>
		/// Sent as a plain int, so values are not checked against any enum here.
		/// </summary>
		public int statecode; // ePlayerState 타입

		public ChangePlayerStateNotification()
		{
			pn = 43;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			// accidx comes before statecode, the same order the writer uses below.
			accidx = ReadLong(buffer, ref curpos, len);
			statecode = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
		
			WriteLong(buffer, ref curpos, accidx);
			WriteInt(buffer, ref curpos, statecode);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
////////////////////////
//입장시 보조 킷
////////////////////////

	// MMO_MSC_PT6 알림
	public class PlayerEntranceNotification : ProtocolHeader
	{
		/// <summary>
		/// Has no initializer, unlike kickTaget in KickPlayerNotification; the sender must assign
		/// both who and exinfo before SerializeToBytes calls their serializers.
		/// </summary>
		public PlayerDescription who;
		public string gameDatasJSON = "{}";  // JSON 형태로 전달.
		public PlayerExtendInfo exinfo;

		public PlayerEntranceNotification()
		{
			pn = 6;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			// The JSON string sits between the two nested structures, so each nested reader must
			// consume exactly what its writer produced or both the string and exinfo are misread.
			who = PlayerDescription.DeserializeFromBytes(buffer, ref curpos, len);
			gameDatasJSON = ReadString(buffer, ref curpos, len);
			// exinfo is read after the string because SerializeToBytes writes it last.
			exinfo = PlayerExtendInfo.DeserializeFromBytes(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			// Each nested writer advances the shared curpos, so the string that follows starts
			// right after the player description.
			who.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteString(buffer, ref curpos, gameDatasJSON);
			exinfo.SerializeToBytes(buffer, ref curpos, maxlen);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
	// MMO_MSC_PT8 알림
	public class StartCombatNotification : ProtocolHeader
	{
		/// <summary>
		/// bInit precedes the JSON string on the wire and is read back first.
		/// </summary>
		public  bool bInit;
		public string gameDatasJSON = "{}";

		public StartCombatNotification()
		{
			pn = 8;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			bInit = ReadBool(buffer, ref curpos, len);
			gameDatasJSON = ReadString(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteBool(buffer, ref curpos, bInit);
			WriteString(buffer, ref curpos, gameDatasJSON);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT7 알림
	public class PlayerLeaveRoomNotification : ProtocolHeader
	{
		/// <summary>
		/// Fields travel in declaration order; entrust_accidx and entrust_memberNo are written in
		/// every message even when bChangeMaster is false, so a receiver has to consult the flag to
		/// know whether they apply.
		/// </summary>
		public long leave_accidx;
		public int leave_memberNo;
		public bool bChangeMaster;
		public long entrust_accidx;
		public int entrust_memberNo;
		public bool bKickPlayer;

		public PlayerLeaveRoomNotification()
		{
			pn = 7;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			leave_accidx = ReadLong(buffer, ref curpos, len);
			leave_memberNo = ReadInt(buffer, ref curpos, len);
			// Both flags and the entrust pair are read unconditionally, keeping the layout fixed
			// regardless of flag values.
			bChangeMaster = ReadBool(buffer, ref curpos, len);
			entrust_accidx = ReadLong(buffer, ref curpos, len);
			entrust_memberNo = ReadInt(buffer, ref curpos, len);
			bKickPlayer = ReadBool(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteLong(buffer, ref curpos, leave_accidx);
			WriteInt(buffer, ref curpos, leave_memberNo);
			WriteBool(buffer, ref curpos, bChangeMaster);
			WriteLong(buffer, ref curpos, entrust_accidx);
			WriteInt(buffer, ref curpos, entrust_memberNo);
			WriteBool(buffer, ref curpos, bKickPlayer);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT18 알림
	public class KickPlayerNotification : ProtocolHeader
	{
		public int memberNo;
		/// <summary>
		/// Declared after memberNo but sent before it: the wire order is kickTaget then memberNo,
		/// so field order in the class is no guide to the layout.
		/// </summary>
		public PlayerDescription kickTaget = new PlayerDescription();

		public KickPlayerNotification()
		{
			pn = 18;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			// Replaces the default instance with the one read from the buffer.
			kickTaget = PlayerDescription.DeserializeFromBytes(buffer, ref curpos, len);
			memberNo = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			// The default instance lets this call run even when no target was assigned, writing
			// whatever the empty description holds.
			kickTaget.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, memberNo);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT19 알림
	public class SuccessfulEntryPlayer : ProtocolHeader
	{
		/// <summary>
		/// Only the account index follows the header.
		/// </summary>
		public long accidx;

		public SuccessfulEntryPlayer()
		{
			pn = 19;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			accidx = ReadLong(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
		
			WriteLong(buffer, ref curpos, accidx);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT11 알림
	public class PlayerReadyCombatNotification : ProtocolHeader
	{
		/// <summary>
		/// Fixed layout of account index, slot number and ready flag, read and written in that
		/// order.
		/// </summary>
		public long accidx;
		public  int slotNo;
		public  bool bReady;

		public PlayerReadyCombatNotification()
		{
			pn = 11;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			accidx = ReadLong(buffer, ref curpos, len);
			slotNo = ReadInt(buffer, ref curpos, len);
			bReady = ReadBool(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteLong(buffer, ref curpos, accidx);
			WriteInt(buffer, ref curpos, slotNo);
			WriteBool(buffer, ref curpos, bReady);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
////////////////////////
//시니마틱
////////////////////////

	// MMO_MSC_PT31 요청
	public class CenemaMovieOnOffRequest : ProtocolHeader
	{
		/// <summary>
		/// The request carries the account index with the flag, while the matching response and
		/// notification carry only the flag.
		/// </summary>
		public long accidx;
		public bool bMovieOn;

		public CenemaMovieOnOffRequest()
		{
			pn = 31;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			accidx = ReadLong(buffer, ref curpos, len);
			// accidx is read before bMovieOn, matching the writer.
			bMovieOn = ReadBool(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
		
			WriteLong(buffer, ref curpos, accidx);
			WriteBool(buffer, ref curpos, bMovieOn);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT32 응답
	public class CenemaMovieOnOffResponse : ResponseHeader
	{
		/// <summary>
		/// Response counterpart with pn 32, carrying the flag after ResponseHeader's header.
		/// </summary>
		public  bool bMovieOn;

		public CenemaMovieOnOffResponse()
		{
			pn = 32;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			bMovieOn = ReadBool(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteBool(buffer, ref curpos, bMovieOn);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT33 알림
	public class CenemaMovieOnOffNotification : ProtocolHeader
	{
		/// <summary>
		/// Notification counterpart with pn 33; its layout matches the response's body but it
		/// derives from ProtocolHeader, so its header is read with ProtocolHeader's reader.
		/// </summary>
		public  bool bMovieOn;

		public CenemaMovieOnOffNotification()
		{
			pn = 33;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			bMovieOn = ReadBool(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteBool(buffer, ref curpos, bMovieOn);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT49 알림
	public class SetAIPlayerNotification : ProtocolHeader
	{
		/// <summary>
		/// Named teamidx here rather than ai_teamidx, and unlike the request no bSet flag or ctoken
		/// is sent.
		/// </summary>
		public int memberNo;
		public int teamidx;
		public int roletype;

		public SetAIPlayerNotification()
		{
			pn = 49;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			// Three ints in a fixed order: memberNo, teamidx, roletype.
			memberNo = ReadInt(buffer, ref curpos, len);
			teamidx = ReadInt(buffer, ref curpos, len);
			roletype = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, memberNo);
			WriteInt(buffer, ref curpos, teamidx);
			WriteInt(buffer, ref curpos, roletype);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
	
////////////////////////
//스킬
////////////////////////

	// MMO_MSC_PT100004 풀단방향 알림
	public class SkillCasting : ProtocolHeader
	{
		/// <summary>
		/// durationMs is the last int, after skillNo; the sibling skill messages below call their
		/// trailing int duration instead.
		/// </summary>
		public int cu_id;
		public Position3D curPos;
		public Position3D dirPos;
		public int skillNo;
		public int durationMs;

		public SkillCasting()
		{
			pn = 100004;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			// Each Position3D is decoded by its own static reader, which advances curpos; curPos
			// must be read before dirPos because the two share one layout and nothing on the wire
			// tells them apart.
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			dirPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			durationMs = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			// Positions are written by their own serializers with the shared cursor and maxlen, in
			// the same order they are read.
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			dirPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, durationMs);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100005 풀단방향 알림
	public class SkillActivating : ProtocolHeader
	{
		/// <summary>
		/// Same layout as SkillCasting without the trailing durationMs, so the two are not
		/// interchangeable on the wire.
		/// </summary>
		public int cu_id;
		public Position3D curPos;
		public Position3D dirPos;
		public int skillNo;

		public SkillActivating()
		{
			pn = 100005;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			dirPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			dirPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillNo);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100006 알림
	public class UpdateTarget : ProtocolHeader
	{
		/// <summary>
		/// Two ints only: the unit id and its target's id, in that order.
		/// </summary>
		public int cu_id;
		public int target_cu_id;

		public UpdateTarget()
		{
			pn = 100006;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			target_cu_id = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			WriteInt(buffer, ref curpos, target_cu_id);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100018 풀단방향 알림
	public class MovingSkillActivating : ProtocolHeader
	{
		/// <summary>
		/// Same layout as SkillCasting but with destPos in place of dirPos and a trailing duration.
		/// </summary>
		public int cu_id;
		public Position3D curPos;
		public Position3D destPos;
		public int skillNo;
		public int duration;

		public MovingSkillActivating()
		{
			pn = 100018;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			// destPos follows curPos directly, so both positions are consumed before skillNo.
			destPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			duration = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			destPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, duration);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100019 알림
	public class LockOnTarget : ProtocolHeader
	{
		/// <summary>
		/// No position at all: unit id, skill number and duration, each an int.
		/// </summary>
		public int cu_id;
		public int skillNo;
		public int duration;

		public LockOnTarget()
		{
			pn = 100019;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			duration = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, duration);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100020 풀단방향 알림
	public class AOECreation : ProtocolHeader
	{
		/// <summary>
		/// One position only, placed between the caster id and the skill number.
		/// </summary>
		public int caster_cu_id;
		public Position3D curPos;
		public int skillNo;
		public int duration;

		public AOECreation()
		{
			pn = 100020;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			caster_cu_id = ReadInt(buffer, ref curpos, len);
			// curPos is read right after caster_cu_id, before the two trailing ints.
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			duration = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, caster_cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, duration);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100022 방향 
	public class MoveToSky : ProtocolHeader
	{
		/// <summary>
		/// Field layout matches AOECreation: an int, one position, then two ints.
		/// </summary>
		public int cu_id;
		public Position3D curPos;
		public int skillNo;
		public int duration;

		public MoveToSky()
		{
			pn = 100022;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			duration = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, duration);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100023 풀단방향 알림
	public class MoveToLanding : ProtocolHeader
	{
		/// <summary>
		/// Field layout matches MovingSkillActivating: an int, two positions, then two ints.
		/// </summary>
		public int cu_id;
		public Position3D curPos;
		public Position3D destPos;
		public int skillNo;
		public int duration;

		public MoveToLanding()
		{
			pn = 100023;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			// destPos is read after curPos, mirroring the write order below.
			destPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			duration = ReadInt(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			destPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, duration);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}

	// MMO_MSC_PT100024 풀단방향 알림
	public class ObjectUnitCreation : ProtocolHeader
	{
		/// <summary>
		/// Initialized so SerializeToBytes has an instance to call even if the sender only fills
		/// fields on the default; DeserializeFromBytes swaps in the decoded one.
		/// </summary>
		public CombatObjectData unitInfo = new CombatObjectData();

		public ObjectUnitCreation()
		{
			pn = 100024;
		}
		
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			// The whole payload is one CombatObjectData, so the message size is the header plus
			// whatever that type writes.
			unitInfo = CombatObjectData.DeserializeFromBytes(buffer, ref curpos, len);
		}
		
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			// The nested writer receives maxlen along with the shared cursor, then the size is
			// patched at startpos as in the other messages.
			unitInfo.SerializeToBytes(buffer, ref curpos, maxlen);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
