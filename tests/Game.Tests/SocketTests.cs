/*
 * Exercises the socket layer over a loopback TCP connection, and the packet writer and reader
 * pair. Connect starts a listener on a free port and has an ASIOManager dial it with a cloned LLC
 * socket prototype. It returns both ends once the Receiver has seen the successful connect.
 * Receiver gathers connects, message copies and releases in thread-safe collections that the tests
 * wait on with a time limit. Each socket test disconnects and waits for the release before closing
 * the accepted client and stopping the listener. The last test uses no socket: it writes a Packet
 * and reads it back through ReadOnlyPacket and the ProtocolHeader readers.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MyServerLibCP4;
using SC_LogicLeaderServer;
using Xunit;

namespace Game.Tests
{
    public class SocketTests
    {
        /// <summary>
        /// Upper bound for every wait on the other side of the connection, so a timed-out wait
        /// fails an assertion instead of hanging the run.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Collects the ASIOManager's callbacks so the test thread can block on them; failed
        /// connects, registrations and log strings are dropped.
        /// </summary>
        class Receiver : INetworkReceiver
        {
            public readonly BlockingCollection<ASSOCKDESC> Connected = new BlockingCollection<ASSOCKDESC>();
            public readonly BlockingCollection<byte[]> Messages = new BlockingCollection<byte[]>();
            public readonly ManualResetEventSlim Released = new ManualResetEventSlim();

            public void notifyConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex)
            {
                if (bSuccess) Connected.Add(sockdesc);
            }

            public void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data)
            {
                // Only the first length bytes belong to this message, so they go into an array of
                // exactly that size, which lets the tests compare it with a whole frame.
                byte[] copy = new byte[length];
                Array.Copy(data, copy, length);
                Messages.Add(copy);
            }

            public void notifyReleaseSocket(ASSOCKDESC sockdesc, int errcode) { Released.Set(); }
            public void notifyRegisterSocket(ASSOCKDESC sockdesc, string addressinfo) { }
            public void writeString(string msg) { }
        }

        // A frame as the connections build it: total length first, then a type and a string.
        static byte[] Frame(int type, string text)
        {
            Packet p = new Packet();
            // Placeholder for the length, overwritten below once the body is written and PacketLen
            // is known.
            p.WriteInt(0);
            p.WriteInt(type);
            p.WriteString(text);
            p.SetInt(p.PacketLen, 0);
            // Only the PacketLen bytes written are copied, so the result has the frame's exact
            // size whatever Buffer's length.
            byte[] frame = new byte[p.PacketLen];
            Array.Copy(p.Buffer, frame, p.PacketLen);
            return frame;
        }

        static void Connect(Receiver receiver, out TcpListener listener, out TcpClient server, out ASSOCKDESC desc)
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            ASIOManager manager = new ASIOManager(receiver, "SocketTests");
            Assert.Equal(requesterror.success, manager.connectSocket(1, LLCSocket.GetLLCPrototype().Clone(), "127.0.0.1", port));

            // First the listener must accept, then the Receiver must report the successful
            // connect; its descriptor is what later sends and disconnects.
            var accept = listener.AcceptTcpClientAsync();
            Assert.True(accept.Wait(Wait));
            server = accept.Result;
            Assert.True(receiver.Connected.TryTake(out desc, Wait));
        }

        [Fact]
        public void LLCSocketPassesWholeFramesInOrder()
        {
            Receiver receiver = new Receiver();
            TcpListener listener; TcpClient server; ASSOCKDESC desc;
            Connect(receiver, out listener, out server, out desc);
            try
            {
                byte[] first = Frame(7, "first");
                byte[] second = Frame(8, new string('x', 3000));

                // The first write carries the whole first frame and 2 bytes of the second one's
                // length field; the second write the rest.
                NetworkStream stream = server.GetStream();
                // If the first frame is n bytes, write1 holds n + 2 bytes: all of it plus the
                // second frame's first two bytes, so that frame's length field is split across two
                // writes.
                byte[] write1 = new byte[first.Length + 2];
                Array.Copy(first, write1, first.Length);
                Array.Copy(second, 0, write1, first.Length, 2);
                stream.Write(write1, 0, write1.Length);
                stream.Flush();
                // The pause makes it likely that the two writes arrive in separate reads, so the
                // joining of a split length field is exercised.
                Thread.Sleep(100);
                stream.Write(second, 2, second.Length - 2);

                byte[] got;
                Assert.True(receiver.Messages.TryTake(out got, Wait));
                Assert.Equal(first, got);
                Assert.True(receiver.Messages.TryTake(out got, Wait));
                Assert.Equal(second, got);

                ReadOnlyPacket read = new ReadOnlyPacket(got, 0, got.Length);
                // A frame's first int is its full length, here second.Length, which counts the
                // length field itself.
                Assert.Equal(second.Length, read.ReadInt());
                Assert.Equal(8, read.ReadInt());
                Assert.Equal(new string('x', 3000), read.ReadString());
            }
            finally
            {
                // The test ends only after the socket layer has released the descriptor; the peer
                // and listener are closed after that.
                desc.theSender.disconnectSocket(desc);
                Assert.True(receiver.Released.Wait(Wait));
                server.Close();
                listener.Stop();
            }
        }

        [Fact]
        public void PostingSendReachesThePeer()
        {
            Receiver receiver = new Receiver();
            TcpListener listener; TcpClient server; ASSOCKDESC desc;
            Connect(receiver, out listener, out server, out desc);
            try
            {
                byte[] frame = Frame(9, "sent");
                Assert.Equal(requesterror.success, desc.theSender.postingSend(desc, frame.Length, frame));

                byte[] got = new byte[frame.Length];
                int read = 0;
                // With a timeout, Read throws rather than blocking forever if the frame never
                // arrives.
                server.ReceiveTimeout = (int)Wait.TotalMilliseconds;
                NetworkStream stream = server.GetStream();
                // Read may return fewer bytes than asked, so the loop runs until the whole frame
                // is in; a zero return means the peer closed, and it fails the test.
                while (read < got.Length)
                {
                    int n = stream.Read(got, read, got.Length - read);
                    Assert.True(n > 0);
                    read += n;
                }
                Assert.Equal(frame, got);
            }
            finally
            {
                desc.theSender.disconnectSocket(desc);
                Assert.True(receiver.Released.Wait(Wait));
                server.Close();
                listener.Stop();
            }
        }

        [Fact]
        public void PacketReadsBackThroughReadOnlyPacket()
        {
            byte[] body = new byte[] { 1, 2, 3, 250 };
            Packet p = new Packet(256);
            p.WriteInt(8);
            p.WriteInt(-12345);
            p.WriteString("key \uD55C");
            p.WriteString(null);
            p.WriteBytes(body);
            // PacketLen + 4 because the 4-byte checksum appended below is part of the packet, so
            // the first int equals the final PacketLen read back.
            p.SetInt(p.PacketLen + 4, 0);
            uint sum = 0;
            // The sum covers every byte written so far, meaning all but the trailing checksum, as
            // the loop below recomputes.
            p.SumBytes(ref sum);
            p.WriteUint(sum);

            ReadOnlyPacket r = new ReadOnlyPacket(p.Buffer, 0, p.PacketLen);
            Assert.Equal(p.PacketLen, r.ReadInt());
            Assert.Equal(-12345, r.ReadInt());
            Assert.Equal("key \uD55C", r.ReadString());
            Assert.Null(r.ReadString());
            Assert.Equal(body, r.ReadBytes());
            // What is left after the body is the 4 checksum bytes, compared in this platform's
            // byte order.
            Assert.Equal(BitConverter.GetBytes(sum), r.ReadBytesAll());

            uint expected = 0;
            for (int i = 0; i < p.PacketLen - 4; ++i) expected += p.Buffer[i];
            Assert.Equal(expected, sum);

            // The same bytes through the room protocol's readers.
            int pos = 8;
            Assert.Equal("key \uD55C", ServerCommon.RoomContents.ProtocolHeader.ReadString(p.Buffer, ref pos, p.PacketLen));
            Assert.Null(ServerCommon.ProtocolHeader.ReadString(p.Buffer, ref pos, p.PacketLen));
            Assert.Equal(body, ServerCommon.ProtocolHeader.ReadBytes(p.Buffer, ref pos, p.PacketLen));
        }
    }
}
