/*
 * Position update packet with the same field order as the real-time arena MoveForward: unit id,
 * current position, destination position and speed scalar. Decoding depends only on that order, so
 * any change must be matched in both methods.
 */
using System;
using ServerCommon.RoomContents.BossRaid;

namespace ServerCommon.RealTimeArena
{
    public class UpdatePosition : ProtocolHeader
    {
        public UpdatePosition()
        {
            pn = (int)RTArenaPacketType.UpdatePosition;
        }

        public int cu_id;
        /// <summary>
        /// The non-null default lets an unfilled packet serialize with zero coordinates.
        /// </summary>
        public Position3D curPos = new Position3D();
        public Position3D destPos = new Position3D();
        public float speedScalar;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            cu_id = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            // Position3D.DeserializeFromBytes returns a new object, so the initial instance is
            // discarded.
            curPos = Position3D.DeserializeFromBytes(buffer, ref procpos, len);
            destPos = Position3D.DeserializeFromBytes(buffer, ref procpos, len);
            speedScalar = ProtocolHeader.ReadFloat(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, cu_id);
            curPos.SerializeToBytes(buffer, ref procpos, maxlen);
            destPos.SerializeToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteFloat(buffer, ref procpos, speedScalar);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }
}
