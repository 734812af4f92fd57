/*
 * Gathers boss-raid data shapes and network messages. The sale, score-board and end-of-combat
 * reward records have no byte form here, while the ProtocolHeader messages cover ability refresh,
 * completed missions, party state, reward choice, retry and combat end. Every message sets its pn
 * in the constructor, and its writer follows one pattern: header, body fields, then the total
 * length measured from startpos is written as a four-byte int over the start of that region and
 * returned. Readers start at startpos, consume the header, then read body fields in exactly the
 * writer's order. Lists travel as an int count followed by that many entries.
 */
using System.Collections.Generic;

using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;

namespace ServerCommon.RoomContents.BossRaid.DataClass
{
	/// <summary>
	/// Pairs the product a purchase yields with the cost of getting it. The constructor leaves both
	/// descriptors null, so they must be assigned before CopyTo or any field access.
	/// </summary>
	public class BossRaidSaleProductDesc
	{
		//! 이 옵션으로 인해서 얻는 상품.
		public RewardValueDesc takeProduct;

		//! 이 상품을 얻기 위해서 필요한 비용..
		public RewardValueDesc spend_value;

		public BossRaidSaleProductDesc()
		{
		}

		/// <summary>
		/// Builds a fresh object with two new RewardValueDesc instances and copies exactly type,
		/// v1, v2 and v3 of each, so assigning fields on the copy's descriptors does not change
		/// this object's. Both takeProduct and spend_value must be non-null, or reading their
		/// fields throws NullReferenceException.
		/// </summary>
		public void CopyTo(out BossRaidSaleProductDesc outObj)
		{
			outObj = new BossRaidSaleProductDesc();

			outObj.takeProduct = new RewardValueDesc();
			outObj.spend_value = new RewardValueDesc();

			outObj.takeProduct.type = takeProduct.type;
			outObj.takeProduct.v1 = takeProduct.v1;
			outObj.takeProduct.v2 = takeProduct.v2;
			outObj.takeProduct.v3 = takeProduct.v3;

			outObj.spend_value.type = spend_value.type;
			outObj.spend_value.v1 = spend_value.v1;
			outObj.spend_value.v2 = spend_value.v2;
			outObj.spend_value.v3 = spend_value.v3;
		}
	}

	/// <summary>
	/// Score summary for a fight. tot_hate and tot_atk are stored as given; nothing here computes
	/// them from the per-account entries in boaders.
	/// </summary>
	public class ScoredBoardDesc
	{
		public	int	tot_hate;
		public	int tot_atk;

		/// <summary>
		/// One account's hate and attack contribution, keyed by accidx.
		/// </summary>
		public class Board
		{
			public long accidx;
			public int hate;
			public int atk;
		}
		
		public List<Board>			boaders = new List<Board>();
	}

	/// <summary>
	/// End-of-fight result record. diceReward and saleProduct start null, while board, players and
	/// ailist are allocated up front, so callers can append to the lists directly but must test the
	/// two reward fields.
	/// </summary>
	public class EndCombatNotificationData
	{
		public bool bWin;
		public int takeRoleExp;
		public RewardValueDesc diceReward;
		public BossRaidSaleProductDesc saleProduct;
        public ScoredBoardDesc board = new ScoredBoardDesc();
		
		public List<BossRaidPlayerRewardInfo> players = new List<BossRaidPlayerRewardInfo>();
		public List<BossRaidAIPlayerRewardInfo> ailist = new List<BossRaidAIPlayerRewardInfo>();
	}

	/// <summary>
	/// Outcome for one human player. The cur and change role values are separate fields, and
	/// nothing here derives one from the other.
	/// </summary>
	public class BossRaidPlayerRewardInfo
	{
		public long accidx;
		public int memberNo;
		public int curRoleLv;
		public int curRoleExp;
		public int curRoleType;
        public int changeRoleLv;
        public int changeRoleExp;

		/// <summary>
		/// baseP is allocated with the object, so it is never null unless reassigned.
		/// </summary>
		public RewardValueDesc baseP = new RewardValueDesc();
		public bool bExclude;
		public bool bDiceTake;
		public int dice_value;

		public bool bTakeExp;

		public int petcount;
	}

	/// <summary>
	/// Outcome for an AI-controlled member, identified by memberNo and heroidx, with dice and role
	/// data but no experience fields.
	/// </summary>
	public class BossRaidAIPlayerRewardInfo
	{
		public long accidx;
        public int memberNo;
		public int heroidx;
		public bool bDiceTake;
		public int dice_value;
		public int curRoleLv;
		public int curRoleType;
	}

