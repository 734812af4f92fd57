/*
 * Builds the guild-war offence member selection popup and looks up league settings.
 * OpenOffenceMemberPopup sorts guildMemberList, rebuilds one toggle row per member through
 * SetMemberInfoObj, and wires each toggle to add or remove a MemberNode in guildWarMemberList,
 * capped at leagueInfo.joinMaxCount. It then pre-selects rows by setting their toggles, which runs
 * those same handlers. leagueInfo, which SetLeagueState assigns, must be set before the popup
 * opens because the cap and labels read it.
 */
using UnityEngine;
using ServerCommon;
using System;
using System.Collections.Generic;
using static ServerCommon.DataTables.GuildWarTable;
public partial class GuildWarLobby : MonoBehaviour {

	#region Event

    /// <summary>
    /// 공격 길드원 선택 팝업
    /// </summary>
    void OpenOffenceMemberPopup()
    {
        // MakePopup can return null, in which case nothing is built and the selection list keeps
        // its previous contents.
        Transform popup = MakePopup(ePopup.MEMBERSELECT);
        if (popup == null)
        {
            return;
        }
        // Each row is cloned from this prefab. The grid path and child names used below must match
        // its hierarchy.
        GameObject memberobj = (GameObject)Resmanager.Load(@"UI/ListItem/New_GuildWarMemberSelect", "prefab");
        Transform grid     = popup.FindChild("Scroll View/Grid");

        popup.FindChild("icon").GetComponent<UISprite>().spriteName = "guild_emblem" + guildInfo.emblem;
        popup.FindChild("server/server_name").GetComponent<UILabel>().text = "[b]" + GetServerInitial(guildWarLobby.srvid);
        popup.FindChild("guild").GetComponent<UILabel>().text = "[b]" + guildInfo.name;
        // The count starts at zero because guildWarMemberList is cleared just below. The toggle
        // handlers rewrite this label as members are picked.
        popup.FindChild("guild/Label").GetComponent<UILabel>().text = "[b]" + string.Format("(0/{0})", leagueInfo.joinMaxCount);
        popup.FindChild("count").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 59, guildInfo.curmember, guildInfo.maxMembers);
        guildWarMemberList.Clear();

        // Orders rows by grade first (Master, then Elder, then Member), then puts members who
        // cannot play below the rest, then sorts by level from high to low. When levels are equal,
        // a row whose bDefenceSetup is true is placed first.
        guildMemberList.Sort((a, b) =>
       {
           // 길드 마스터 우선
           if (a.memberGrade == ServerCommon.Guild.GuildMemberGrade.Master && b.memberGrade != ServerCommon.Guild.GuildMemberGrade.Master)
           {
               // When both sides are Master the remaining rules decide the order.
               return -1;
           }
           // The mirrored check keeps the comparison consistent when only b is Master.
           if (b.memberGrade == ServerCommon.Guild.GuildMemberGrade.Master && a.memberGrade != ServerCommon.Guild.GuildMemberGrade.Master)
           {
               return 1;
           }
           // 부마스터 우선
           if (a.memberGrade == ServerCommon.Guild.GuildMemberGrade.Elder && b.memberGrade == ServerCommon.Guild.GuildMemberGrade.Member)
           {
               return -1;
           }
           if (a.memberGrade == ServerCommon.Guild.GuildMemberGrade.Member && b.memberGrade == ServerCommon.Guild.GuildMemberGrade.Elder)
           {
               return 1;
           }
           // 출전 불능자는 최하위 우선
           if (underActiveUser.Find(row => row.underActiveUserList.value == a.accidx) != null
               && underActiveUser.Find(row => row.underActiveUserList.value == b.accidx) == null)
           {
               return 1;
           }
           if (underActiveUser.Find(row => row.underActiveUserList.value == a.accidx) == null
               && underActiveUser.Find(row => row.underActiveUserList.value == b.accidx) != null)
           {
               return -1;
           }
           // 레벨 우선, 공성보조 설정 순
           if (a.level.CompareTo(b.level) == 0
               && a.bDefenceSetup == true
               && b.bDefenceSetup != true)
           {
               return -1;
           }
          
          // Negating CompareTo gives descending order. For example, a level 50 member sorts before
          // a level 30 one.
          return -a.level.CompareTo(b.level);
        }
       );

