using System;
using System.Text;

namespace MyServerLibCP4
{
	/// <summary>
	/// Reads a received message in place, from offset to offset + length, in the layout Packet
	/// writes. A read past the end throws ArgumentOutOfRangeException.
	/// </summary>
	public class ReadOnlyPacket
	{
		byte[] buffer;
		int position;
		int end;

		public ReadOnlyPacket(byte[] data, int offset, int length)
		{
			buffer = data;
			position = offset;
			end = offset + length;
		}

		public int ReadInt()
		{
			CheckLeft(4);
			int data = BitConverter.ToInt32(buffer, position);
			position += 4;
			return data;
		}

		/// <summary>
		/// A count below 1 gives null, as ProtocolHeader.ReadString does.
		/// </summary>
		public string ReadString()
		{
			int size = ReadInt();
			if (size < 1)
				return null;

			CheckLeft(size);
			string data = Encoding.Unicode.GetString(buffer, position, size);
			position += size;
			return data;
		}

		public byte[] ReadBytes()
		{
			int size = ReadInt();
			if (size < 0)
				throw new ArgumentOutOfRangeException("size", size.ToString());

			CheckLeft(size);
			byte[] data = new byte[size];
			Array.Copy(buffer, position, data, 0, size);
			position += size;
			return data;
		}

		/// <summary>
		/// Every byte left, with no count before it.
		/// </summary>
		public byte[] ReadBytesAll()
		{
			byte[] data = new byte[end - position];
			Array.Copy(buffer, position, data, 0, data.Length);
			position = end;
			return data;
		}

		void CheckLeft(int size)
		{
			if (size > end - position)
				throw new ArgumentOutOfRangeException("size", string.Format("{0} + {1} > {2}", position, size, end));
		}
	}
}