	public class PlayerAbilityDesc
	{
        // 힘,민첩,genius,attack_power,physical_defense,max_hp
        public string attr;
		public int v1;

        /// <summary>
        /// Reads attr as a string, then v1 as an int. SerializeToBytes writes the same two fields
        /// in the same order.
        /// </summary>
        public static PlayerAbilityDesc DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            PlayerAbilityDesc obj = new PlayerAbilityDesc();

            obj.attr = ProtocolHeader.ReadString(buffer, ref buffpos, len);
            obj.v1 = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            return obj;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteString(buffer, ref buffpos, attr);
            ProtocolHeader.WriteInt(buffer, ref buffpos, v1);
        }
	}
}
namespace ServerCommon.RoomContents.BossRaid
{
    /// <summary>
    /// Sends a unit id followed by a counted list of attribute/value pairs.
    /// </summary>
    public class RefreshInfo : ProtocolHeader
    {
        public int cu_id;
        // 현재는 다시 서버 접속시 보낸다.. 어차피 미리 보내봐야 쓰잘데기가 없다.
        public List<DataClass.PlayerAbilityDesc> ablist = new List<DataClass.PlayerAbilityDesc>();

        public RefreshInfo()
        {
            pn = 100031;
        }
        /// <summary>
        /// Decoded entries are appended to ablist, so reading twice into the same instance keeps
        /// the first set too.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

          
            cu_id = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            // A count of zero or below skips the loop and leaves ablist as it was.
            int listcount = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            if (0 < listcount)
            {
                for (int i = 0; i < listcount; i++)
                {
                    DataClass.PlayerAbilityDesc obj = DataClass.PlayerAbilityDesc.DeserializeFromBytes(buffer, ref buffpos, len);
                    ablist.Add(obj);
                }
            }
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


			ProtocolHeader.WriteInt(buffer, ref buffpos, cu_id);


            // The count is written before the entries so the reader knows how many
            // PlayerAbilityDesc records follow. An empty list produces just a zero count.
            int listcount = ablist.Count;
            ProtocolHeader.WriteInt(buffer, ref buffpos, listcount);
            if (0 < listcount)
            {
                for (int i = 0; i < listcount; i++)
                {
                    ablist[i].SerializeToBytes(buffer, ref buffpos, maxlen);
                }
            }

            // Example: with startpos 100 and buffpos 164 after the last entry, size is 64.
            // BitConverter.GetBytes gives four bytes in the machine's byte order, they overwrite
            // positions 100 to 103, and 64 is returned.
            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }
    /// <summary>
    /// Carries the ids of completed missions as a count followed by that many raw ints.
    /// </summary>
    public class MissionCompleteNotification : ProtocolHeader
    {
        public List<int> missionIDList = new List<int>();

        public MissionCompleteNotification()
        {
            pn = 37;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);


            // Ids are appended to missionIDList. A zero or negative count adds nothing.
            int listcount = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            if (0 < listcount)
            {
                for (int i = 0; i < listcount; i++)
                {
                    missionIDList.Add(ProtocolHeader.ReadInt(buffer, ref buffpos, len));
                }
            }
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


            int listcount = missionIDList.Count;
            ProtocolHeader.WriteInt(buffer, ref buffpos, listcount);
            if (0 < listcount)
            {
                for (int i = 0; i < listcount; i++)
                {
                    ProtocolHeader.WriteInt(buffer, ref buffpos, missionIDList[i]);
                }
            }

            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }

    /// <summary>
    /// Carries the state of each party member as a counted list of PartyPlayerDesc records.
    /// </summary>
    public class RefreshPartyStateNotification : ProtocolHeader
    {
        public List<DataClass.PartyPlayerDesc> playerlist = new List<DataClass.PartyPlayerDesc>();

        public RefreshPartyStateNotification()
        {
            pn = 38;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);


            // A count of zero or below leaves playerlist unchanged. Otherwise each decoded node is
            // appended after any entries already present.
            int count = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            if (0 < count)
            {
                for (int i = 0; i < count; i++)
                {
                    DataClass.PartyPlayerDesc node = DataClass.PartyPlayerDesc.DeserializeFromBytes(buffer, ref buffpos, len);
                    if (node != null)
                    {
                        playerlist.Add(node);
                    }
                }
            }
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


            int count = playerlist.Count;
            ProtocolHeader.WriteInt(buffer, ref buffpos, count);
            if (0 < count)
            {
                for (int i=0;i< count;i++)
                {
                    playerlist[i].SerializeToBytes(buffer, ref buffpos, maxlen);
                }
            }

            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }
}
namespace ServerCommon.RoomContents.BossRaid.Flow
{
    /// <summary>
    /// Request and response for cancelling a reward choice share consecutive pn values, 50 and 51;
    /// the request body is only the account index.
    /// </summary>
    public class CancelChooseReward_Request : ProtocolHeader
    {
        public long accidx;

