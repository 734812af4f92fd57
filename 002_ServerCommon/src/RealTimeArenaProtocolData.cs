/*
 * Holds a packet type and a private copy of one slice of a buffer, so later reuse of the source
 * buffer leaves the stored bytes unchanged.
 */
using ServerCommon.RealTimeArena;

public class RealTimeArenaProtocolData
{
    public RTArenaPacketType type;
    byte[] protocoldata;

    public void SetData(byte[] buff, int startpos, int length)
    {
        protocoldata = new byte[length];
        System.Array.Copy(buff, startpos, protocoldata, 0, length);
    }

    public byte[] GetData()
    {
        return protocoldata;
    }

    public int GetLength()
    {
        return protocoldata.Length;
    }
}
