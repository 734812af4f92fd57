public partial class NetworkCS
{
    // The real-time-arena room server, what it receives and keeps.
    public static RealTimeArenaConnection RTAServer;
    public static RealTimeArenaReceiver RTAReceiver = new RealTimeArenaReceiver();
    public static RealTimeArenaStorage RTAStorage = new RealTimeArenaStorage();

    /// <summary>
    /// Joins the real-time-arena room of ManagerCS again (the retry button of the lost-connection popup).
    /// </summary>
    public void ReConnectRTAServer()
    {
        bRTAReconnect = true;
        StartCoroutine(RealTimeArenaConnection.instance.ReConnectRTAServer(ManagerCS.instance.GetRealTimeArenaRoomDesc(), null));
    }
}
