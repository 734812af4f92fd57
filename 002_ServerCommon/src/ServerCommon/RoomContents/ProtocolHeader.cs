/*
 * Static helpers write and read primitive values in a byte buffer at a position passed by ref, and
 * each call moves the position past the bytes it handled. BitConverter uses the machine's byte
 * order. Strings are stored as UTF-16 after an int that gives their length in bytes. A
 * ProtocolHeader instance writes and reads size, prtver, pn and roomNo in that order, which takes
 * 20 bytes (4+4+4+8). The body methods in the base class do nothing.
 */
namespace ServerCommon.RoomContents
{
	using System;
	using System.Collections.Generic;
	using System.Text;


	public class ProtocolHeader
	{
		public static readonly int StartPRTVER = 1000001;
		public int size = 0;
		public int pn = 0;
		public long roomNo = 0;
		public int prtver = StartPRTVER;

		public static void WriteDateTime(byte[] _Buffer, ref int BufferPos, DateTime data)
		{
			// ToBinary also encodes the DateTime's Kind, so FromBinary in ReadDateTime restores
			// it. The value takes 8 bytes.
			long longdata = data.ToBinary();
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(longdata));
		}

		public static void WriteByte(byte[] _Buffer, ref int BufferPos, byte data)
		{
			// The byte is widened to short, so it takes two bytes on the wire and the reader must
			// consume two.
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes((short)data));
		}

		public static void WriteUint(byte[] _Buffer, ref int BufferPos, uint data)
		{
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteUshort(byte[] _Buffer, ref int BufferPos, ushort data)
		{
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteDouble(byte[] _Buffer, ref int BufferPos, double data)
		{
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteFloat(byte[] _Buffer, ref int BufferPos, float data)
		{
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteChar(byte[] _Buffer, ref int BufferPos, char data)
		{
			// A char is written as its 2-byte UTF-16 code unit, which matches ReadChar's 2-byte
			// advance.
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteBool(byte[] _Buffer, ref int BufferPos, bool data)
		{
			// A bool takes 1 byte, which matches ReadBool's advance.
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteShort(byte[] _Buffer, ref int BufferPos, short data)
		{
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteLong(byte[] _Buffer, ref int BufferPos, long data)
		{
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		public static void WriteInt(byte[] _Buffer, ref int BufferPos, int data)
		{
			ProtocolHeader.Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
		}

		/// <summary>
		/// Null and empty both write a zero length, and ReadString returns null for any size below
		/// 1, so an empty string reads back as null. For example, "AB" encodes to 4 bytes, so the
		/// writer puts 4 and then those bytes, 8 bytes in total.
		/// </summary>
		public static void WriteString(byte[] _Buffer, ref int BufferPos, string data)
		{
			if (string.IsNullOrEmpty(data)) {
				ProtocolHeader.WriteInt(_Buffer, ref BufferPos, 0);
				return;
			}

			byte[] temp = Encoding.Unicode.GetBytes(data);
			ProtocolHeader.WriteInt(_Buffer, ref BufferPos, temp.Length);
			ProtocolHeader.Write(_Buffer, ref BufferPos, temp);

		}

		/// <summary>
		/// If data does not fit from BufferPos, CopyTo throws before BufferPos moves.
		/// </summary>
		public static void Write(byte[] _Buffer, ref int BufferPos, byte[] data)
		{
			data.CopyTo(_Buffer, BufferPos);
			BufferPos += data.Length;
		}

		/// <summary>
		/// First checks that the 4-byte length prefix fits within PacketLen. It then reads the
		/// length and rejects any negative value or any value past PacketLen. For example, with
		/// BufferPos 10, PacketLen 20 and length 6, it copies bytes 14 to 19 and leaves BufferPos
		/// at 20.
		/// </summary>
		public static byte[] ReadBytes(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			int DataSize = 4; // Size = 4

			if (BufferPos + DataSize > PacketLen) {
				Console.WriteLine(string.Format("{0} + {1} > {2}", BufferPos, DataSize, PacketLen));
				throw new ArgumentOutOfRangeException();
			}

			int DataLength = ProtocolHeader.ReadInt(_Buffer, ref BufferPos, PacketLen);

			if (DataLength < 0 || DataLength > PacketLen - BufferPos) {
				Console.WriteLine(string.Format("{0} + {1} > {2}", BufferPos, DataLength, PacketLen));
				throw new ArgumentOutOfRangeException();
			}

			byte[] Data = new byte[DataLength];

			Array.Copy(_Buffer, BufferPos, Data, 0, DataLength);

			BufferPos += DataLength;

			return Data;
		}

		/// <summary>
		/// The fixed-size readers do not check PacketLen. BitConverter throws only when the array
		/// itself is too short.
		/// </summary>
		public static uint ReadUint(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			uint data = BitConverter.ToUInt32(_Buffer, BufferPos);
			BufferPos += 4;
			return data;
		}

		public static ushort ReadUshort(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			ushort data = BitConverter.ToUInt16(_Buffer, BufferPos);
			BufferPos += 2;
			return data;
		}

		public static double ReadDouble(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			double data = BitConverter.ToDouble(_Buffer, BufferPos);
			BufferPos += 8;
			return data;
		}

		public static float ReadFloat(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			float data = BitConverter.ToSingle(_Buffer, BufferPos);
			BufferPos += 4;
			return data;
		}

		public static char ReadChar(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			char data = BitConverter.ToChar(_Buffer, BufferPos);
			BufferPos += 2;
			return data;
		}

		public static bool ReadBool(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			bool data = BitConverter.ToBoolean(_Buffer, BufferPos);
			BufferPos += 1;
			return data;
		}

		public static short ReadShort(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			short data = BitConverter.ToInt16(_Buffer, BufferPos);
			BufferPos += 2;
			return data;
		}

		public static long ReadLong(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			long data = BitConverter.ToInt64(_Buffer, BufferPos);
			BufferPos += 8;
			return data;
		}

		public static int ReadInt(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			int data = BitConverter.ToInt32(_Buffer, BufferPos);
			BufferPos += 4;
			return data;
		}

		/// <summary>
		/// Size counts bytes, not characters. When null is returned, the position has still moved
		/// past the 4-byte prefix.
		/// </summary>
		public static string ReadString(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			int Size = ReadInt(_Buffer, ref BufferPos, PacketLen);

			if (Size < 1) {
				return null;
			}

			if (Size > PacketLen - BufferPos) {
				Console.WriteLine(string.Format("{0} + {1} > {2}", BufferPos, Size, PacketLen));
				throw new ArgumentOutOfRangeException();
			}

			string data = Encoding.Unicode.GetString(_Buffer, BufferPos, Size);
			BufferPos += Size;

			return data;
		}

		/// <summary>
		/// Reads a fixed-width field of Count bytes that has no length prefix, then drops trailing
		/// NULs. For example, with Count 8 holding "AB" and two zero chars, it returns "AB" and
		/// BufferPos moves 8.
		/// </summary>
		public static string ReadString(byte[] _Buffer, ref int BufferPos, int PacketLen, int Count)
		{
			string data = Encoding.Unicode.GetString(_Buffer, BufferPos, Count);
			BufferPos += Count;
			string result = data.TrimEnd('\0');
			// 쓰레기 문자열 제거..;

			return result;
		}

		public static DateTime ReadDateTime(byte[] _Buffer, ref int BufferPos, int PacketLen)
		{
			long toLong = ReadLong(_Buffer, ref BufferPos, PacketLen);
			return DateTime.FromBinary(toLong);
		}




		/// <summary>
		/// The order must match SerializeHeaderToBytes exactly. len is only passed on to the
		/// readers.
		/// </summary>
		public virtual void DeserializeHeaderFromBytes(byte[] buffer, ref int buffpos, int len)
		{
			this.size = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			this.prtver = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			this.pn = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			this.roomNo = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
		}

		public virtual void SerializeHeaderToBytes(byte[] buffer, ref int buffpos, int len)
		{
			ProtocolHeader.WriteInt(buffer, ref buffpos, size);
			ProtocolHeader.WriteInt(buffer, ref buffpos, prtver);
			ProtocolHeader.WriteInt(buffer, ref buffpos, pn);
			ProtocolHeader.WriteLong(buffer, ref buffpos, roomNo);
		}

		public virtual void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
		}

		/// <summary>
		/// The base class writes no body and returns 0, so subclasses override this to add their
		/// payload.
		/// </summary>
		public virtual int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			return 0;
		}
	}
}
