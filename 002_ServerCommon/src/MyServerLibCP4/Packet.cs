using System;
using System.Text;

namespace MyServerLibCP4
{
	/// <summary>
	/// Byte buffer with a write end (PacketLen) and a read cursor (Position). The layout is that of
	/// ServerCommon.ProtocolHeader's Write*/Read* helpers: BitConverter byte order (little-endian),
	/// an int byte count before strings (UTF-16) and byte arrays.
	/// </summary>
	public class Packet
	{
		const int DefaultSize = 102400;

		byte[] buffer;

		public Packet() : this(DefaultSize)
		{
		}

		public Packet(int size)
		{
			buffer = new byte[size];
		}

		/// <summary>
		/// Uses the given array as the buffer, empty: PacketLen and Position are 0.
		/// </summary>
		public Packet(byte[] buffer)
		{
			this.buffer = buffer;
		}

		/// <summary>
		/// Copies length bytes from data at offset into a new buffer, so the caller may reuse data.
		/// </summary>
		public Packet(byte[] data, int offset, int length)
		{
			buffer = new byte[length];
			Array.Copy(data, offset, buffer, 0, length);
			PacketLen = length;
		}

		public byte[] Buffer
		{
			get { return buffer; }
		}

		/// <summary>
		/// Number of bytes written; the next Write* goes here.
		/// </summary>
		public int PacketLen { get; set; }

		/// <summary>
		/// Read cursor of ReadInt.
		/// </summary>
		public int Position { get; set; }

		public void Reset()
		{
			PacketLen = 0;
			Position = 0;
		}

		public void WriteInt(int data)
		{
			Write(BitConverter.GetBytes(data));
		}

		public void WriteUint(uint data)
		{
			Write(BitConverter.GetBytes(data));
		}

		/// <summary>
		/// Null and "" both write a count of 0, as ProtocolHeader.WriteString does.
		/// </summary>
		public void WriteString(string data)
		{
			if (string.IsNullOrEmpty(data))
			{
				WriteInt(0);
				return;
			}

			byte[] bytes = Encoding.Unicode.GetBytes(data);
			WriteInt(bytes.Length);
			Write(bytes);
		}

		/// <summary>
		/// An int count, then the bytes; null writes a count of 0.
		/// </summary>
		public void WriteBytes(byte[] data)
		{
			if (data == null)
			{
				WriteInt(0);
				return;
			}

			WriteInt(data.Length);
			Write(data);
		}

		/// <summary>
		/// Overwrites the 4 bytes at offset with data; PacketLen is unchanged. SetInt(PacketLen + 4, 0)
		/// puts the total length, counting a checksum uint still to come, into the leading int.
		/// </summary>
		public void SetInt(int data, int offset)
		{
			BitConverter.GetBytes(data).CopyTo(buffer, offset);
		}

		/// <summary>
		/// Adds every written byte to total, wrapping on overflow.
		/// </summary>
		public void SumBytes(ref uint total)
		{
			for (int i = 0; i < PacketLen; ++i)
			{
				total += buffer[i];
			}
		}

		public int ReadInt()
		{
			if (Position + 4 > PacketLen)
				throw new ArgumentOutOfRangeException("Position", string.Format("{0} + 4 > {1}", Position, PacketLen));

			int data = BitConverter.ToInt32(buffer, Position);
			Position += 4;
			return data;
		}

		void Write(byte[] data)
		{
			data.CopyTo(buffer, PacketLen);
			PacketLen += data.Length;
		}
	}
}
