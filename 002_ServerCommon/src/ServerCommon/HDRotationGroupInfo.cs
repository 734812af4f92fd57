/*
 * Reads and writes a rotation group number plus a start and end DateTime through ProtocolHeader
 * helpers, moving a shared buffer position forward by ref. One DeserializeFromBytes overload
 * builds a new object and the other fills one the caller passes in. Both read the same fields in
 * the same way. The field order (int, then start, then end) must match between the writer and both
 * readers. Otherwise every later value is read from the wrong offset.
 */
using System;
using ServerCommon.RoomContents;

namespace ServerCommon
{
    public class HDRotationGroupInfo
    {
        public int rotationgroup;
        public System.DateTime startdate;
        public System.DateTime enddate;

        public static HDRotationGroupInfo DeserializeFromBytes(
                    byte[] buffer, ref int buffpos, int len)
        {
            HDRotationGroupInfo obj = new HDRotationGroupInfo();
            obj.rotationgroup = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.startdate = ProtocolHeader.ReadDateTime(buffer, ref buffpos, len);
            obj.enddate = ProtocolHeader.ReadDateTime(buffer, ref buffpos, len);
            return obj;
        }

        public static void DeserializeFromBytes(HDRotationGroupInfo obj,
                            byte[] buffer, ref int buffpos, int len)
        {
            obj.rotationgroup = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.startdate = ProtocolHeader.ReadDateTime(buffer, ref buffpos, len);
            obj.enddate = ProtocolHeader.ReadDateTime(buffer, ref buffpos, len);
        }

        /// <summary>
        /// Writes each field in the order the readers consume them and moves buffpos past each
        /// value, so the next field follows directly.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, rotationgroup);
            ProtocolHeader.WriteDateTime(buffer, ref buffpos, startdate);
            ProtocolHeader.WriteDateTime(buffer, ref buffpos, enddate);
        }
    }

}
