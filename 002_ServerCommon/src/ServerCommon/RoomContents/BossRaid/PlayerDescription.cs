/*
 * Player record of an account index long and a nickname string. It is coded through
 * ProtocolHeader's static helpers with a shared ref cursor, so it can sit inline in a packet.
 */
namespace ServerCommon.RoomContents.BossRaid
{
    public class PlayerDescription
    {
        public long accidx;
        public string nickname;

        public static PlayerDescription DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            PlayerDescription obj = new PlayerDescription();

            obj.accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
            obj.nickname = ProtocolHeader.ReadString(buffer, ref buffpos, len);

            return obj;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);
            ProtocolHeader.WriteString(buffer, ref buffpos, nickname);
        }
    }
}
