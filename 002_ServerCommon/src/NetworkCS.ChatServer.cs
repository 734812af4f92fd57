public partial class NetworkCS
{
    // The chat server and what it receives.
    public static ChattingConnection ChatServer;
    public static ChatServerReceiver ChatReceiver = new ChatServerReceiver();
}