        public CancelChooseReward_Request()
        {
            pn = 50;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);

            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }
    /// <summary>
    /// The response body is empty: the writer emits only the ResponseHeader part and then patches
    /// the length.
    /// </summary>
    public class CancelChooseReward_Response : ResponseHeader
    {
        public CancelChooseReward_Response()
        {
            pn = 51;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }

    /// <summary>
    /// Tells clients which member number is now waiting to try again; the body is a single int.
    /// </summary>
    public class SetWaitForTryAgainNotification : ProtocolHeader
    {
        public int memberNo;

        public SetWaitForTryAgainNotification()
        {
            pn = 52;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            memberNo = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref buffpos, memberNo);

            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }

    /// <summary>
    /// Asks whether a retry is possible for an account. Its response, pn 46, adds nothing beyond
    /// ResponseHeader.
    /// </summary>
    public class CheckTryAgainPlay_Request : ProtocolHeader
    {
        public long accidx;

        public CheckTryAgainPlay_Request()
        {
            pn = 45;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);

            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }
    public class CheckTryAgainPlay_Response : ResponseHeader
    {
        public CheckTryAgainPlay_Response()
        {
            pn = 46;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }

	/// <summary>
	/// Picks the additional reward for an account (pn 25). The response (pn 26) echoes the same
	/// accidx after its header.
	/// </summary>
	public class ChooseAdditoryReward_Request : ProtocolHeader
	{
		public long accidx;

		public ChooseAdditoryReward_Request()
		{
			pn = 25;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int buffpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref buffpos, len);
			accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
		}
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int buffpos = startpos;
			SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
			ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);

