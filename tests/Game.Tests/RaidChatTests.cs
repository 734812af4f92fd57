using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using MyServerLibCP4;
using SC_LogicLeaderServer;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using Xunit;

namespace Game.Tests
{
    public class RaidChatTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        class Receiver : INetworkReceiver
        {
            public readonly BlockingCollection<ASSOCKDESC> Connected = new BlockingCollection<ASSOCKDESC>();
            public void notifyConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex)
            {
                if (bSuccess) Connected.Add(sockdesc);
            }
            public void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data) { }
            public void notifyReleaseSocket(ASSOCKDESC sockdesc, int errcode) { }
            public void notifyRegisterSocket(ASSOCKDESC sockdesc, string addressinfo) { }
            public void writeString(string msg) { }
        }

        static void ReadFully(NetworkStream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                Assert.True(n > 0);
                offset += n;
                count -= n;
            }
        }

        // The room message is built and sent as MOConnection.MakeSendPacket does it; the
        // listener reads the frame by its leading size and reads it back field for field.
        [Fact]
        public void UsingItemRoomMessageReadsBackFieldForField()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Receiver receiver = new Receiver();
            ASIOManager manager = new ASIOManager(receiver, "RaidChatTests");
            Assert.Equal(requesterror.success, manager.connectSocket(1, LLCSocket.GetLLCPrototype().Clone(), "127.0.0.1", port));
            var accept = listener.AcceptTcpClientAsync();
            Assert.True(accept.Wait(Wait));
            TcpClient server = accept.Result;
            ASSOCKDESC desc;
            Assert.True(receiver.Connected.TryTake(out desc, Wait));
            try
            {
                UsingItem req = new UsingItem();
                req.roomNo = 90210L;
                req.slotno = 2;
                req.itemidx = 4107;

                Packet sendPacket = new Packet();
                int addCnt = req.SerializeToBytes(sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
                Assert.Equal(requesterror.success, desc.theSender.postingSend(desc, addCnt, sendPacket.Buffer));

                server.ReceiveTimeout = (int)Wait.TotalMilliseconds;
                NetworkStream stream = server.GetStream();
                byte[] sizeBytes = new byte[4];
                ReadFully(stream, sizeBytes, 0, 4);
                int size = BitConverter.ToInt32(sizeBytes, 0);
                Assert.Equal(addCnt, size);
                byte[] frame = new byte[size];
                Array.Copy(sizeBytes, frame, 4);
                ReadFully(stream, frame, 4, size - 4);

                UsingItem got = new UsingItem();
                got.DeserializeFromBytes(frame, 0, frame.Length);
                Assert.Equal(size, got.size);
                Assert.Equal((int)RCPacketType.UsingItem, got.pn);
                Assert.Equal(ProtocolHeader.StartPRTVER, got.prtver);
                Assert.Equal(90210L, got.roomNo);
                Assert.Equal(2, got.slotno);
                Assert.Equal(4107, got.itemidx);
            }
            finally
            {
                desc.theSender.disconnectSocket(desc);
                server.Close();
                listener.Stop();
            }
        }

        [Fact]
        public void ChatObjectKeepsACopyOfTheMessage()
        {
            ChatMessage msg = new ChatMessage();
            msg.Type = ChatMessage.ChatType.ChatPet;
            msg.Name = "sender";
            msg.Text = "hello";
            msg.accidx = 77L;
            msg.contrycode = "KR";
            msg.channelidx = 3;
            msg.bGuild = true;
            msg.HeroIdx = 11;
            msg.PetIdx = 12;
            msg.PassiveSkill1 = 13;
            msg.PassiveSkill2 = 14;
            msg.ArenaIdx = 15;
            msg.ArenaExIdx = -1;
            msg.NotiManIdx = 16L;

            ChatMessage copy = new ChatMessage();
            copy.SetChatMessage(msg);
            msg.Text = "changed";

            Assert.Equal(ChatMessage.ChatType.ChatPet, copy.Type);
            Assert.Equal("sender", copy.Name);
            Assert.Equal("hello", copy.Text);
            Assert.Equal(77L, copy.accidx);
            Assert.Equal("KR", copy.contrycode);
            Assert.Equal(3, copy.channelidx);
            Assert.True(copy.bGuild);
            Assert.Equal(11, copy.HeroIdx);
            Assert.Equal(12, copy.PetIdx);
            Assert.Equal(13, copy.PassiveSkill1);
            Assert.Equal(14, copy.PassiveSkill2);
            Assert.Equal(15, copy.ArenaIdx);
            Assert.Equal(-1, copy.ArenaExIdx);
            Assert.Equal(16L, copy.NotiManIdx);
        }
    }
}
