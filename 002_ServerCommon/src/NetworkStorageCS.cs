using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;

/// <summary>
/// Last reply of each request type (NetworkConnection.NetworkReciveCalc stores every one, and
/// NetCommand replays it when asked to use storage), the parsed replies that several screens share
/// and preloaded resources (the lobby model objects are in NetworkStorageCS.HeroModel.cs).
/// </summary>
public static partial class NetworkStorageCS
{
    public class PacketInfo
    {
        public string _data;
        public int result;
    }

    private static Dictionary<PacketType, PacketInfo> packetStorage = new Dictionary<PacketType, PacketInfo>();
    private static Dictionary<string, UnityEngine.Object> preLoadStorage = new Dictionary<string, UnityEngine.Object>();

    private static EnterAdventureModeResultParameter EnterAdventureModeResult;
    private static GetHeroCollectionsResultParameter GetHeroCollectionsResult;
    private static GetHelperListResultParameter GetHelperListResult;
    // useCoolTime of every helper counts down from this moment.
    private static DateTime HelperListTimer = DateTime.Now;

    public static void AddStorage(PacketType _type, string _data, int _result)
    {
        PacketInfo _info = new PacketInfo();
        _info._data = _data;
        _info.result = _result;
        packetStorage[_type] = _info;
    }

    public static bool IsContainsKey(PacketType _type)
    {
        return packetStorage.ContainsKey(_type);
    }

    public static PacketInfo GetPacket(PacketType _type)
    {
        PacketInfo _info = null;
        packetStorage.TryGetValue(_type, out _info);
        return _info;
    }

    /// <summary>
    /// Drops the stored reply and the parsed result kept for the same request, so the next reply
    /// replaces them.
    /// </summary>
    public static void RemoveStorage(PacketType _type)
    {
        packetStorage.Remove(_type);
        switch (_type)
        {
            case PacketType.EnterAdventureModeRequestParameter:
                EnterAdventureModeResult = null;
                break;
            case PacketType.GetHeroCollectionsRequestParameter:
                GetHeroCollectionsResult = null;
                break;
            case PacketType.GetHelperListRequestParameter:
                GetHelperListResult = null;
                break;
        }
    }

    public static bool IsContainsResKey(string _path)
    {
        return preLoadStorage.ContainsKey(_path);
    }

    public static UnityEngine.Object LoadRes(string _path)
    {
        UnityEngine.Object _obj = null;
        preLoadStorage.TryGetValue(_path, out _obj);
        return _obj;
    }

    /// <summary>
    /// Forgets the preloaded resources, the stored replies and the parsed results (server reselect).
    /// </summary>
    public static void RemoveAllPreLoad()
    {
        preLoadStorage.Clear();
        packetStorage.Clear();
        EnterAdventureModeResult = null;
        GetHeroCollectionsResult = null;
        GetHelperListResult = null;
    }

    public static void SetEnterAdventrueMode(EnterAdventureModeResultParameter _result)
    {
        EnterAdventureModeResult = _result;
    }

    public static EnterAdventureModeResultParameter GetEnterAdventureModeResult()
    {
        return EnterAdventureModeResult;
    }

    public static void SetGetHeroCollections(GetHeroCollectionsResultParameter _result)
    {
        GetHeroCollectionsResult = _result;
    }

    public static GetHeroCollectionsResultParameter GetGetHeroCollections()
    {
        return GetHeroCollectionsResult;
    }

    public static void SetGetHelperList(GetHelperListResultParameter _result)
    {
        GetHelperListResult = _result;
        HelperListTimer = DateTime.Now;
    }

    public static GetHelperListResultParameter GetGetHelperList()
    {
        return GetHelperListResult;
    }

    /// <summary>
    /// Seconds left of the cool time of helper _index, counted from when the list arrived (or from
    /// the last ResetCurrentFriendTimer); 0 when it is over.
    /// </summary>
    public static int GetGetHelperListInGameHelperListCoolTime(int _index)
    {
        int _passed = (int)(DateTime.Now - HelperListTimer).TotalSeconds;
        int _left = GetHelperListResult.gamehelperlist[_index].useCoolTime - _passed;
        return _left > 0 ? _left : 0;
    }

    /// <summary>
    /// Restarts the count from now: every helper's useCoolTime becomes what is left of it, so the
    /// caller can then give the helper just used a full cool time.
    /// </summary>
    public static void ResetCurrentFriendTimer()
    {
        if (GetHelperListResult != null && GetHelperListResult.gamehelperlist != null)
        {
            for (int i = 0; i < GetHelperListResult.gamehelperlist.Count; i++)
            {
                GetHelperListResult.gamehelperlist[i].useCoolTime = GetGetHelperListInGameHelperListCoolTime(i);
            }
        }
        HelperListTimer = DateTime.Now;
    }
}