        // Old rows are removed from the last index back to the first, so the indexes still to be
        // visited do not shift.
        for (int i = grid.childCount; i > 0; i--)
        {
            NGUITools.Destroy(grid.GetChild(i - 1).gameObject);
        }

        for (int i=0; i<guildMemberList.Count; i++)
        {
            // Member is declared inside the loop, so each row's closures capture that row's own
            // member.
            var member = guildMemberList[i];
            if (member == null)
                continue;

            // 참여 리스트 추가
            GameObject obj = NGUITools.AddChild(grid.gameObject, memberobj);

            SetMemberInfoObj(obj, member);

            // 출전 불능 처리
            if (underActiveUser.Find(row => row.underActiveUserList.value == guildMemberList[i].accidx) != null)
            {
                // The remaining time is read once here and captured, so the message later shows
                // this value and not a live one.
                var remainTime = underActiveUser.Find(row => row.underActiveUserList.value == guildMemberList[i].accidx).underActiveUserRemainTime;
                obj.transform.FindChild("black").gameObject.SetActive(true);
                obj.transform.FindChild("banmark").gameObject.SetActive(true);
                UIToggle uitoggle = obj.GetComponent<UIToggle>();
                EventDelegate.Set(uitoggle.onChange, () =>
                {
                    // A blocked row cannot stay selected. Turning it on shows the remaining-time
                    // notice and switches it straight back off.
                    if (uitoggle.value)
                    {
                        SelectUnderActiveUser(remainTime);
                        uitoggle.value = false;
                    }
                });
            }
            else
            {
                obj.transform.FindChild("black").gameObject.SetActive(false);
                obj.transform.FindChild("banmark").gameObject.SetActive(false);
                UIToggle uitoggle = obj.GetComponent<UIToggle>();
                EventDelegate.Set(uitoggle.onChange, () =>
                {
                    MemberNode newNode = new MemberNode();
                    newNode.accidx = member.accidx;
                    // The order id is the list size before the add, which is the position the node
                    // takes. With two members already chosen, the new node gets 2.
                    newNode.oderid = guildWarMemberList.Count;
                    if (uitoggle.value)
                    {
                        // At the cap, the toggle is forced back off and a notice is shown, so the
                        // list never holds more than joinMaxCount entries.
                        if (guildWarMemberList.Count >=leagueInfo.joinMaxCount)
                        {
                            uitoggle.value = false;
                            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 56));
                        }
                        else
                        {
                            guildWarMemberList.Add(newNode);
                        }
                    }
                    else
                    {
                        // Turning a row off removes the node matched by accidx.
                        MemberNode temp = guildWarMemberList.Find(row => row.accidx == member.accidx);
                        guildWarMemberList.Remove(temp);
                    }
                    popup.FindChild("guild/Label").GetComponent<UILabel>().text = "[b]" + "(" + guildWarMemberList.Count + "/" + leagueInfo.joinMaxCount + ")";
                });
                // The row button sends this member's accidx to request their defence team. It does
                // not change the selection.
                EventDelegate.Set(obj.transform.FindChild("button").GetComponent<UIButton>().onClick, () =>
                    {
                        packet.Clear();
                        packet.Add(member.accidx);
                        GuildWarUINetwork(PacketType.WGW_GetGuildWarDefenceTeamRequestParameter, packet);
                    });
            }
        }
        // The grid is repositioned once after all rows are added, instead of once per row.
        grid.GetComponent<UIGrid>().Reposition();

        //최대치만큼 기본 참여 처리, 최대치 미만일 경우 남은 인원수만큼 부가 선택 참여 처리
        Action action = () =>
        {
            // The first pass turns on members flagged bCheck, in sorted order, until joinMaxCount
            // is reached. Blocked members are skipped. Setting the toggle value runs the onChange
            // handler bound above, and that handler adds the node to guildWarMemberList.
            int fillCount = 0;
            for (int i=0; i<grid.childCount; i++)
            {
                var obj = grid.GetChild(i);
                // Each row's name holds the accidx that SetMemberInfoObj wrote, so parsing the
                // name finds the matching member.
                var member = guildMemberList.Find(row => row.accidx == int.Parse(obj.name));
                // 출전 불능자인지 확인
                if (underActiveUser.Find(row => row.underActiveUserList.value == member.accidx) != null)
                {
                    continue;
                }
                // 기본 참여 확인
                if (member.bCheck && fillCount < leagueInfo.joinMaxCount)
                {
                    fillCount++;
                    obj.GetComponent<UIToggle>().value = true;
                }
                else
                {
                    continue;
                }
            }
            // The second pass fills the remaining slots with any unselected, unblocked members,
            // from the top of the sorted order. For example, with a cap of 10 and 7 flagged
            // members, the 3 highest-sorted others are added.
            if (fillCount < leagueInfo.joinMaxCount)
            {
                for (int i = 0; i < grid.childCount; i++)
                {
                    var obj = grid.GetChild(i);
                    var member = guildMemberList.Find(row => row.accidx == int.Parse(obj.name));
                    // 체크가 되어있지 않은 경우
                    if (obj.GetComponent<UIToggle>().value != true)
                    {
                        // 출전 불능자인지 확인
                        if (underActiveUser.Find(row => row.underActiveUserList.value == member.accidx) != null)
                        {
                            continue;
                        }
                        // 부가 선택 참여 처리
                        if (fillCount < leagueInfo.joinMaxCount)
                        {
                            fillCount++;
                            obj.GetComponent<UIToggle>().value = true;
                        }
                    }
                }
            }
        };
        // The action runs only after every row has its handlers bound, because selection depends
        // on those handlers.
        action();
        //팝업 리그 정보 셋팅
        popup.FindChild("leagueselect/league/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 17, leagueInfo.joinMaxCount);
        Transform obj1 = popup.FindChild("leagueselect/league/list");
        // The league choice is shown as a fixed label here. Its dropdown list, sprite and btn1 are
        // hidden, and btn2 becomes the declare button.
        obj1.gameObject.SetActive(false);
        popup.FindChild("leagueselect/league/Sprite").gameObject.SetActive(false);
        popup.FindChild("btn1").gameObject.SetActive(false);
        popup.FindChild("btn2").gameObject.SetActive(true);

        UIButton btn = popup.FindChild("btn2").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, SelectDeclareBtn);

        btn = popup.FindChild("close").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, SelectCloseBtn);
    }

    /// <summary>
    /// 출전 길드원 리스트 아이템 셋팅
    /// </summary>
    void SetMemberInfoObj(GameObject obj, ServerCommon.GuildConquest.GuildWar.GuildMembershipInfo info)
    {
        Transform t = obj.transform;
        // Naming the row object by accidx is what lets OpenOffenceMemberPopup map a grid child
        // back to its member.
        obj.name = info.accidx.ToString();
        t.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 41, info.level);
        t.FindChild("Name").GetComponent<UILabel>().text = info.name;
        string iconname = ManagerCS.instance.GetHeroCostumeIcon(info.photoIdx, info.leaderHero_cosidx, 0L);
        t.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconname);
        // Members without bCheck get a grey-tinted portrait. They can still be selected, either by
        // hand or by the second pre-selection pass.
        if (!info.bCheck)
        {
            t.FindChild("Texture").GetComponent<UITexture>().color = new Color32(128, 128, 128, 255);
        }
        // Ordinary members keep an empty sprite name, so no grade icon is drawn.
        string master = string.Empty;
        if (info.memberGrade == ServerCommon.Guild.GuildMemberGrade.Master)
        {
            master = "guildmaster_i";
        }
        else if (info.memberGrade == ServerCommon.Guild.GuildMemberGrade.Elder)
        {
            master = "subguildmaster_i";
        }
        t.FindChild("master").GetComponent<UISprite>().spriteName = master;
    }
	#endregion

    #region MyRegion
    void SetLeagueState(int league)
    {
        // List.Find returns null when no league row has this type, which leaves leagueInfo null
        // for later popup code.
        leagueType = league;
        //투쟁 리그 정보 셋팅
        leagueInfo = TableManagerCS.instance.GuildWarTable.leaguelist.Find(row => row.leaguetype == leagueType);
    }
    #endregion
}
