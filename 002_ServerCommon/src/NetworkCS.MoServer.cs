public partial class NetworkCS
{
    // The boss-raid room server, what it receives and keeps.
    public static MOConnection MOServer;
    public static MOServerReceiver MOReceiver = new MOServerReceiver();
    public static MOStorage MOStorage = new MOStorage();

    /// <summary>
    /// Joins the boss-raid room of ManagerCS again (the retry button of the lost-connection popup).
    /// </summary>
    public void ReConnectMoServer()
    {
        bMoReconnect = true;
        StartCoroutine(MOConnection.instance.ReConnectMOServer(ManagerCS.instance.GetBossRaidRoom().RoomDesc, null));
    }
}
