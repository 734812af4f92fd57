/*
 * Static, process-wide chat storage: ReceiveChatMessage is a first-in-first-out Queue, while
 * notices sit in two Lists.
 */
using System.Collections.Generic;

public partial class NetworkCS
{
    // Chat: received messages and notices.
    public static Queue<ChatMessage> ReceiveChatMessage = new Queue<ChatMessage>();
    public static List<ChatMessage> ReceiveNoticeMessage = new List<ChatMessage>();
    public static List<ChatMessage> NoticeModuleList = new List<ChatMessage>();
}