			int size = buffpos - startpos;
			byte[] psize = System.BitConverter.GetBytes(size);
			psize.CopyTo(buffer, startpos);
			return size;
		}
	}
	public class ChooseAdditoryReward_Response : ResponseHeader
	{
		public long accidx;

		public ChooseAdditoryReward_Response()
		{
			pn = 26;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int buffpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref buffpos, len);
			accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
		}
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int buffpos = startpos;
			SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
			ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);

			int size = buffpos - startpos;
			byte[] psize = System.BitConverter.GetBytes(size);
			psize.CopyTo(buffer, startpos);
			return size;
		}
	}
	/// <summary>
	/// Ends a fight with a win flag followed by a JSON string. The "{}" default means a message
	/// written without setting the string still carries a valid empty JSON object rather than null.
	/// </summary>
	public class EndCombatNotification : ProtocolHeader
	{
		public bool bWin;
		public string gameDatasJSON = "{}";

		public EndCombatNotification()
		{
			pn = 24;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int buffpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            bWin = ProtocolHeader.ReadBool(buffer, ref buffpos, len);
            gameDatasJSON = ProtocolHeader.ReadString(buffer, ref buffpos, len);
        }
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int buffpos = startpos;
			SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
			
            ProtocolHeader.WriteBool(buffer,ref buffpos, bWin);
            ProtocolHeader.WriteString(buffer, ref buffpos, gameDatasJSON);

            int size = buffpos - startpos;
			byte[] psize = System.BitConverter.GetBytes(size);
			psize.CopyTo(buffer, startpos);
			return size;
		}
	}

    /// <summary>
    /// Body is a single bool win flag, read and written right after the header.
    /// </summary>
    public class TestEndCombatReq : ProtocolHeader 
    {
        public bool bWin;
        public TestEndCombatReq()
        {
            pn = 200002;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            bWin = ProtocolHeader.ReadBool(buffer, ref buffpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


            ProtocolHeader.WriteBool(buffer, ref buffpos, bWin);

            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }

    // 프렌드가 아닌경우
    // 다시 하기가 가능해진다...
    public class TryAgainPlay_Request : ProtocolHeader 
	{
		/// <summary>
		/// Body layout is accidx, then atkPW, defPW and maxHP, in that order in both reader and
		/// writer.
		/// </summary>
		public long accidx;

		public int atkPW;
		public int defPW;
		public int maxHP;

        /// <summary>
        /// Paired with TryAgainPlay_Response, which uses pn 42.
        /// </summary>
        public TryAgainPlay_Request()
        {
            pn = 41;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
		  
		  accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);

		  atkPW = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
		  defPW = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
		  maxHP = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

		}
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);

            ProtocolHeader.WriteInt(buffer, ref buffpos, atkPW);
            ProtocolHeader.WriteInt(buffer, ref buffpos, defPW);
            ProtocolHeader.WriteInt(buffer, ref buffpos, maxHP);

            int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }
	// 만약 파티원 전원이 접속을 끊은 경우
	// 다시 하기가 가능해진다.
	// 이때 상대방의 방이 없어지는 바람에 제도가 조금 바뀌어야 한다.
	// 방이 존재하는 경우 그 방인원에 합류 하는 식이다.
	public class TryAgainPlay_Response : ResponseHeader 
	{
		public long roomNo;
		public int memberNo;
		public int roleType;
		public int rolelv;

		public bool bMaster;
		public int atkPW;
		public int defPW;
		public int maxHP;
		public int leaderidx;
		public int costidx;

		public bool bMovieOnOff;
		/// <summary>
		/// Starts as "{}" so a response written before game data is filled in still carries an
		/// empty JSON object.
		/// </summary>
		public string gameDatasJSON = "{}";

        public TryAgainPlay_Response()
        {
            pn = 42;
        }

        /// <summary>
        /// Wire order differs from declaration order: roomNo, gameDatasJSON, memberNo, bMaster,
        /// roleType, rolelv, atkPW, defPW, maxHP, leaderidx, costidx, bMovieOnOff. gameDatasJSON
        /// travels second even though it is declared last, so the reader and writer must be changed
        /// together.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            
            roomNo = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
            gameDatasJSON = ProtocolHeader.ReadString(buffer, ref buffpos, len);

            memberNo = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            bMaster = ProtocolHeader.ReadBool(buffer, ref buffpos, len);
            roleType = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			rolelv = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            atkPW = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            defPW = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            maxHP = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            leaderidx = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			costidx = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			bMovieOnOff= ProtocolHeader.ReadBool(buffer, ref buffpos, len);
		
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


            ProtocolHeader.WriteLong(buffer, ref buffpos, roomNo);
            ProtocolHeader.WriteString(buffer, ref buffpos, gameDatasJSON);

            ProtocolHeader.WriteInt(buffer, ref buffpos, memberNo);
            ProtocolHeader.WriteBool(buffer, ref buffpos, bMaster);
            ProtocolHeader.WriteInt(buffer, ref buffpos, roleType);
            ProtocolHeader.WriteInt(buffer, ref buffpos, rolelv);

            ProtocolHeader.WriteInt(buffer, ref buffpos, atkPW);
            ProtocolHeader.WriteInt(buffer, ref buffpos, defPW);
            ProtocolHeader.WriteInt(buffer, ref buffpos, maxHP);
            ProtocolHeader.WriteInt(buffer, ref buffpos, leaderidx);
			ProtocolHeader.WriteInt(buffer, ref buffpos, costidx);
			ProtocolHeader.WriteBool(buffer, ref buffpos, bMovieOnOff);

			int size = buffpos - startpos;
            byte[] psize = System.BitConverter.GetBytes(size);
            psize.CopyTo(buffer, startpos);
            return size;
        }
    }

	/// <summary>
	/// Body is empty: receiving this message type is itself the signal, and the writer outputs only
	/// the header plus the length patch.
	/// </summary>
	public class PossibleTryAgainPlayNotification : ProtocolHeader
	{
		public PossibleTryAgainPlayNotification()
		{
			pn = 44;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int buffpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref buffpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int buffpos = startpos;
			SerializeHeaderToBytes(buffer, ref buffpos, maxlen);

			int size = buffpos - startpos;
			byte[] psize = System.BitConverter.GetBytes(size);
			psize.CopyTo(buffer, startpos);
			return size;
		}
	}
}
namespace ServerCommon.RoomContents.BossRaid.DataClass
{
    /// <summary>
    /// nickname and countryCode default to "--" and "KR" until set. The show_ values are plain ints
    /// with no derivation here.
    /// </summary>
    public class PlayerRaidCampSettingData
    {
        public string nickname = "--";
        public string countryCode = "KR";
        public int show_AtkPW;
        public int show_DefPW;
        public int show_MaxHP;
    }
	/// <summary>
	/// The list is allocated with the object, so callers can add characters without a null check.
	/// </summary>
	public class PlayerEntranceNotificationData
    {
        public List<DataClass.CombatCharacterData> characterList = new List<DataClass.CombatCharacterData>();
    }

    public class RefreshInGameData
    {
        public int remainTimeSecs;
    }
    /// <summary>
    /// Same shape as PlayerEntranceNotificationData: an eagerly allocated character list.
    /// </summary>
    public class StartCombatNotificationData
    {
        public List<DataClass.CombatCharacterData> characterList = new List<DataClass.CombatCharacterData>();
    }
}
