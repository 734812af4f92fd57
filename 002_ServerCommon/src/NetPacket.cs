using System.Collections.Generic;

/// <summary>
/// One request waiting in NetworkConnection.packetList for its reply.
/// </summary>
public class NetPacket
{
    public int requestID;
    public ServerCommon.PacketType packetType;
    public PacketState packetState;
    public List<object> param;
    public bool socketDisconnect;
    public delegateReceiveMessage ReceiveDelegate;
    public long uID;
}
