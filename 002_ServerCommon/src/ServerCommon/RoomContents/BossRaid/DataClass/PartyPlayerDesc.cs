/*
 * Describes one party member as an account index and an integer state; the reader and writer use
 * the same order, long accidx then int state, with no count or tag.
 */
namespace ServerCommon.RoomContents.BossRaid.DataClass
{
	public class PartyPlayerDesc
	{
		public long accidx;
		public int state;
        public static PartyPlayerDesc DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            PartyPlayerDesc node = new PartyPlayerDesc();

            node.accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
            node.state = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            return node;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);
            ProtocolHeader.WriteInt(buffer, ref buffpos, state);
        }
	}
}
