/*
 * Converts one fixed-layout packet between its fields and a byte buffer. The header comes first,
 * then giver_cu_id, target_cu_id and skillNo, then two Position3D values and a float speed, in the
 * same order for reading and writing. Serialization finishes by writing the byte count over the
 * four bytes at startpos.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects {
    // 100036.
    public class KNockBack : ProtocolHeader {
        public int giver_cu_id;
        public int target_cu_id;
        public int skillNo;
        public Position3D curPos;
        public Position3D dstPos;
        public float speed;
        public KNockBack() {
            pn = 100036;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len) {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.giver_cu_id = ReadInt(buffer, ref pos, len);
            this.target_cu_id = ReadInt(buffer, ref pos, len);

            this.skillNo = ReadInt(buffer, ref pos, len);

            // curPos is read before dstPos, matching the write order below; swapping them in only
            // one of the two methods would put each position in the other field.
            this.curPos = Position3D.DeserializeFromBytes(buffer, ref pos, len);
            this.dstPos = Position3D.DeserializeFromBytes(buffer, ref pos, len);

            this.speed = ReadFloat(buffer, ref pos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen) {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.giver_cu_id);
            WriteInt(buffer, ref pos, this.target_cu_id);
            WriteInt(buffer, ref pos, this.skillNo);

            this.curPos.SerializeToBytes(buffer, ref pos, maxlen);
            this.dstPos.SerializeToBytes(buffer, ref pos, maxlen);

            WriteFloat(buffer, ref pos, this.speed);

            // return total byte count.
            int total_bytecount = pos - startpos;
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }
}
