/*
 * Chat socket outcomes (connect result, disconnect, received data) are stored as event objects
 * whose Process passes their fields to the matching handler on processor; the base Process does
 * nothing.
 */
using UnityEngine;
using System;
using MyServerLibCP4;

public class ChattingEvent
{
    /// <summary>
    /// Must be assigned before Process runs, since each subclass calls it without a null check.
    /// </summary>
    public ChattingConnection processor;

    public ChattingEvent() { }
    public virtual void Process()
    { }
}

public class ChatConnectResultEvent : ChattingEvent
{
    public int requestID;
    public ASSOCKDESC sockdesc;
    public bool bSuccess;
    public System.Exception ex;

    public ChatConnectResultEvent() { }
    public override void Process()
    {
        processor.ProcConnectingResult(requestID, sockdesc, bSuccess, ex);
    }
}

public class ChatDisconnectEvent : ChattingEvent
{
	public ASSOCKDESC sockdesc;

    public ChatDisconnectEvent() { }
    public override void Process()
    {
        processor.ProcReleaseSocket(sockdesc);
    }
}

public class ChatRecvMsgEvent : ChattingEvent
{
	public ASSOCKDESC sockdesc;
	public int length;
	public byte[] data;

    public ChatRecvMsgEvent() { }
    public override void Process()
    {
        processor.ProcMessage(sockdesc, length, data);
    }
}
