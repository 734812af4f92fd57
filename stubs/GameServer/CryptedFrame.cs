// Stands in for the game and chat servers' framing: the encrypted JSON frames NetworkConnection and ChattingConnection write (MakeSendPacket) and read (DisamField).
using System;
using System.Text;
using MyServerLibCP4;
using ServerCommon;

namespace GameServer
{
	/// <summary>
	/// A request frame is: length, type, the key and the IV wrapped by the global key, the body
	/// encrypted with that key, checksum (the sum of every byte before it). An answer frame is:
	/// length, type, wrapped key, wrapped IV, result code, encrypted body, checksum. Each text
	/// (Base64) goes as its length and its bytes: the game connection's in Encoding.Default
	/// (Packet.WriteBytes), the chat connection's in UTF-16 (Packet.WriteString).
	/// </summary>
	public static class CryptedFrame
	{
		/// <summary>
		/// The type and JSON body of one whole request frame (length bytes of data); false when its
		/// checksum is wrong.
		/// </summary>
		public static bool Read(Cryption global, Encoding text, int length, byte[] data, out PacketType type, out string json)
		{
			type = 0;
			json = null;
			uint sum = 0;
			for (int i = 0; i < length - 4; i++)
				sum += data[i];
			if (sum != BitConverter.ToUInt32(data, length - 4))
				return false;

			ReadOnlyPacket request = new ReadOnlyPacket(data, 0, length - 4);
			request.ReadInt();
			type = (PacketType)request.ReadInt();
			string key = global.Decrypt(text.GetString(request.ReadBytes()));
			string iv = global.Decrypt(text.GetString(request.ReadBytes()));
			json = new Cryption(key, iv).Decrypt(text.GetString(request.ReadBytes()));
			return true;
		}

		/// <summary>
		/// An answer frame of this type: result 0 and the JSON body under a fresh key.
		/// </summary>
		public static byte[] Write(Cryption global, Encoding text, PacketType type, string json)
		{
			return Write(global, text, type, 0, json);
		}

		/// <summary>
		/// An answer frame of this type with this result (an ErrorCode), and the JSON body under a
		/// fresh key where json is not null (a refusal carries none).
		/// </summary>
		public static byte[] Write(Cryption global, Encoding text, PacketType type, int result, string json)
		{
			Cryption cryption = new Cryption();
			byte[] body = json == null ? new byte[0] : text.GetBytes(cryption.Encrypt(json));
			Packet reply = new Packet(body.Length + 4096);
			reply.WriteInt(0);
			reply.WriteInt((int)type);
			reply.WriteBytes(text.GetBytes(global.Encrypt(cryption.KeyBase64String)));
			reply.WriteBytes(text.GetBytes(global.Encrypt(cryption.IVBase64String)));
			reply.WriteInt(result);
			if (json != null)
				reply.WriteBytes(body);
			// The length counts the checksum that follows, as MakeSendPacket's does.
			reply.SetInt(reply.PacketLen + 4, 0);
			uint sum = 0;
			reply.SumBytes(ref sum);
			reply.WriteUint(sum);

			byte[] frame = new byte[reply.PacketLen];
			Array.Copy(reply.Buffer, frame, reply.PacketLen);
			return frame;
		}
	}
}
