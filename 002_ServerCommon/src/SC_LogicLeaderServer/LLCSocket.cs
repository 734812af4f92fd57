/*
 * Splits the incoming TCP byte stream into size-prefixed messages. Each read is appended to
 * leftBuffer. Every complete message is then copied out and passed to the receiver with a fresh
 * descriptor that carries the connection's identity fields. Any trailing partial message is moved
 * to the front of leftBuffer to wait for the next read. A message whose size field, which counts
 * itself, is below 12 drops the connection, and so does a read that would not fit in the free
 * space. A static prototype instance exists; Clone returns a new socket with its own buffers.
 */
using System;
using System.Net.Sockets;

namespace SC_LogicLeaderServer
{
    public class LLCSocket : MyServerLibCP4.ASSocket
    {
        public LLCSocket() : base()
        {
            // Each socket owns two fixed buffers of 1002400 bytes, so one message plus any
            // unconsumed tail can never exceed that size.
            byte[] buffer = new byte[1002400];
            byte[] buffer2 = new byte[1002400];
            this.leftBuffer = new MyServerLibCP4.Packet(buffer);
            this.tempBuffer = new MyServerLibCP4.Packet(buffer2);
            tcpclient = new TcpClient();
        }

        /// <summary>
        /// Built when the type is first used; GetLLCPrototype always hands back this same instance,
        /// while Clone gives new ones.
        /// </summary>
        private static LLCSocket ggototype = new LLCSocket();
    
        public static LLCSocket GetLLCPrototype()
        {
 	        return ggototype;
        }

        private MyServerLibCP4.Packet leftBuffer;
        private MyServerLibCP4.Packet tempBuffer;

	    public override MyServerLibCP4.ASSocket Clone() 
        {
		    return new LLCSocket();
	    }

	    /// <summary>
	    /// Discards any buffered partial message; the buffers themselves stay allocated.
	    /// </summary>
	    public void Release() 
        {
		    this.leftBuffer.PacketLen = 0;
		    this.leftBuffer.Position = 0;
	    }

	    public override void handleReceived(int length, byte[] data, int offset,
			    MyServerLibCP4.INetworkReceiver receiver) 
        {
		    // The buffer is never grown. For example, with PacketLen 1002000 and a 500-byte read,
		    // only 400 bytes are free, so the connection is dropped.
		    if(this.leftBuffer.Buffer.Length - this.leftBuffer.PacketLen < length)
		    {
			    this.theDESC.theSender.disconnectSocket(this.theDESC);
			    return;
		    }
    	
        	
		    // New bytes land right after the tail kept by the previous call, which the compaction
		    // step below moved to index 0.
		    System.Array.Copy( data, offset, this.leftBuffer.Buffer, this.leftBuffer.PacketLen, length );
            this.leftBuffer.PacketLen += length;

            try
            {
                while (true)
                {
                    // A length field cut by the read waits whole for the next read.
                    if (this.leftBuffer.PacketLen - this.leftBuffer.Position < 4)
                        break;
                    // The size counts the 4-byte size field itself, as the rewind of 4 and the
                    // packetsize - 4 body length show.
                    int packetsize = this.leftBuffer.ReadInt();
                    // too short
                    if (12 > packetsize)
                    {
                        this.theDESC.theSender.disconnectSocket(this.theDESC);
                        return;
                    }

                    // realLen is the count of buffered bytes after the size field.
                    int realLen = this.leftBuffer.PacketLen - this.leftBuffer.Position;
                    int decreaseLen = packetsize - 4; // header는 size필고 없다.
                    // If the body has not fully arrived, Position steps back over the size field
                    // so the next call re-reads it. For example, with packetsize 20 and 10 bytes
                    // after the field, 16 > 10, so the loop stops.
                    if (decreaseLen > realLen)
                    {
                        this.leftBuffer.Position -= 4;
                        break;
                    }

                    // Each message gets its own descriptor copying createTick, managedID and
                    // theSender, so the receiver never holds this socket's theDESC.
                    MyServerLibCP4.ASSOCKDESC newDESC = new MyServerLibCP4.ASSOCKDESC();
                    newDESC.createTick = this.theDESC.createTick;
                    newDESC.managedID = this.theDESC.managedID;
                    newDESC.theSender = this.theDESC.theSender;

                    byte[] buff = new byte[packetsize];

                    // The copy starts 4 bytes before Position, so buff holds the size field plus
                    // the body, packetsize bytes in all.
                    System.Array.Copy(this.leftBuffer.Buffer, this.leftBuffer.Position - 4, buff, 0, packetsize);

                    receiver.notifyMessage(newDESC, packetsize, buff);

                    // Skipping the body leaves Position on the next message's size field.
                    this.leftBuffer.Position += decreaseLen;

                    if (this.leftBuffer.PacketLen == this.leftBuffer.Position)
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

		    // Compaction: the unread tail moves to index 0 by way of tempBuffer. For example,
		    // PacketLen 30 and Position 24 give k = 6, so bytes 24..29 become 0..5, with PacketLen
		    // 6 and Position 0.
		    if( this.leftBuffer.Position < this.leftBuffer.PacketLen) 
            {
			    int k = (this.leftBuffer.PacketLen- this.leftBuffer.Position);
			    System.Array.Copy(this.leftBuffer.Buffer,this.leftBuffer.Position, this.tempBuffer.Buffer, 0, k );
                System.Array.Copy(this.tempBuffer.Buffer, 0, this.leftBuffer.Buffer, 0, k);
			    this.leftBuffer.PacketLen = k;
			    this.leftBuffer.Position = 0;
		    } 
            else 
            {
			    this.leftBuffer.PacketLen = 0 ;
			    this.leftBuffer.Position = 0;
		    }
	    }

    }
}
