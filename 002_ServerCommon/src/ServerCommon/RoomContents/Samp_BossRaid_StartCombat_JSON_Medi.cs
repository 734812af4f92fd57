/*
 * Wraps a json string and carries it through ProtocolHeader's length-prefixed UTF-16 string
 * helpers. Because ReadString maps a zero length to null, an empty or null json is read back as
 * null.
 */
using ServerCommon;

namespace ServerCommon.RoomContents
{
    public class Samp_BossRaid_StartCombat_JSON_Medi
    {
        public string json;

        /// <summary>
        /// Advances the caller's buffpos past the string, unlike
        /// ProtocolHeader.DeserializeFromBytes, which uses a local cursor.
        /// </summary>
        public static Samp_BossRaid_StartCombat_JSON_Medi DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            var ret = new Samp_BossRaid_StartCombat_JSON_Medi() { json = ProtocolHeader.ReadString(buffer, ref buffpos, len) };
            return ret;
        }

        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteString(buffer, ref buffpos, json);
        }

        public Samp_BossRaid_StartCombat To_Samp_BossRaid_StartCombat()
        {
            return null;
        }
    }
}
