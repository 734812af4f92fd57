using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MyServerLibCP4;
using ServerCommon;
using Loader = SC_LogicLeaderServer.LLCSocket;

/// <summary>
/// The game-server side of the client: Connect queues a request on NetworkConnection (to
/// serverip:severport), Connect2 sends one request over a connection of its own, and the reply's
/// result is left in ResultValue for the caller's delegate.
/// </summary>
public partial class NetworkCS : MonoBehaviour
{
    private static NetworkCS s_Instance;

    public static NetworkCS instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(NetworkCS)) as NetworkCS;
            }

            if (s_Instance == null)
            {
                GameObject obj = new GameObject("NetworkCS");
                s_Instance = obj.AddComponent(typeof(NetworkCS)) as NetworkCS;
                DontDestroyOnLoad(obj);
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Game (or login) server of Connect; Title sets them from the server list and the login reply.
    /// </summary>
    public string serverip = string.Empty;
    public int severport;
    public string serverCDNip = string.Empty;

    /// <summary>
    /// Shown while a request is on its way (SetReconnectState). Without one set in the scene, a
    /// blank child object stands for it.
    /// </summary>
    public GameObject LoadProgress;

    private void Awake()
    {
        if (LoadProgress == null)
        {
            LoadProgress = new GameObject("LoadProgress");
            LoadProgress.transform.parent = transform;
            LoadProgress.SetActive(false);
        }
    }

    public static class UserAccount
    {
        public static string ctoken = string.Empty;
        public static long pid;
    }

    /// <summary>
    /// Result of the last reply (0 is success).
    /// </summary>
    public static int ResultValue;

    /// <summary>
    /// Builds the request bodies and handles the replies (NetworkConnection calls it).
    /// </summary>
    public static NetworkReceive receiver = new NetworkReceive();

    // The last request that was not a heartbeat (NetworkConnection fills them).
    public static PacketType RecentType;
    public static List<object> Recentparam;
    public static delegateReceiveMessage RecentdelegateProc;
    public static bool bHeartBeatProtocol;

    public static bool bActiveProgress;
    private static ReconnectState reconnectState = ReconnectState.HIDE_PROGRESS;
    public static ReconnectState getReconnectState { get { return reconnectState; } }

    // Make a guest id unique: when this run started and a random number.
    public static long ActiveTime = DateTime.Now.Ticks;
    public static int TempUid = new System.Random().Next();

    private static Cryption globalCryption;

    /// <summary>
    /// Wraps the key and IV of every request and reply. Read from the environment variables
    /// GAME_GLOBAL_KEY and GAME_GLOBAL_IV (Base64), else from the two lines of the file named by
    /// GAME_GLOBAL_KEY_FILE or of GlobalPrivateKey.txt in persistentDataPath, else from
    /// ServerCommon.GlobalPrivateKey once its placeholders are replaced.
    /// </summary>
    public static Cryption GlobalCryption
    {
        get
        {
            if (globalCryption == null)
            {
                globalCryption = LoadGlobalCryption();
            }
            return globalCryption;
        }
    }

    private static Cryption LoadGlobalCryption()
    {
        string key = Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY");
        string iv = Environment.GetEnvironmentVariable("GAME_GLOBAL_IV");
        string source = "GAME_GLOBAL_KEY/GAME_GLOBAL_IV";
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(iv))
        {
            string path = Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY_FILE");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Application.persistentDataPath, "GlobalPrivateKey.txt");
            }
            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path);
                key = lines.Length > 0 ? lines[0].Trim() : string.Empty;
                iv = lines.Length > 1 ? lines[1].Trim() : string.Empty;
                source = path;
            }
            else
            {
                key = GlobalPrivateKey.key;
                iv = GlobalPrivateKey.iv;
                source = "ServerCommon.GlobalPrivateKey";
            }
        }

        try
        {
            return new Cryption(key, iv);
        }
        catch (FormatException)
        {
            throw new InvalidOperationException("No global key and IV (Base64) in " + source + ": set GAME_GLOBAL_KEY and GAME_GLOBAL_IV");
        }
    }

    /// <summary>
    /// Queues the request on the game server's connection; _del gets the reply body and
    /// ResultValue its result. With bUseStorage the stored reply of the same type is replayed instead.
    /// </summary>
    public void Connect(PacketType _type, List<object> _param = null, delegateReceiveMessage _del = null, bool bUseStorage = false)
    {
        NetworkConnection.instance.NetCommand(_type, _param, _del, bUseStorage);
    }

    /// <summary>
    /// One request to serverip:severport over a connection of its own (the login server before the
    /// game server is known).
    /// </summary>
    public void Connect2(PacketType _type, List<object> _param, delegateReceiveMessage _del, bool bUseStorage)
    {
        if (bUseStorage && NetworkStorageCS.IsContainsKey(_type))
        {
            NetworkConnection.instance.NetCommand(_type, _param, _del, true);
            return;
        }
        Connect2(_type, _param, _del, serverip, severport);
    }

    /// <summary>
    /// One request to _ip:_port over a connection of its own, closed when the reply has been
    /// handled or the wait (ManagerCS.NetworkConnectWaitTime) runs out.
    /// </summary>
    public void Connect2(PacketType _type, List<object> _param, delegateReceiveMessage _del, string _ip, int _port)
    {
        // The main connection is made first, so that NetworkConnection.instance never finds the
        // one-request connection below.
        NetworkConnection main = NetworkConnection.instance;

        GameObject obj = new GameObject("NetworkConnection2");
        DontDestroyOnLoad(obj);
        OneRequestConnection connection = obj.AddComponent(typeof(OneRequestConnection)) as OneRequestConnection;
        StartCoroutine(connection.Send(_type, _param, _del, _ip, _port));
    }

    /// <summary>
    /// ACTIVE_PROGRESS: a request is on its way (LoadProgress is shown unless bHideProgress).
    /// HIDE_PROGRESS: its reply came (or it failed). RECONNECT: while set, NetworkConnection leaves
    /// the Recent request fields as they are.
    /// </summary>
    public static void SetReconnectState(ReconnectState _state, bool bHideProgress = false)
    {
        reconnectState = _state;
        switch (_state)
        {
            case ReconnectState.ACTIVE_PROGRESS:
                bActiveProgress = true;
                if (bHideProgress == false)
                {
                    ShowProgress(true);
                }
                break;
            case ReconnectState.HIDE_PROGRESS:
                bActiveProgress = false;
                ShowProgress(false);
                break;
        }
    }

    private static void ShowProgress(bool _active)
    {
        if (s_Instance != null && s_Instance.LoadProgress != null)
        {
            s_Instance.LoadProgress.SetActive(_active);
        }
    }

    public static ReconnectErrorState ReconnectError = ReconnectErrorState.NONE;

    /// <summary>
    /// A request failed on the way (not connected, send failed, unmatched reply, socket lost): the
    /// progress is hidden and the error kept in ReconnectError.
    /// </summary>
    public static void SetReconnectErrorState(ReconnectErrorState _error)
    {
        ReconnectError = _error;
        Debug.LogWarning("[NetworkCS] network error : " + _error);
        SetReconnectState(ReconnectState.HIDE_PROGRESS);
    }

    /// <summary>
    /// A NetworkConnection of its own for one request: connects to the given address, sends, and
    /// goes when the reply has been handled.
    /// </summary>
    private class OneRequestConnection : NetworkConnection
    {
        public IEnumerator Send(PacketType _type, List<object> _param, delegateReceiveMessage _del, string _ip, int _port)
        {
            bool bReplied = false;
            delegateReceiveMessage onReply = delegate (ref string obj)
            {
                bReplied = true;
                if (_del != null)
                {
                    _del(ref obj);
                }
            };

            serverIP = _ip;
            serverPort = _port;
            netServer = new ASIOManager(this, "NetworkConnection2");
            CurrentState = NetState.WaitConnect;
            if (netServer.connectSocket(cntReqID, Loader.GetLLCPrototype().Clone(), serverIP, serverPort) != 0)
            {
                CurrentState = NetState.Disconnected;
            }

            float time = 0;
            while (state == NetState.WaitConnect && time < ManagerCS.NetworkConnectWaitTime)
            {
                yield return null;
                time += Time.deltaTime;
            }

            if (state == NetState.Connected)
            {
                NetCommand(_type, _param, onReply);
                time = 0;
                while (bReplied == false && state == NetState.Connected && time < ManagerCS.NetworkConnectWaitTime)
                {
                    yield return null;
                    time += Time.deltaTime;
                }
                if (bReplied == false)
                {
                    DeleteSendPacket(_type);
                    SetReconnectErrorState(ReconnectErrorState.TIMEOUT);
                }
            }
            else
            {
                SetReconnectErrorState(ReconnectErrorState.CONNECTING_FAIL);
            }

            Close();
            Destroy(gameObject);
        }
    }
}
