/*
 * Provides binary packet framing. Static helpers write and read primitives at a caller-held cursor
 * in a byte array, advancing it by the bytes used. Because they use BitConverter, byte order is
 * the host's. ProtocolHeader lays out size, prtver, pn and roomNo (20 bytes); ResponseHeader lays
 * out size, prtver, pn and errcode (16 bytes). SerializeToBytes writes the fields and then
 * overwrites the first four bytes with the length actually written, so a reader must use the same
 * field order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ServerCommon
{
    public class ProtocolHeader
    {
        /// <summary>
        /// Initial version given to every new header through prtver's initializer; deserialization
        /// overwrites it with the received value.
        /// </summary>
        public static readonly int StartPRTVER = 1000001;
        public int size;
        public int pn;
        public int prtver = StartPRTVER;

        /// <summary>
        /// roomNo takes 8 bytes, so the header is 4 + 4 + 4 + 8 = 20 bytes.
        /// </summary>
        public long roomNo;

        /// <summary>
        /// ToBinary packs ticks and Kind into 8 bytes, so ReadDateTime with FromBinary restores
        /// both.
        /// </summary>
        public static void WriteDateTime(byte[] _Buffer, ref int BufferPos, DateTime data)
        {
            var ticks = data.ToBinary();
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(ticks));
        }
        /// <summary>
        /// Each byte occupies 2 bytes in the buffer, so reading it back takes ReadShort and a cast.
        /// </summary>
        public static void WriteByte(byte[] _Buffer, ref int BufferPos, byte data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes((short)data));//C# byte => C++ byte(2byte)
        }
        public static void WriteUint(byte[] _Buffer, ref int BufferPos, uint data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        public static void WriteUshort(byte[] _Buffer, ref int BufferPos, ushort data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        public static void WriteDouble(byte[] _Buffer, ref int BufferPos, double data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        public static void WriteFloat(byte[] _Buffer, ref int BufferPos, float data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        /// <summary>
        /// Writes the char's 2-byte UTF-16 code unit, matching the 2-byte advance in ReadChar.
        /// </summary>
        public static void WriteChar(byte[] _Buffer, ref int BufferPos, char data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        /// <summary>
        /// A bool takes one byte, matching the single-byte advance in ReadBool.
        /// </summary>
        public static void WriteBool(byte[] _Buffer, ref int BufferPos, bool data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        public static void WriteShort(byte[] _Buffer, ref int BufferPos, short data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        public static void WriteLong(byte[] _Buffer, ref int BufferPos, long data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        public static void WriteInt(byte[] _Buffer, ref int BufferPos, int data)
        {
            Write(_Buffer, ref BufferPos, BitConverter.GetBytes(data));
        }
        /// <summary>
        /// Writes an int byte count and then the bytes. For example, "AB" gives a prefix of 4
        /// followed by 4 bytes, 8 in all. Null and empty strings both write only a 0 prefix, which
        /// ReadString turns back into null.
        /// </summary>
        public static void WriteString(byte[] _Buffer, ref int BufferPos, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                WriteInt(_Buffer, ref BufferPos, 0);
            }
            else
            {
                // Encoding.Unicode is UTF-16LE, so the prefix counts bytes, two per code unit, not
                // characters.
                var datalen = Encoding.Unicode.GetBytes(data);
                WriteInt(_Buffer, ref BufferPos, datalen.Length);
                Write(_Buffer, ref BufferPos, datalen);
            }
        }
        /// <summary>
        /// Every writer ends here. CopyTo throws if data does not fit between BufferPos and the
        /// array's end, and the cursor moves only after the copy succeeds.
        /// </summary>
        public static void Write(byte[] _Buffer, ref int BufferPos, byte[] data)
        {
            data.CopyTo(_Buffer, BufferPos);
            BufferPos += data.Length;
        }
        /// <summary>
        /// Reads an int length prefix and then that many raw bytes, checking both against PacketLen
        /// and the array length before reading.
        /// </summary>
        public static byte[] ReadBytes(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            {
                var typelen = 4;
                // First confirms that the 4-byte prefix itself lies inside the packet.
                if ((BufferPos + typelen) > PacketLen)
                {
                    Console.WriteLine(string.Format("{0} + {1} > {2}", BufferPos, typelen, PacketLen));
                    throw new ArgumentOutOfRangeException();
                }
            }

            var datasize = ReadInt(_Buffer, ref BufferPos, PacketLen);
            // Rejects negative sizes and sizes that run past PacketLen or the array. For example,
            // with BufferPos 14 after the prefix and PacketLen 20, up to 6 bytes are allowed and 7
            // throws. Written as subtractions, the checks cannot overflow for large datasize.
            if (datasize < 0 || datasize > PacketLen - BufferPos || datasize > _Buffer.Length - BufferPos)
            {
                Console.WriteLine(string.Format("{0} + {1} > {2}", BufferPos, datasize, PacketLen));
                throw new ArgumentOutOfRangeException();
            }
            var data = new byte[datasize];
            Array.Copy(_Buffer, BufferPos, data, 0, datasize);
            BufferPos += datasize;
            return data;
        }

        /// <summary>
        /// The fixed-size readers do not consult PacketLen. Only BitConverter's own range check on
        /// the array limits them, and the cursor advances by the type's width.
        /// </summary>
        public static uint ReadUint(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToUInt32(_Buffer, BufferPos);
            BufferPos += 4;
            return data;
        }
        public static ushort ReadUshort(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToUInt16(_Buffer, BufferPos);
            BufferPos += 2;
            return data;
        }
        public static double ReadDouble(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToDouble(_Buffer, BufferPos);
            BufferPos += 8;
            return data;
        }
        public static float ReadFloat(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToSingle(_Buffer, BufferPos);
            BufferPos += 4;
            return data;
        }
        public static char ReadChar(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToChar(_Buffer, BufferPos);
            BufferPos += 2;
            return data;
        }
        public static bool ReadBool(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToBoolean(_Buffer, BufferPos);
            BufferPos += 1;
            return data;
        }
        public static short ReadShort(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToInt16(_Buffer, BufferPos);
            BufferPos += 2;
            return data;
        }
        public static long ReadLong(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToInt64(_Buffer, BufferPos);
            BufferPos += 8;
            return data;
        }
        public static int ReadInt(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = BitConverter.ToInt32(_Buffer, BufferPos);
            BufferPos += 4;
            return data;
        }
        /// <summary>
        /// Counterpart to WriteString: reads the byte count and decodes that many bytes as
        /// UTF-16LE. A count of 0 or less returns null, leaving the cursor just past the prefix.
        /// </summary>
        public static string ReadString(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var len = ReadInt(_Buffer, ref BufferPos, PacketLen);
            if (1 > len)
                return null;

            var data = Encoding.Unicode.GetString(_Buffer, BufferPos, len);
            BufferPos += len;
            return data;
        }
        /// <summary>
        /// Fixed-width variant with no prefix: decodes exactly Count bytes and strips trailing
        /// NULs. For example, Count 8 holding "AB" plus two NULs yields "AB" and moves the cursor
        /// by 8.
        /// </summary>
        public static string ReadString(byte[] _Buffer, ref int BufferPos, int PacketLen, int Count)
        {
            var ret = Encoding.Unicode.GetString(_Buffer, BufferPos, Count);
            BufferPos += Count;
            return ret.TrimEnd('\0');
        }
        /// <summary>
        /// Expects the 8-byte ToBinary value written by WriteDateTime.
        /// </summary>
        public static DateTime ReadDateTime(byte[] _Buffer, ref int BufferPos, int PacketLen)
        {
            var data = ReadLong(_Buffer, ref BufferPos, PacketLen);
            return DateTime.FromBinary(data);
        }



        /// <summary>
        /// Reads fields in the same order that SerializeHeaderToBytes writes them: size, prtver,
        /// pn, roomNo. Changing either order breaks the other side.
        /// </summary>
        public virtual void DeserializeHeaderFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            size = ReadInt(buffer, ref buffpos, len);
            prtver = ReadInt(buffer, ref buffpos, len);
            pn = ReadInt(buffer, ref buffpos, len);
            roomNo = ReadLong(buffer, ref buffpos, len);
        }

        public virtual void SerializeHeaderToBytes(byte[] buffer, ref int buffpos, int len)
        {
            WriteInt(buffer, ref buffpos, size);
            WriteInt(buffer, ref buffpos, prtver);
            WriteInt(buffer, ref buffpos, pn);
            WriteLong(buffer, ref buffpos, roomNo);
        }

        /// <summary>
        /// Works on a local copy of the start position, so the caller's index is not advanced.
        /// </summary>
        public virtual void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            var pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);
        }

        //실제 기록된 총길이를 반환 함.
        public virtual int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            var pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);
            // The size written first is only the instance's field value. The byte count from
            // startpos then replaces it in the buffer, which is 20 for a plain ProtocolHeader at
            // startpos 0. Since SerializeHeaderToBytes is virtual, an override that writes more
            // makes totallen grow with it. The object's own size field is left as it was.
            var totallen = pos - startpos;
            BitConverter.GetBytes(totallen).CopyTo(buffer, startpos); // 총 사이즈 기록.

            return totallen;
        }
    }
    /// <summary>
    /// Header with errcode in place of roomNo; it has no helpers of its own and uses
    /// ProtocolHeader's static ones.
    /// </summary>
    public class ResponseHeader
    {
        /// <summary>
        /// Starts at 1, independently of ProtocolHeader.StartPRTVER.
        /// </summary>
        public static readonly int StartPRTVER = 1;
        public int size;
        public int pn;
        public int errcode;
        public int prtver = StartPRTVER;

        public int HeaderSize
        {
            get
            {
                // Four int fields at 4 bytes each make 16, which is the length SerializeToBytes
                // returns for a plain ResponseHeader.
                return (4 * 4);
            }
        }

        /// <summary>
        /// Reads fields in the order size, prtver, pn, errcode, matching SerializeHeaderToBytes.
        /// </summary>
        public virtual void DeserializeHeaderFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            size = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            prtver = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            pn = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            errcode = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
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
            var pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);
        }

        //실제 기록된 총길이를 반환 함.
        public virtual int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            var pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);
            // Overwrites the first four bytes with the real length, exactly as ProtocolHeader
            // does; for a plain ResponseHeader this equals HeaderSize.
            var totallen = pos - startpos;
            BitConverter.GetBytes(totallen).CopyTo(buffer, startpos); // 총 사이즈 기록.

            return totallen;
        }
    }
}
