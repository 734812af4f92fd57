using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ServerCommon.RealTimeArena;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(data, read, count - read);
                if (n == 0) throw new System.IO.EndOfStreamException();
                read += n;
            }
            return data;
        }

        // One message as the room server frames it: its first int is its whole length.
        static byte[] ReadMessage(NetworkStream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            int total = BitConverter.ToInt32(head, 0);
            byte[] message = new byte[total];
            Array.Copy(head, message, 4);
            Array.Copy(ReadExactly(stream, total - 4), 0, message, 4, total - 4);
            return message;
        }

        static void RunFramesUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < Wait)
            {
                FrameLoop.RunFrame();
                System.Threading.Thread.Sleep(2);
            }
        }

        [Fact]
        public void RoomConnectionEntersTheRoomAndReadsTheAnswerAndTheNotification()
        {
            FrameLoop.Reset();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                NetworkCS.UserAccount.ctoken = "token-" + Guid.NewGuid().ToString("N");
                NetworkCS.UserNickName = "arena-tester";
                RealTimeArenaRoomDesc room = new RealTimeArenaRoomDesc();
                room.roomno = 4411;
                room.bMaster = true;
                ManagerCS.instance.CurRealTimeArenaRoomDesc = room;
                NetworkCS.RTAStorage = new RealTimeArenaStorage();

                // The room server: reads the enter request, answers it and tells who is in the room.
                Task<EnterRoomRequest> server = Task.Run(() =>
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        stream.ReadTimeout = (int)Wait.TotalMilliseconds;
                        byte[] message = ReadMessage(stream);
                        EnterRoomRequest request = new EnterRoomRequest();
                        request.DeserializeFromBytes(message, 0, message.Length);

                        byte[] buffer = new byte[1024];
                        EnterRoomResponse response = new EnterRoomResponse();
                        int n = response.SerializeToBytes(buffer, 0, buffer.Length);
                        EnterRoomNotification notification = new EnterRoomNotification();
                        notification.roomNo = request.roomNo;
                        notification.Master.accidx = 7;
                        notification.Master.serverID = 1;
                        notification.playerA.userInfo.accidx = 7;
                        notification.playerA.userInfo.serverID = 1;
                        notification.playerA.nickname = request.nickname;
                        notification.playerB.userInfo.accidx = 9;
                        notification.playerB.userInfo.serverID = 2;
                        notification.playerB.nickname = "rival";
                        n += notification.SerializeToBytes(buffer, n, buffer.Length - n);
                        // Both messages in one write: the socket splits them by their lengths.
                        stream.Write(buffer, 0, n);
                        // Stays open until the client has read them.
                        try { stream.Read(new byte[1], 0, 1); } catch (System.IO.IOException) { }
                        return request;
                    }
                });

                GameObject obj = new GameObject("RealTimeArenaConnection");
                RealTimeArenaConnection connection = obj.AddComponent<RealTimeArenaConnection>();
                connection.Init(NetworkCS.RTAReceiver, 1);
                Assert.True(connection.LogIn(room.roomno, "127.0.0.1", port));
                RunFramesUntil(() => connection.STATE == RealTimeArenaConnection.RTAState.Logined);
                Assert.Equal(RealTimeArenaConnection.RTAState.Logined, connection.STATE);

                connection.EnterRealTimeArenaRoom();
                RunFramesUntil(() => NetworkCS.RTAStorage.Values.bEnterRoomResponse && connection.GetNotificationBufCount() > 0);
                connection.Close();

                Assert.True(server.Wait(Wait));
                EnterRoomRequest sent = server.Result;
                Assert.Equal(100, sent.pn);
                Assert.Equal(4411, sent.roomNo);
                Assert.Equal(NetworkCS.UserAccount.ctoken, sent.ctoken);
                Assert.Equal("arena-tester", sent.nickname);
                Assert.True(sent.bRoomMaster);

                Assert.True(NetworkCS.RTAStorage.Values.bEnterRoomResponse);
                Assert.Equal(0, RealTimeArenaConnection.RTAConnectionResultValue);
                Assert.NotNull(NetworkCS.RTAStorage.Values.EnterRoomResponse);

                RealTimeArenaProtocolData data = connection.GetUseUINotificationBuf();
                Assert.Equal(RTArenaPacketType.EnterRoomNotification, data.type);
                EnterRoomNotification received = new EnterRoomNotification();
                received.DeserializeFromBytes(data.GetData(), 0, data.GetLength());
                Assert.Equal(4411, received.roomNo);
                Assert.Equal("rival", received.playerB.nickname);
                Assert.Equal(9, received.playerB.userInfo.accidx);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void TheOtherPlayerIsFoundByAccountAndServerTogether()
        {
            RealTimeArenaStorageValues values = new RealTimeArenaStorageValues();
            Assert.Null(values.GetMyUserInfo(true));

            EnterRoomNotification room = new EnterRoomNotification();
            room.Master.accidx = 5;
            room.Master.serverID = 1;
            // Player A has the master's account number but on another server: A is not the master.
            room.playerA.userInfo.accidx = 5;
            room.playerA.userInfo.serverID = 2;
            room.playerB.userInfo.accidx = 5;
            room.playerB.userInfo.serverID = 1;
            values.EnterRoomNotification = room;

            Assert.Same(room.Master, values.GetMyUserInfo(true));
            Assert.Same(room.playerA.userInfo, values.GetMyUserInfo(false));

            room.playerA.userInfo.serverID = 1;
            Assert.Same(room.playerB.userInfo, values.GetMyUserInfo(false));
        }
    }
}
