/*
 * The response counterpart of ProtocolHeader. It reads and writes four ints, size, prtver, pn and
 * errcode, in that order, using ProtocolHeader's helpers. Subclasses override the body methods.
 */
namespace ServerCommon.RoomContents
{
	public class ResponseHeader
	{
		/// <summary>
		/// Starts at 1, separate from ProtocolHeader's default version.
		/// </summary>
		public static readonly int StartPRTVER = 1;
		public int size = 0;
		public int pn = 0;
		public int errcode = 0;
		public int prtver = StartPRTVER;


		public int HeaderSize
		{
			// The 16 is four 4-byte ints. Adding a header field means changing this constant to
			// match.
			get	{ return 16; }
		}

		public virtual void DeserializeHeaderFromBytes(byte[] buffer, ref int buffpos, int len)
		{
			this.size = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			this.prtver = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			this.pn = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			this.errcode = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
		}

		public virtual void SerializeHeaderToBytes(byte[] buffer, ref int buffpos, int len)
		{
			ProtocolHeader.WriteInt(buffer, ref buffpos, size);
			ProtocolHeader.WriteInt(buffer, ref buffpos, prtver);
			ProtocolHeader.WriteInt(buffer, ref buffpos, pn);
			ProtocolHeader.WriteInt(buffer, ref buffpos, errcode);
		}

		public virtual void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
		}

		public virtual int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			return 0;
		}
	}


}
