/*
 * Drains the network layer's in-game notification buffer on each call and turns every boss-raid
 * packet into changes on this BattleManager. These cover player connection and party state, unit
 * movement and skills, boss phases, shield and object units, hit effects and item slots. Each
 * packet is rebuilt from its raw bytes, and its unit is looked up in MoSaveDataList by combat-unit
 * id. The call then goes, by unit category, to the LeaderAction, SupporterAction or MonsterAction
 * component on that unit's scene object. bShieldOn and the leader, pet and save-data lists are
 * shared between cases, so one packet can change how later ones are handled.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon.RoomContents.BossRaid;
using System;
using System.Net.Sockets;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.RoomContents.BossRaid.DataClass;
using ServerCommon.Enums;

public partial class BattleManager : MonoBehaviour 
{
    /// <summary>
    /// Handles pending notifications one after another until the buffer reports none. A return
    /// inside any case leaves the whole method, not just that case, so notifications still waiting
    /// stay in the buffer until the next call. Cases that complete normally end with break, which
    /// moves on to the next buffer. The braces around each case body keep locals such as data, res
    /// and _Temp separate from other cases, which lets every case reuse the same short names.
    /// </summary>
    private void UpdateReceivePacket()
    {
        // The count is read again before each packet, so the loop keeps going as long as the
        // network layer reports any pending notification, including ones handed over while earlier
        // packets were processed in this call.
        while (NetworkCS.MOServer.GetNotificationBufCount() != 0)
        {
            MOProtocolData buffer = NetworkCS.MOServer.GetUseInGameNotificationBuf();
            // A null buffer ends the drain even if the count was nonzero. This keeps the loop from
            // asking again for a buffer it cannot get; the remaining count is retried on the next
            // call.
            if (buffer == null) break;

            // buffer.type selects the packet class. Every case builds a fresh instance and fills
            // it from the whole payload, offset 0 for GetLength bytes, before reading any field.
            // Packet types with no case here match nothing in the switch and have no effect.
            switch (buffer.type)
            {
                case ServerCommon.RoomContents.RCPacketType.SuccessfulEntryPlayer:
                    {
                        var data = new ServerCommon.RoomContents.BossRaid.SuccessfulEntryPlayer();
                        // The same deserialize step opens every case, so a packet class whose byte
                        // layout changes affects only the case that names it.
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Marks the entering account as connected; accidx is the only field of the
                        // packet used.
                        SetPlayerConnectState(data.accidx, MoPlayerConnectState.CONNECT);
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ProgressCombatNotification:
                    {
                        var data = new ServerCommon.RoomContents.BossRaid.ProgressCombatNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // The packet is deserialized, but only the flag is acted on; no field of
                        // it is read here.
                        bProgressCombatNotification = true;
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.StartInGameCombatNotification:
                    {
                        ServerCommon.RoomContents.BossRaid.StartInGameCombatNotification data = new ServerCommon.RoomContents.BossRaid.StartInGameCombatNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // MOEndTime is an absolute local clock time, while MORemainTime keeps the
                        // raw count of seconds. For remainTimeSecs 300, the end time is now plus
                        // 300 seconds and MORemainTime is 300. Both are written before
                        // bStartInGameCombatNotification is raised.
                        MOEndTime = System.DateTime.Now.AddSeconds(data.remainTimeSecs);
                        MORemainTime = data.remainTimeSecs;
                        bStartInGameCombatNotification = true;

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.EndCombatNotification:
                    {
                        var data = new ServerCommon.RoomContents.BossRaid.Flow.EndCombatNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // The packet is kept in shared storage first. Its gameDatasJSON text is
                        // then parsed from that stored copy into EndCombatNotificationData with
                        // Newtonsoft.Json. The parsed object, not the packet, is what EndMoDungeon
                        // receives, so the result screen depends on that JSON text matching the
                        // EndCombatNotificationData shape.
                        NetworkCS.MOStorage.Values.EndCombatNotification = data;
                        var JsonData = JsonConvert.DeserializeObject<EndCombatNotificationData>(NetworkCS.MOStorage.Values.EndCombatNotification.gameDatasJSON);

                        EndMoDungeon(JsonData);

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.PlayerLeaveNotification:
                    {
                        ServerCommon.RoomContents.BossRaid.PlayerLeaveRoomNotification data = new ServerCommon.RoomContents.BossRaid.PlayerLeaveRoomNotification();
                        Debug.LogWarning("PlayerLeaveNotification 1");
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Collects every unit that belongs to the leaving account: its PC_Leader
                        // unit, matched by accidx, plus each PC_Support unit whose LeaderAccidx
                        // names that account. Pets and enemy categories never enter this list, so
                        // they are not destroyed by the teardown below.
                        List<MoSaveData> _TempList = MoSaveDataList.FindAll(unit => ((unit.unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader && unit.accidx == data.leave_accidx)
                                                                                    || (unit.unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support && unit.LeaderAccidx == data.leave_accidx)));
                        if (_TempList == null)
                        {
                            Debug.LogError("PlayerLeaveNotification : Leave Player accidx not found");
                            return;
                        }

                        Debug.LogWarning("PlayerLeaveNotification 2");

                        // The party panel is keyed by the leader's cu_id: the first PC_Leader in
                        // the list with a nonzero cu_id supplies it. If there is no leader, or its
                        // cu_id is 0, the key stays 0. The key then only matches a panel if
                        // RaidUserInfoIdx itself holds 0.
                        int roomslot = 0;
                        for (int i = 0; i < _TempList.Count; ++i)
                        {
                            if (_TempList[i].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader)
                            {
                                if (_TempList[i].cu_id != 0)
                                {
                                    roomslot = _TempList[i].cu_id;
                                    break;
                                }
                            }
                        }

                        // Turns the cu_id key into an index into RaidUserInfo, using its position
                        // in RaidUserInfoIdx. Example: a leader cu_id of 7 with RaidUserInfoIdx
                        // holding 3, 7, 9 gives roomslot2 = 1, so RaidUserInfo[1] is the panel
                        // that changes. A key not in the list leaves roomslot2 at -1.
                        int roomslot2 = -1;
                        for (int i = 0; i < RaidUserInfoIdx.Count; ++i)
                        {
                            if (RaidUserInfoIdx[i] == roomslot)
                            {
                                roomslot2 = i;
                                break;
                            }
                        }

                        // With no matching panel, the method returns here, before any unit is
                        // destroyed or removed. The units stay on the field, and the rest of the
                        // buffer waits for the next call.
                        if (roomslot2 == -1)
                        {
                            return;
                        }

                        // Shows the "wifi" child on the leaving player's panel. Across this file,
                        // that child is switched on for players who leave and off for players the
                        // server confirms in the party.
                        RaidUserInfo[roomslot2].transform.FindChild("wifi").gameObject.SetActive(true);

                        // Destroys each unit's scene object and drops the entry from both
                        // MoLeaderDataList and MoSaveDataList. _TempList is a separate list built
                        // by FindAll, so removing entries from MoSaveDataList does not shift this
                        // loop's indexes. Depending on Mostate, the account is then taken off the
                        // result screen or out of the raid user data.
                        for (int i = _TempList.Count - 1; i >= 0; --i)
                        {
                            Destroy(_TempList[i].MoPlayObject);
                            MoLeaderDataList.Remove(_TempList[i]);
                            MoSaveDataList.Remove(_TempList[i]);
                        }

                        // 결과창에 있는 캐릭터 삭제
                        if(Mostate == MO_STATE.WIN_STATE || Mostate == MO_STATE.LOSE_STATE)
                            MOResultObject.RemovePlayerLeave(data.leave_accidx);
                        // 유닛 리스트 삭제
                        else
                            ManagerCS.instance.RemoveBossRaidUserData(data.leave_accidx);

                        // Started only after the departed units are gone from both lists, so the
                        // coroutine works from the trimmed state.
                        StartCoroutine(MakeSendRefreshInGame());

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.PlayerEntranceNotification:
                    {
                        PlayerEntranceNotification data = new PlayerEntranceNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // An entrance either creates a BossRaidUser or refreshes an existing one,
                        // keyed by the account id in who.accidx. Both branches copy the same
                        // fields from the packet's who and exinfo parts. A repeated entrance for
                        // the same account therefore updates the record instead of adding a second
                        // one.
                        BossRaidUser user = ManagerCS.instance.GetBossRaidUserData(data.who.accidx);

                        if (user == null)
                        {
                            // The record is filled completely before AddBossRaidUserData, so it is
                            // registered with every field already set. statecode and roleType
                            // arrive as raw numbers and are cast to the PlayerState and
                            // BossRaidRoleType enums. memberNo becomes the roomslot, and
                            // leaderhidx becomes heroIdx.
                            user = new BossRaidUser();

                            user.playerState = (ServerCommon.Enums.PlayerState)data.exinfo.statecode;
                            user.accidx = data.who.accidx;
                            user.roomslot = data.exinfo.memberNo;
                            user.bMaster = data.exinfo.bMaster;
                            user.bReady = data.exinfo.bReady;
                            user.nickname = data.who.nickname;
                            user.level = data.exinfo.userlv;
                            user.roleType = (ServerCommon.Enums.BossRaidRoleType)data.exinfo.roleType;
                            user.roleLevel = data.exinfo.rolelv;
                            user.roleExp = data.exinfo.roleExp;
                            user.heroIdx = data.exinfo.leaderhidx;
                            user.costidx = data.exinfo.costidx;
                            user.atkPW = data.exinfo.atkPW;
                            user.defPW = data.exinfo.defPW;
                            user.maxHP = data.exinfo.maxHP;

                            ManagerCS.instance.AddBossRaidUserData(user);
                        }
                        else
                        {
                            // An existing record is updated in place, so anything else holding a
                            // reference to it sees the new values. The account id is written again
                            // with the same value it was found by.
                            user.playerState = (ServerCommon.Enums.PlayerState)data.exinfo.statecode;
                            user.accidx = data.who.accidx;
                            user.roomslot = data.exinfo.memberNo;
                            user.bMaster = data.exinfo.bMaster;
                            user.bReady = data.exinfo.bReady;
                            user.nickname = data.who.nickname;
                            user.level = data.exinfo.userlv;
                            user.roleType = (ServerCommon.Enums.BossRaidRoleType)data.exinfo.roleType;
                            user.roleLevel = data.exinfo.rolelv;
                            user.roleExp = data.exinfo.roleExp;
                            user.heroIdx = data.exinfo.leaderhidx;
                            user.costidx = data.exinfo.costidx;
                            user.atkPW = data.exinfo.atkPW;
                            user.defPW = data.exinfo.defPW;
                            user.maxHP = data.exinfo.maxHP;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.MissionCompleteNotification:
                    {
                        ServerCommon.RoomContents.BossRaid.MissionCompleteNotification data = new ServerCommon.RoomContents.BossRaid.MissionCompleteNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Passes the list of completed mission ids straight to MOConnection;
                        // BattleManager keeps no copy of them.
                        MOConnection.instance.SetReceiveMissionDataToUI(data.missionIDList);
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.RefreshPartyStateNotification:
                    {
                        ServerCommon.RoomContents.BossRaid.RefreshPartyStateNotification res = new ServerCommon.RoomContents.BossRaid.RefreshPartyStateNotification();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Starts with the accidx of every PC_Leader currently on the field. Each
                        // account that the server list confirms is removed below, and whatever
                        // remains is treated as having left. Example: leaders 11, 12 and 13 with a
                        // server list of 11 and 13 leave only 12 for the removal pass.
                        List<long> curUserList = new List<long>();

                        for (int i = 0; i < MoSaveDataList.Count; ++i)
                        {
                            if (MoSaveDataList[i].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader)
                                curUserList.Add(MoSaveDataList[i].accidx);
                        }

                        for (int i = 0; i < res.playerlist.Count; ++i)
                        {
                            // Unlike the leave filter, the second clause here accepts a unit of
                            // any type whose LeaderAccidx matches, not only PC_Support. A server
                            // entry with no units on this client is skipped. Such an account was
                            // never in curUserList either, so nothing else happens to it.
                            List<MoSaveData> _TempList = MoSaveDataList.FindAll(unit => ((unit.unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader && unit.accidx == res.playerlist[i].accidx)
                                                                                         || unit.LeaderAccidx == res.playerlist[i].accidx));

                            // An account with no units is skipped, and the scan moves on to the
                            // next entry.
                            if (_TempList.Count <= 0)
                                continue;

                            if (_TempList == null)
                            {
                                continue;
                            }

                            // Same panel lookup as the leave case: the first leader with a nonzero
                            // cu_id gives the key, or 0 if there is none, and its position in
                            // RaidUserInfoIdx gives the panel index.
                            int roomslot = 0;
                            for (int t = 0; t < _TempList.Count; ++t)
                            {
                                if (_TempList[t].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader)
                                {
                                    if (_TempList[t].cu_id != 0)
                                    {
                                        roomslot = _TempList[t].cu_id;
                                        break;
                                    }
                                }
                            }

                            int roomslot2 = -1;
                            for (int t = 0; t < RaidUserInfoIdx.Count; ++t)
                            {
                                if (RaidUserInfoIdx[t] == roomslot)
                                {
                                    roomslot2 = t;
                                    break;
                                }
                            }

                            // An account without a panel keeps its entry in curUserList and so
                            // reaches the removal pass. There the same lookup fails again, and the
                            // account is skipped without its units being removed.
                            if (roomslot2 == -1)
                                continue;

                            // A confirmed player has both the "wifi" and "connect" children hidden
                            // on its panel, so any earlier leave mark on that panel is cleared.
                            RaidUserInfo[roomslot2].transform.FindChild("wifi").gameObject.SetActive(false);
                            RaidUserInfo[roomslot2].transform.FindChild("connect").gameObject.SetActive(false);

                            // List.Remove deletes only the first matching entry. curUserList holds
                            // one entry per leader unit, so an account with a single leader is
                            // fully cleared by this call.
                            curUserList.Remove(res.playerlist[i].accidx);
                        }

                        // Second pass: every leader still in curUserList was on the field but is
                        // missing from the server's list. Each one gets the same teardown as a
                        // PlayerLeaveNotification, with its accidx taken from curUserList instead
                        // of from a packet.
                        for (int i = 0; i < curUserList.Count; ++i)
                        {
                            List<MoSaveData> _TempList = MoSaveDataList.FindAll(unit => ((unit.unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader && unit.accidx == curUserList[i])
                                                                                        || (unit.unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support && unit.LeaderAccidx == curUserList[i])));
                            // An account with no matching units ends this pass with break, not
                            // continue. Any later entries of curUserList are then left on the
                            // field for this packet.
                            if (_TempList.Count <= 0)
                                break;

                            if (_TempList == null)
                            {
                                Debug.LogError("PlayerLeaveNotification : Leave Player accidx not found");
                                continue;
                            }

                            if (_TempList.Count <= 0) continue;

                            int roomslot = 0;
                            for (int t = 0; t < _TempList.Count; ++t)
                            {
                                if (_TempList[t].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader)
                                {
                                    if (_TempList[t].cu_id != 0)
                                    {
                                        roomslot = _TempList[t].cu_id;
                                        break;
                                    }
                                }
                            }

                            int roomslot2 = -1;
                            for (int t = 0; t < RaidUserInfoIdx.Count; ++t)
                            {
                                if (RaidUserInfoIdx[t] == roomslot)
                                {
                                    roomslot2 = t;
                                    break;
                                }
                            }

                            if (roomslot2 == -1)
                                continue;

                            // Shows "wifi" on the departed player's panel before its units are
                            // destroyed, the same mark the leave case sets.
                            RaidUserInfo[roomslot2].transform.FindChild("wifi").gameObject.SetActive(true);

                            // Same teardown as the leave case: each scene object is destroyed,
                            // then the entry is dropped from both unit lists. After that, the
                            // account is removed from the result screen or from the raid user data
                            // according to Mostate.
                            for (int j = _TempList.Count - 1; j >= 0; --j)
                            {
                                Destroy(_TempList[j].MoPlayObject);
                                MoLeaderDataList.Remove(_TempList[j]);
                                MoSaveDataList.Remove(_TempList[j]);
                            }

                            // 결과창에 있는 캐릭터 삭제
                            if(Mostate == MO_STATE.WIN_STATE || Mostate == MO_STATE.LOSE_STATE)
                                MOResultObject.RemovePlayerLeave(curUserList[i]);
                            // 유닛 리스트 삭제
                            else
                                ManagerCS.instance.RemoveBossRaidUserData(curUserList[i]);
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.SetWaitForTryAgainNotification:
                    {
                        var data = new ServerCommon.RoomContents.BossRaid.Flow.SetWaitForTryAgainNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

						// MOResultObject goes through Unity's object test first, so this
						// notification has no effect while no result object exists. memberNo is
						// passed on as a party slot number, not an account id.
						if (MOResultObject) MOResultObject.SetResultConnectUser(data.memberNo);
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.PossibleTryAgainPlayNotification:
                    {
                        var data = new ServerCommon.RoomContents.BossRaid.Flow.PossibleTryAgainPlayNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Reacts only to the packet's arrival; none of its fields are read.
                        CheckBossRaidRestartForGoToParty();
                        Debug.LogError("InGame PossibleTryAgainPlayNotification");
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ChangePlayerStateNotification:
                    {
                        var data = new ServerCommon.RoomContents.BossRaid.ChangePlayerStateNotification();
                        data.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // An account unknown to ManagerCS is ignored without a log. Otherwise only
                        // playerState changes, cast from the raw statecode.
                        BossRaidUser _temp = ManagerCS.instance.GetBossRaidUserData(data.accidx);
                        if (_temp != null)
                        {
                            _temp.playerState = (ServerCommon.Enums.PlayerState)data.statecode;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.MoveForward:
                    {
                        ServerCommon.RoomContents.BossRaid.MoveForward mov = new ServerCommon.RoomContents.BossRaid.MoveForward();
                        mov.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Movement packets name a combat unit by cu_id. Find returns the first
                        // entry with that id, or null. The packet's position vectors are copied
                        // field by field into Unity Vector3 values before the unit is checked.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == mov.cu_id);
                        Vector3 targetCurrentPos = new Vector3(mov.curPos.x, mov.curPos.y, mov.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(mov.destPos.x, mov.destPos.y, mov.destPos.z);
                        // movestyle arrives as a raw number and is cast to BossMoveStyle. Only the
                        // enemy branch below passes it on.
                        var MoveStyle = (ServerCommon.Enums.BossMoveStyle)mov.movestyle;

                        // An unknown cu_id, or a unit with no scene object, logs an error that
                        // includes the list size and then ends the whole method, not just this
                        // case.
                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.MoveForward 에러:" + mov.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Routing by category: leaders use LeaderAction, pets use SupporterAction,
                        // and all three enemy ranks share MonsterAction. PC_Support units take no
                        // move command. Categories without a case, such as Enemy_Object, fall out
                        // of the switch without any effect.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
									_Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoMove(targetCurrentPos, targetDestinationPos, mov.speedScalar);
									break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                {
                                    // Nothing
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                {
                                    _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoMove(targetCurrentPos, targetDestinationPos, mov.speedScalar);
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Enemies get the move style as an extra argument that the
                                    // player components do not take.
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveMoveBossRaid(targetCurrentPos, targetDestinationPos, mov.speedScalar, MoveStyle);
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.MoveStop:
                    {
                        ServerCommon.RoomContents.BossRaid.MoveStop res = new ServerCommon.RoomContents.BossRaid.MoveStop();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Stop packets carry a facing direction instead of a destination, so
                        // dirPos becomes the second vector passed on.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);
                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 teargetDir = new Vector3(res.dirPos.x, res.dirPos.y, res.dirPos.z);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.MoveStop 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }
                        // Same routing as MoveForward, except that no category receives a speed
                        // and the enemy call takes no move style.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
									_Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoStop(targetCurrentPos, teargetDir);
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                {
                                    // Nothing
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                {
                                    _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoStop(targetCurrentPos, teargetDir);
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveStopBossRaid(targetCurrentPos, teargetDir);
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.UpdatePosition:
                    {
                        ServerCommon.RoomContents.BossRaid.UpdatePosition pos = new ServerCommon.RoomContents.BossRaid.UpdatePosition();
                        pos.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Position corrections carry a current position, a destination and a speed
                        // scale for the unit named by cu_id.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == pos.cu_id);
                        Vector3 targetCurrentPos = new Vector3(pos.curPos.x, pos.curPos.y, pos.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(pos.destPos.x, pos.destPos.y, pos.destPos.z);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.UpdatePosition 에러:" + pos.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Here PC_Support units do react, through SupporterAction just like pets,
                        // while the enemy ranks take no correction.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
									_Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoUpdatePosition(targetCurrentPos, targetDestinationPos, pos.speedScalar);
									break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                {
                                    _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoUpdatePosition(targetCurrentPos, targetDestinationPos, pos.speedScalar);
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                {
                                    _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoUpdatePosition(targetCurrentPos, targetDestinationPos, pos.speedScalar);
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.UsingSkill:
                    {
                        ServerCommon.RoomContents.BossRaid.UsingSkill res = new ServerCommon.RoomContents.BossRaid.UsingSkill();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(res.dirPos.x, res.dirPos.y, res.dirPos.z);

                        // The unit is looked up after the vectors are built. dirPos becomes the
                        // second vector, named targetDestinationPos, for every action type below.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.UsingSkill 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // actType selects the kind of action. 0 is a basic attack, 1 and 5 are the
                        // two active skill slots, passed on as ActType.ActiveSkill and
                        // ActType.ActiveSkill2, and 2 is a raid skill. Any other value matches no
                        // branch, so the packet has no effect.
                        if (res.actType == 0)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
										// For a basic attack, only leaders and pets act, each
										// through its own component with the skill number and both
										// vectors. Supports and enemies are left alone.
										_Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoAttack(res.skillNo, targetCurrentPos, targetDestinationPos);
                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoAttack(res.skillNo, targetCurrentPos, targetDestinationPos);
                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                        else if (res.actType == 1)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
										// Leaders get the skill number, both vectors, their own
										// cu_id and the skill slot as ActType.ActiveSkill.
										_Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoSkill(res.skillNo, targetCurrentPos, targetDestinationPos, res.cu_id, ServerCommon.RoomContents.ActType.ActiveSkill);

                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // A PC_Support unit answers an active skill with a summon
                                        // call flagged false and a warning log. UsingSkillAck
                                        // makes the same summon call flagged true.
                                        _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoSummon(false, ServerCommon.RoomContents.ActType.ActiveSkill); Debug.LogWarning("----------- 여기 들어오면 안됨 ----------------");
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                        else if (res.actType == 5)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
                                        // Same as slot 1, but tagged ActType.ActiveSkill2, so one
                                        // leader method serves both skill slots.
                                        _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoSkill(res.skillNo, targetCurrentPos, targetDestinationPos, res.cu_id, ServerCommon.RoomContents.ActType.ActiveSkill2);

                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // The support branch for slot 5 repeats slot 1's summon
                                        // call with false, tagged ActiveSkill2, along with the
                                        // same warning.
                                        _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoSummon(false, ServerCommon.RoomContents.ActType.ActiveSkill2); Debug.LogWarning("----------- 여기 들어오면 안됨 ----------------");
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                        else if (res.actType == 2)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
                                        // intList and target_cuid are passed by ref, so
                                        // ActiveMoRaidSkill can replace those fields on the packet
                                        // object itself. Only leaders handle raid skills.
                                        _Temp.MoPlayObject.GetComponent<LeaderAction>().ActiveMoRaidSkill(res.skillNo, res.cu_id, ref res.intList, ref res.target_cuid); 
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.UsingSkillAck:
                    {
                        ServerCommon.RoomContents.BossRaid.UsingSkillAck res = new ServerCommon.RoomContents.BossRaid.UsingSkillAck();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // The acknowledgement resolves its unit by cu_id just as UsingSkill does,
                        // and it logs under UsingSkill's name.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.UsingSkill 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Acknowledgements with actType 0 or 2 make no call for any category; only
                        // slots 1 and 5 act on an acknowledgement.
                        if (res.actType == 0)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                        else if (res.actType == 1)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
                                        // An acknowledgement carries no positions, so Vector3.zero
                                        // is passed for both vectors. Otherwise the call matches
                                        // UsingSkill for the same slot.
                                        _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoSkill(res.skillNo, Vector3.zero, Vector3.zero, res.cu_id, ServerCommon.RoomContents.ActType.ActiveSkill);
                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // Support summons start here with the flag true, while the
                                        // UsingSkill path passes false. Unlike that path, no
                                        // warning is logged.
                                        _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoSummon(true, ServerCommon.RoomContents.ActType.ActiveSkill);
                                        }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }

                        }
                        else if (res.actType == 5)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
                                        // Slot 5 acknowledgement for leaders: zero vectors, tagged
                                        // ActiveSkill2.
                                        _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoSkill(res.skillNo, Vector3.zero, Vector3.zero, res.cu_id, ServerCommon.RoomContents.ActType.ActiveSkill2);
                                        break;
                                    }
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // Slot 5 summon for supports, flagged true like slot 1.
                                        _Temp.MoPlayObject.GetComponent<SupporterAction>().ReceiveMoSummon(true, ServerCommon.RoomContents.ActType.ActiveSkill2);
                                }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                        else if (res.actType == 2)
                        {
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                    {
                                        // Nothing
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.SkillActivating:
                    {
                        ServerCommon.RoomContents.BossRaid.SkillActivating res = new ServerCommon.RoomContents.BossRaid.SkillActivating();
                        // While bShieldOn is set, a boss skill activation ends the method before
                        // the packet is even read. ShieldCreation sets the flag and ShieldDeletion
                        // clears it. MovingSkillActivating and Burrow are gated by the same test.
                        if (bShieldOn) return;
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.SkillActivating 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Only the raid boss may activate skills this way. A unit of any other
                        // category logs and ends the method.
                        if (_Temp.unitType != ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss)
                        {
                            Debug.LogError("_Temp is NOT Enemy Boss!");
                            return;
                        }

                        // GetComponent gives null when the object has no MonsterAction, and that
                        // is checked before the boss call.
                        MonsterAction _RaidBoss = _Temp.MoPlayObject.GetComponent<MonsterAction>();

                        if (_RaidBoss == null)
                        {
                            Debug.LogError("_Temp RaidBoss MonsterAction is NULL");
                            return;
                        }

                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(res.dirPos.x, res.dirPos.y, res.dirPos.z);

                        _RaidBoss.ReceiveSkillActivatingBossRaid(res.skillNo, targetCurrentPos, targetDestinationPos);
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.SkillCasting:
                    {
                        ServerCommon.RoomContents.BossRaid.SkillCasting res = new ServerCommon.RoomContents.BossRaid.SkillCasting();
                        // Casting follows the same checks as SkillActivating, shares its error
                        // text, and is not gated by bShieldOn.
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.SkillActivating 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        if (_Temp.unitType != ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss)
                        {
                            Debug.LogError("_Temp is NOT Enemy Boss!");
                            return;
                        }

                        MonsterAction _RaidBoss = _Temp.MoPlayObject.GetComponent<MonsterAction>();

                        if (_RaidBoss == null)
                        {
                            Debug.LogError("_Temp RaidBoss MonsterAction is NULL");
                            return;
                        }

                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(res.dirPos.x, res.dirPos.y, res.dirPos.z);

                        // Casting also passes durationMs, unchanged from the packet, along with
                        // both vectors.
                        _RaidBoss.ReceiveSkillCastingBossRaid(res.skillNo, res.durationMs, targetCurrentPos, targetDestinationPos);
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.MovingSkillActivating:
                    {
                        // Unlike SkillActivating, the shield test here comes before the packet
                        // object is created; the outcome is the same early return.
                        if (bShieldOn) return;

                        ServerCommon.RoomContents.BossRaid.MovingSkillActivating res = new ServerCommon.RoomContents.BossRaid.MovingSkillActivating();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.SkillActivating 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        if (_Temp.unitType != ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss)
                        {
                            Debug.LogError("_Temp is NOT Enemy Boss!");
                            return;
                        }

                        MonsterAction _RaidBoss = _Temp.MoPlayObject.GetComponent<MonsterAction>();

                        if (_RaidBoss == null)
                        {
                            Debug.LogError("_Temp RaidBoss MonsterAction is NULL");
                            return;
                        }

                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(res.destPos.x, res.destPos.y, res.destPos.z);

                        // Moving skills pass the packet's destination rather than a direction,
                        // along with res.duration as it arrives.
                        _RaidBoss.ReceiveMovingSkillActivatingBossRaid(res.skillNo, res.duration, targetCurrentPos, targetDestinationPos);
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.LockOnTarget:
                    {
                        ServerCommon.RoomContents.BossRaid.LockOnTarget res = new ServerCommon.RoomContents.BossRaid.LockOnTarget();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // LockOnTarget names the marked unit, which must carry LeaderAction; its
                        // category is not checked.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.LockOnTarget 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        LeaderAction _PlayerAction = _Temp.MoPlayObject.GetComponent<LeaderAction>();

                        if (_PlayerAction == null)
                        {
                            Debug.LogError("_Temp RaidBoss LockOnTarget LeaderAction is NULL");
                            return;
                        }

                        //----------------------------------------------

                        var _EffectInfo = MoBossEffectList.Find(effect => effect.skillno == res.skillNo);
                        // Effects are looked up in MoBossEffectList by skill number, and the first
                        // entry whose skillno matches is used. A missing entry or a missing prefab
                        // logs the packet type and skill number and ends the method.
                        if (_EffectInfo == null)
                        {
                            Debug.LogError("_EffectInfo is null :: " + buffer.type.ToString() + " :: " + res.skillNo);
                            return;
                        }

                        // Lock-on uses the entry's targetEffectObj, while AOECreation and
                        // ObjectUnitDeletion use mainEffectObj.
                        GameObject _EffectObj = _EffectInfo.targetEffectObj;

                        if (_EffectObj == null)
                        {
                            Debug.LogError("_EffectObj is null :: " + buffer.type.ToString() + " :: " + res.skillNo);
                            return;
                        }

                        var _Effect = Instantiate(_EffectObj) as GameObject;

                        // The marker sits one unit above the top of the player's
                        // CharacterController. With a height of 2.0, it ends up at local y 3.0.
                        float _adjustHeight = _Temp.MoPlayObject.GetComponent<CharacterController>().height + 1.0f;

                        // Parenting to the player makes the marker follow it. Scale and position
                        // are set after parenting so they are measured relative to the player and
                        // not the world.
                        _Effect.transform.parent = _Temp.MoPlayObject.transform;
                        _Effect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        _Effect.transform.localPosition = new Vector3(0.0f, _adjustHeight, 0.0f);

                        var newRecvEffectData = new MoEffectData();
                        newRecvEffectData.cu_id = res.cu_id;
                        newRecvEffectData.startTime = 0f;
                        newRecvEffectData.effectList.Add(_Effect);

                        Debug.Log("LockOnTarget : " + res.skillNo);
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.AOECreation:
                    {
                        ServerCommon.RoomContents.BossRaid.AOECreation res = new ServerCommon.RoomContents.BossRaid.AOECreation();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // The caster is looked up by caster_cu_id and must carry MonsterAction;
                        // its category is not checked.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.caster_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.AOECreation 에러:" + res.caster_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        MonsterAction _RaidBoss = _Temp.MoPlayObject.GetComponent<MonsterAction>();
                        if (_RaidBoss == null)
                        {
                            Debug.LogError("_Temp RaidBoss LockOnTarget MonsterAction is NULL");
                            return;
                        }

                        var _EffectInfo = MoBossEffectList.Find(effect => effect.skillno == res.skillNo);
                        if (_EffectInfo == null)
                        {
                            Debug.LogError("_EffectInfo is null :: " + buffer.type.ToString() + " :: " + res.skillNo);
                            return;
                        }

                        // AOE effects use the entry's mainEffectObj, so a skill entry needs that
                        // prefab for this packet.
                        GameObject _EffectObj = _EffectInfo.mainEffectObj;

                        if (_EffectObj == null)
                        {
                            Debug.LogError("_EffectObj is null :: " + buffer.type.ToString() + " :: " + res.skillNo);
                            return;
                        }

                        var _Effect = Instantiate(_EffectObj) as GameObject;

                        //----------------------------------------------

                        var newRecvEffectData = new MoEffectData();
                        newRecvEffectData.cu_id = res.caster_cu_id;
                        newRecvEffectData.startTime = 0f;
                        // The effect is not parented to the caster; it is placed at the world
                        // position curPos from the packet and stays there if the caster moves.
                        newRecvEffectData.eff_Pos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        newRecvEffectData.effectList.Add(_Effect);

                        _Effect.transform.position = newRecvEffectData.eff_Pos;
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.MoveToSky:
                    {
                        ServerCommon.RoomContents.BossRaid.MoveToSky res = new ServerCommon.RoomContents.BossRaid.MoveToSky();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.SkillActivating 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Rising is allowed only for the raid boss; any other category logs and
                        // ends the method.
                        if (_Temp.unitType != ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss)
                        {
                            Debug.LogError("_Temp is NOT Enemy Boss!");
                            return;
                        }

                        MonsterAction _RaidBoss = _Temp.MoPlayObject.GetComponent<MonsterAction>();

                        if (_RaidBoss == null)
                        {
                            Debug.LogError("_Temp RaidBoss MonsterAction is NULL");
                            return;
                        }

                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);

                        // After the boss is told to rise, every leader controlled by AI or by the
                        // local player, and every pet, is switched to the non-target state on this
                        // client.
                        _RaidBoss.ReceiveMoveToSkyBossRaid(res.skillNo, res.duration, targetCurrentPos);

                        // 캐릭터 올라가는 거 - 를 클라 로컬에서 조작
                        for (int i = 0; i < MoLeaderDataList.Count; i++)
                        {
                            var _Leader = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();

                            if (_Leader != null)
                            {
                                // AI-controlled leaders are stopped first, with zero vectors, and
                                // then made non-targetable. The local player's leader only changes
                                // state. Leaders that are neither get no call.
                                if (_Leader.GetAIUnit())
                                {
                                    _Leader.ReceiveMoStop(Vector3.zero, Vector3.zero);
                                    _Leader.Leader_MO_DungeonBoss_NonTarget(true);
                                }
                                else if (_Leader.GetMMO_Player())
                                {
                                    _Leader.Leader_MO_DungeonBoss_NonTarget(true);
                                }
                            }
                        }

                        // 펫 도 동일
                        List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                        // Each pet found by category gets the same non-target switch through its
                        // SupporterAction.
                        for (int i = 0; i < _aList.Count; i++)
                        {
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().Pet_MO_DungeonBoss_NonTarget(true);
                        }
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.MoveToLanding:
                    {
                        ServerCommon.RoomContents.BossRaid.MoveToLanding res = new ServerCommon.RoomContents.BossRaid.MoveToLanding();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.SkillActivating 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Landing, like rising, is accepted only for the raid boss.
                        if (_Temp.unitType != ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss)
                        {
                            Debug.LogError("_Temp is NOT Enemy Boss!");
                            return;
                        }

                        MonsterAction _RaidBoss = _Temp.MoPlayObject.GetComponent<MonsterAction>();

                        if (_RaidBoss == null)
                        {
                            Debug.LogError("_Temp RaidBoss MonsterAction is NULL");
                            return;
                        }

                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(res.destPos.x, res.destPos.y, res.destPos.z);

Debug.Log("MoveToLanding : "+ targetCurrentPos + " :: " + res.skillNo);

                        // The boss is always told to land. The players' non-target state is
                        // restored only under the condition below.
                        _RaidBoss.ReceiveMoveToLandingBossRaid(res.skillNo, res.duration, targetCurrentPos, targetDestinationPos);
                        // The reset applies only to the boss index and skill number tested here.
                        // For any other boss, or for skill 6, leaders and pets stay non-targetable
                        // after this packet until another case clears that state.
                        if (_RaidBoss.GetBossIdx() == 10007 && res.skillNo != 6)
                        {
                            // 캐릭터 내려가는 거 - 를 클라 로컬에서 조작
                            for (int i = 0; i < MoLeaderDataList.Count; i++)
                            {
                                var _Leader = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();

                                if (_Leader != null)
                                {
                                    if (_Leader.GetAIUnit() || _Leader.GetMMO_Player())
                                    {
                                        // Here AI and player leaders are handled alike, with no
                                        // stop call before the state change.
                                        _Leader.Leader_MO_DungeonBoss_NonTarget(false);
                                    }
                                }
                            }

                            // 펫 도 동일
                            List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                            for (int i = 0; i < _aList.Count; i++)
                            {
                                _aList[i].MoPlayObject.GetComponent<SupporterAction>().Pet_MO_DungeonBoss_NonTarget(false);
                            }
                        }
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ObjectUnitCreation:
                    {
                        var op = new ServerCommon.RoomContents.BossRaid.ObjectUnitCreation();
                        op.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // The skill number comes from the boss's current skill on MoBossObject,
                        // not from the packet, and it selects what CreateObjectUnit builds from
                        // op.unitInfo.
                        int skillno = MoBossObject.GetComponent<MonsterAction>().GetCurrentBossSkill();
                        CreateObjectUnit(skillno, op.unitInfo);
                        Debug.Log("ObjectUnitCreation");

                        // 캐릭터 착시 효과 - 를 클라 로컬에서 조작
                        for (int i = 0; i < MoLeaderDataList.Count; i++)
                        {
                            var _Leader = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();

                            if (_Leader != null)
                            {
                                if (_Leader.GetAIUnit() || _Leader.GetMMO_Player())
                                {
                                    // Object creation clears any non-target state left by
                                    // MoveToSky or Burrow and turns on the object-creation state
                                    // for leaders controlled by AI or by the local player.
                                    _Leader.Leader_MO_DungeonBoss_NonTarget(false);
                                    _Leader.MO_DungeonBoss_ObjectCreation(true);
                                }
                            }
                        }

                        // 펫 도 동일
                        List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                        for (int i = 0; i < _aList.Count; i++)
                        {
                            // Pets get the same pair of state changes through SupporterAction.
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().MO_DungeonBoss_ObjectCreation(true);
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().Pet_MO_DungeonBoss_NonTarget(false);
                        }
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ObjectUnitDeletion:
                    {
                        var op = new ServerCommon.RoomContents.BossRaid.ObjectUnitDeletion();
                        op.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        Debug.Log("ObjectUnitDeletion :: " + op.cu_id + " " + op.explid);

                        // Deletion also uses the boss's current skill to choose the effect entry.
                        // It then spawns that entry's mainEffectObj at world (1, 1, 1) with no
                        // rotation.
                        int skillno = MoBossObject.GetComponent<MonsterAction>().GetCurrentBossSkill();
                        var _EffectInfo = MoBossEffectList.Find(effect => effect.skillno == skillno);
                        if (_EffectInfo == null)
                        {
                            Debug.LogError("_EffectInfo is null :: ObjectUnitDeletion :: " + skillno);
                            return;
                        }

                        GameObject _EffectObj = _EffectInfo.mainEffectObj;
                        if (_EffectObj == null)
                        {
                            Debug.LogError("_EffectObj is null :: ObjectUnitDeletion :: " + skillno);
                            return;
                        }

                        var _Effect = Instantiate(_EffectObj, Vector3.one, Quaternion.identity) as GameObject;

                        // 캐릭터 착시 효과 - 를 클라 로컬에서 조작
                        for (int i = 0; i < LeaderList.Count; i++)
                        {
                            // This loop walks LeaderList rather than MoLeaderDataList, and it
                            // calls every leader's component without the AI or player test used
                            // elsewhere.
                            var _LeaderAct = LeaderList[i].GetComponent<LeaderAction>();
                            _LeaderAct.MO_DungeonBoss_ObjectCreation(false);
                        }

                        // 펫 도 동일
                        List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                        for (int i = 0; i < _aList.Count; i++)
                        {
                             // Pets leave the object-creation state; their non-target state is not
                             // touched here.
                             _aList[i].MoPlayObject.GetComponent<SupporterAction>().MO_DungeonBoss_ObjectCreation(false);
                        }

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.Burrow:
                    {
                        ServerCommon.RoomContents.BossRaid.Burrow res = new ServerCommon.RoomContents.BossRaid.Burrow();
                        // Same shield gate as SkillActivating: while bShieldOn is set, burrowing
                        // is not applied and the method ends.
                        if (bShieldOn) return;
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(res.dstPos.x, res.dstPos.y, res.dstPos.z);

// The position log runs before the unit is checked, so it appears even for an unknown cu_id.
Debug.Log("Burrow : "+ targetCurrentPos + " :: " + res.skillNo);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.Burrow 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }
                        // Only the enemy categories burrow. Leaders, supports and pets take no
                        // unit call here, but they still receive the state changes that follow.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                {
                                    // Nothing
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                {
                                    // Nothing
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveBurrow(res.skillNo, res.duration, targetCurrentPos, targetDestinationPos);
                                }
                                break;
                        }

                        // In this case pets become non-targetable before the leaders do. AI
                        // leaders are stopped first, as in MoveToSky.
                        List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                        for(int i = 0; i < _aList.Count; i++)
                        {
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().Pet_MO_DungeonBoss_NonTarget(true);
                        }

                        // 캐릭터 사라지는 거 - 를 클라 로컬에서 조작
                        for (int i = 0; i < MoLeaderDataList.Count; i++)
                        {
                            var _Leader = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();

                            if (_Leader != null)
                            {
                                if (_Leader.GetAIUnit())
                                {
                                    _Leader.ReceiveMoStop(Vector3.zero, Vector3.zero);
                                    _Leader.Leader_MO_DungeonBoss_NonTarget(true);
                                }
                                else if (_Leader.GetMMO_Player())
                                {
                                    _Leader.Leader_MO_DungeonBoss_NonTarget(true);
                                }
                            }
                        }

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.UnBurrow:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.UnBurrow();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);
                        Vector3 targetCurrentPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
                        Vector3 targetDestinationPos = new Vector3(res.dstPos.x, res.dstPos.y, res.dstPos.z);

Debug.Log("UnBurrow : "+ targetCurrentPos + " :: " + res.skillNo);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.UnBurrow 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                {
                                    // Nothing
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                {
                                    // Nothing
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // UnBurrow mirrors Burrow: the enemy resurfaces, then every
                                    // pet and every AI or player leader leaves the non-target
                                    // state, with no boss or skill condition.
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveUnBurrow(res.skillNo, res.duration, targetCurrentPos, targetDestinationPos);
                                }
                                break;
                        }

                        List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                        for (int i = 0; i < _aList.Count; i++)
                        {
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().Pet_MO_DungeonBoss_NonTarget(false);
                        }

                        // 캐릭터 사라지는 거 - 를 클라 로컬에서 조작
                        for (int i = 0; i < MoLeaderDataList.Count; i++)
                        {
                            var _Leader = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();

                            if (_Leader != null)
                            {
                                if (_Leader.GetAIUnit() || _Leader.GetMMO_Player())
                                {
                                    _Leader.Leader_MO_DungeonBoss_NonTarget(false);
                                }
                            }
                        }
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ProjecTileCreation:
                    {
                        var op = new ServerCommon.RoomContents.BossRaid.ProjecTileCreation();
                        op.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Projectiles and ground units are built from the packet's own skill
                        // number and unit info, unlike object units, which take the boss's current
                        // skill.
                        CreateProjecTile(op.skillno, op.unitInfo);
                        Debug.Log("ProjecTileCreation");
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ProjecTileDeletion:
                    {
                        var op = new ServerCommon.RoomContents.BossRaid.ProjecTileDeletion();
                        op.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        Debug.Log("ProjecTileDeletion :: " + op.cu_id + " " + op.explid);

                        // Projectile and ground deletions both go through DeleteCombatUnitEffect
                        // with only the cu_id; explid is only logged.
                        DeleteCombatUnitEffect(op.cu_id);

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.GroundUnitCreation:
                    {
                        var op = new ServerCommon.RoomContents.BossRaid.GroundUnitCreation();
                        op.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        CreateGroundUnit(op.skillno, op.unitInfo);
                        Debug.Log("GroundUnitCreation");
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.GroundUnitDeletion:
                    {
                        var op = new ServerCommon.RoomContents.BossRaid.GroundUnitDeletion();
                        op.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        Debug.Log("GroundUnitDeletion :: " + op.cu_id + " " + op.explid);

                        DeleteCombatUnitEffect(op.cu_id);
                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ShieldCreation:
                    {
                        var sc = new ServerCommon.RoomContents.BossRaid.ShieldCreation();
                        sc.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());


                        // Before the shield object is built, every enemy unit with a scene object
                        // gets ShieldSahakan. Player categories are passed over.
                        if (MoSaveDataList != null)
                        {
                            for (int i = 0; i < MoSaveDataList.Count; i++)
                            {
                                switch (MoSaveDataList[i].unitType)
                                {
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                        {
                                            // Nothing
                                            break;
                                        }
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                        {
                                            // Nothing
                                        }
                                        break;
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                        {
                                            // Nothing
                                            break;
                                        }
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                        {
                                            if (MoSaveDataList[i].MoPlayObject != null)
                                                MoSaveDataList[i].MoPlayObject.GetComponent<MonsterAction>().ShieldSahakan();
                                        }
                                        break;
                                }
                            }
                        }

                        // The shield object is built from the packet's skill number and unit info.
                        CreateShieldObjectUnit(sc.skillno, sc.unitInfo);

                        Debug.Log("ShieldCreation");
                        // Raising bShieldOn here makes later SkillActivating,
                        // MovingSkillActivating and Burrow packets end the method until
                        // ShieldDeletion clears the flag.
                        bShieldOn = true;

                        // 캐릭터 착시 효과 - 를 클라 로컬에서 조작
                        for (int i = 0; i < MoLeaderDataList.Count; i++)
                        {
                            var _Leader = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();

                            if (_Leader != null)
                            {
                                if (_Leader.GetAIUnit() || _Leader.GetMMO_Player())
                                {
                                    // Leaders and pets enter the object-creation state, as with
                                    // ObjectUnitCreation, but their non-target state is left as it
                                    // was.
                                    _Leader.MO_DungeonBoss_ObjectCreation(true);
                                }
                            }
                        }

                        // 펫 도 동일
                        List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                        for (int i = 0; i < _aList.Count; i++)
                        {
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().MO_DungeonBoss_ObjectCreation(true);
                        }

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.ShieldDeletion:
                    {
                        var sd = new ServerCommon.RoomContents.BossRaid.ShieldDeletion();
                        sd.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // The shield object is removed first, using the packet's type and cu_id.
                        // Then each enemy gets InitSahakan, undoing the ShieldSahakan call from
                        // ShieldCreation.
                        DeleteShieldObjectUnit(sd.type, sd.cu_id);

                        Debug.Log("ShieldDeletion");

                        if (MoSaveDataList != null)
                        {
                            for (int i = 0; i < MoSaveDataList.Count; i++)
                            {
                                switch (MoSaveDataList[i].unitType)
                                {
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                        {
                                            // Nothing
                                            break;
                                        }
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support:
                                        {
                                            // Nothing
                                        }
                                        break;
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet:
                                        {
                                            // Nothing
                                            break;
                                        }
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                    case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                        {
                                            if (MoSaveDataList[i].MoPlayObject != null)
                                                MoSaveDataList[i].MoPlayObject.GetComponent<MonsterAction>().InitSahakan();
                                        }
                                        break;
                                }
                            }
                        }

                        // Clearing the flag lets the gated boss packets through again.
                        bShieldOn = false;

                        // 캐릭터 착시 효과 - 를 클라 로컬에서 조작
                        for (int i = 0; i < MoLeaderDataList.Count; i++)
                        {
                            var _Leader = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();

                            if (_Leader != null)
                            {
                                if (_Leader.GetAIUnit() || _Leader.GetMMO_Player())
                                {
                                    // Leaders and pets leave both the non-target and the
                                    // object-creation states. This resets everything that
                                    // MoveToSky, Burrow and the creation cases switched on.
                                    _Leader.Leader_MO_DungeonBoss_NonTarget(false);
                                    _Leader.MO_DungeonBoss_ObjectCreation(false);
                                }
                            }
                        }

                        // 펫 도 동일
                        List<MoSaveData> _aList = MoSaveDataList.FindAll(unit => unit.unitType == UnitCategory.PC_Pet);
                        for (int i = 0; i < _aList.Count; i++)
                        {
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().MO_DungeonBoss_ObjectCreation(false);
                            _aList[i].MoPlayObject.GetComponent<SupporterAction>().Pet_MO_DungeonBoss_NonTarget(false);
                        }

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_DealtDamage:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.DealtDamage();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Hit-effect packets name the affected unit by target_cu_id or cu_id and
                        // are routed by its category. Categories without a case, such as
                        // PC_Support and PC_Pet for damage, get nothing.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_DealtDamage 에러:" + res.target_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {

                                     // For leaders, the component handles the hit and SetUserHP_MO
                                     // updates the party HP from the packet's curHP. Enemies only
                                     // get the component call.
                                     _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveDealtDamage(res);
                                    SetUserHP_MO(res.curHP, res.target_cu_id);
                                    break;
                                }
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                            // Enemy_Object units take damage through MonsterAction just like the
                            // other enemy ranks.
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveDealtDamage(res);
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_Healing:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.Healing();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_Healing 에러:" + res.target_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        Debug.Log("힐 수신 : " + res.giver_cu_id + ":" + res.target_cu_id);

                        // Healing mirrors damage, except that Enemy_Object has no case here.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveHealing(res);
                                    // The same HP update as for damage, so the party display
                                    // follows healing too.
                                    SetUserHP_MO(res.curHP, res.target_cu_id);
                                } break;

                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveHealing(res);
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_HaveDoT:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.HaveDoT();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveCC 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Damage over time is shown only on leaders: HaveDoT goes to ReceiveBuff,
                        // and RemoveDoT to ReceiveRemoveBuff. Its error log carries the HaveCC
                        // name.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_RemoveDoT:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.RemoveDoT();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_RemoveCC 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveRemoveBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_HaveCC:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.HaveCC();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveCC 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // HaveCC uses the same leader-only ReceiveBuff call as HaveDoT, with the
                        // packet object as its argument.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_RemoveCC:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.RemoveCC();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_RemoveCC 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveRemoveBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_HaveBuff:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.HaveBuff();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveBuff 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Buffs reach leaders and the three enemy ranks; each component's
                        // ReceiveBuff receives the packet object.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveBuff(res);
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_RemoveBuff:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.RemoveBuff();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveBuff 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Removing a buff reaches the same categories as adding one. The error
                        // text repeats the HaveBuff name.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveRemoveBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveRemoveBuff(res);
                                }
                                break;
                        }
                    }
                    break;

                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_HaveDeBuff:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.HaveDeBuff();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveBuff 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Debuffs reach leaders and enemy ranks, each through its component's
                        // ReceiveDeBuff.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveDeBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveDeBuff(res);
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_RemoveDeBuff:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.RemoveDeBuff();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveBuff 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        // Removing a debuff reaches only leaders; enemies make no call.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveRemoveDeBuff(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;

                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_Resurrection:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.Resurrection();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_Resurrection 에러:" + res.target_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    
                                    // Revival restores the leader, then respawns the first pet
                                    // whose accidx equals the leader's. Pets of other owners are
                                    // skipped, and the search stops at the first match.
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveResurrection(res);
                                    List<MoSaveData> PetList;
                                    PetList = MoSaveDataList.FindAll( unit => unit.unitType == UnitCategory.PC_Pet );
                                    for(int j = 0; j < PetList.Count; ++j)
                                    {
                                        if(PetList[j].accidx == _Temp.accidx)
                                        {
                                            PetList[j].MoPlayObject.GetComponent<SupporterAction>().ReceivePetSpawn(true);
                                            break;
                                        }
                                            
                                    }
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_AutoResurrection:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.AutoResurrection();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_AutoResurrection 에러:" + res.target_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    // Automatic revival reaches only leaders and, unlike
                                    // Resurrection, does not respawn a pet.
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveAutoResurrection(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_Interrupted:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.Interrupted();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_Interrupted 에러:" + res.target_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        Debug.Log("보스 스킬 캔슬 : " + res.giver_cu_id + ":" + res.target_cu_id);

                        // An interruption reaches only the raid boss; lesser enemies, objects and
                        // leaders ignore it.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    // Nothing
                                } break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveInterrupted();
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.HitSkillEffects_HaveDeath:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.HaveDeath();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveDeath 에러:" + res.target_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        Debug.Log("사망 수신 : " + res.giver_cu_id + ":" + res.target_cu_id);

                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    // A leader's death despawns that leader's pet through the same
                                    // accidx search, passing false instead of true.
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveSetDeath(res, false);
                                    List<MoSaveData> PetList;
                                    PetList = MoSaveDataList.FindAll( unit => unit.unitType == UnitCategory.PC_Pet );
                                    for(int j = 0; j < PetList.Count; ++j)
                                    {
                                        if(PetList[j].accidx == _Temp.accidx)
                                        {
                                            PetList[j].MoPlayObject.GetComponent<SupporterAction>().ReceivePetSpawn(false);
                                            break;
                                        }
                                            
                                    }
                                } break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Enemy ranks handle death through MonsterAction with no
                                    // packet argument.
                                    _Temp.MoPlayObject.GetComponent<MonsterAction>().ReceiveSetDeath();
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // When an Enemy_Object dies, the object unit chosen by the
                                    // boss's current skill and the dead unit's cu_id is removed.
                                    int skillno = MoBossObject.GetComponent<MonsterAction>().GetCurrentBossSkill();
                                    DeleteObjectUnit(skillno, res.target_cu_id);
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.CureAilment:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.CureAilment();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cuid);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_Resurrection 에러:" + res.target_cuid + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        {
                            // A cure reaches leaders only; the extra braces just wrap the switch.
                            switch (_Temp.unitType)
                            {
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                    {
                                        _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveCureAilment(res);
                                    }
                                    break;
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                                case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                    {
                                        // Nothing
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.SuccessDodgeHostileSkill:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.SuccessDodgeHostileSkill();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.SuccessDodgeHostileSkill 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        Debug.Log("회피 처리 : " + res.cu_id + ":" + res.cu_id);

                        // A dodge reaches only leaders; every enemy rank and object ignores it.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveDodgeHostileSkill(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                } break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.SuccessResistHitSkillEffects:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.SuccessResistHitSkillEffects();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.SuccessResistHitSkillEffects 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }
                        
                        Debug.Log("저항 처리 : " + res.cu_id + ":" + res.cu_id);

                        // A resist reaches only leaders, handled the same way as a dodge.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveResistHitSkillEffects(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.KNockBack:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.KNockBack();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.target_cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.KNockBack 에러:" + res.target_cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        Debug.Log("KNockBack : " + res.target_cu_id + ":" + res.giver_cu_id);

                        // Knockback moves only leaders; enemies and objects are not pushed on this
                        // client.
                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveKnockBackEffects(res);
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                }
                                break;
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.UpdateAggroStatus:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.UpdateAggroStatus();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        for(int i = 0; i < res.aggroInfoList.Count; ++i)
                        {
                            // Every aggro entry is sent with the packet's single baseMax. For aggV
                            // 50 and baseMax 200, each call receives 50 and 200 together with that
                            // entry's who.
                            SetUserAggro_MO(res.aggroInfoList[i].aggV, res.baseMax, res.aggroInfoList[i].who);
                        }
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.ShowGuide:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.ShowGuide();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());
                        // The whole guide packet is handed on; nothing else here reads its fields.
                        CreateShowGuide(res);

                        break;
                    }
                case ServerCommon.RoomContents.RCPacketType.UsedItem:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.UsedItem();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // Nothing changes unless the server reports that the item was used.
                        if (res.bUsed)
                        {
                            // slotno indexes RaidItemBtn directly, and that button's "value" label
                            // then shows the remaining count as text.
                            int selectidx = res.slotno;
                            RaidItemBtn[selectidx].transform.FindChild("value").GetComponent<UILabel>().text = res.remainCnt.ToString();
                            // At a count of zero, the "block" child is shown and no cooldown
                            // starts. Otherwise a cooldown starts on the same slot.
                            if (res.remainCnt == 0)
                            {
                                RaidItemBtn[selectidx].transform.FindChild("block").gameObject.SetActive(true);
                            }
                            else
                            {
                                {
                                    // The cooldown length comes from the first consumeitem_status
                                    // entry whose Type is OP_HEP, whatever item sits in the slot.
                                    SetItemCooltime(selectidx, TableManagerCS.instance.BossRaidBaseTable.consumeitem_status.Find(item => item.Type == ServerCommon.Enums.BossRaidConsumeItemType.OP_HEP).cooltime);
                                }
                            }
                        }
                    }
                    break;
                // This case has an empty body, so a SupporterSummon packet is neither deserialized
                // nor acted on.
                case ServerCommon.RoomContents.RCPacketType.SupporterSummon:
                    {
                    }
                    break;
                case ServerCommon.RoomContents.RCPacketType.RefreshInfo:
                    {
                        var res = new ServerCommon.RoomContents.BossRaid.RefreshInfo();
                        res.DeserializeFromBytes(buffer.GetData(), 0, buffer.GetLength());

                        // RefreshInfo reaches leaders only. Its error text repeats the Interrupted
                        // case's name.
                        MoSaveData _Temp = MoSaveDataList.Find(unit => unit.cu_id == res.cu_id);

                        if (_Temp == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_Interrupted 에러:" + res.cu_id + ":" + MoSaveDataList.Count);
                            return;
                        }

                        if (_Temp.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            return;
                        }

                        switch (_Temp.unitType)
                        {
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader:
                                {
                                    _Temp.MoPlayObject.GetComponent<LeaderAction>().ReceiveRefreshInfo(res);
                                } break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Normal:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Elite:
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Object:
                                {
                                    // Nothing
                                }
                                break;
                            case ServerCommon.RoomContents.BossRaid.UnitCategory.Enemy_Boss:
                                {
                                    // Nothing
                                } break;
                        }
                    }
                    break;

            }
        }
    }
}
