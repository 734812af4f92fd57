/*
 * Builds the guild war attack-setup popup and wires every click in it. A grid lists the player's
 * heroes and pets. Two attack team rows on the left are filled from that grid. The chosen
 * defender's two teams are shown on the right. Which team a grid click edits depends on the top
 * "first" toggle. Clicks on left-side slots replay the click of the matching grid icon, so removal
 * has a single path. Every edit copies the team arrays into saveData and calls SaveGuildWarData.
 * On open, saved teams are checked against the current hero and pet lists. A duplicate check marks
 * grid entries that share an idx with a member of the active team. The Enter button sends the
 * start-combat request only when both hero teams have at least one member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon.DataTables.Pets;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.GuildConquest.GuildWar;


using DefenderOverviewDesc = ServerCommon.GuildConquest.GuildWar.DefenderOverviewDesc;
using DefenceTeamOverviewDesc = ServerCommon.GuildConquest.GuildWar.DefenceTeamOverviewDesc;
using DefenceTeamHeroOverviewDesc = ServerCommon.GuildConquest.GuildWar.DefenceTeamHeroOverviewDesc;
using HeroCompanion = ServerCommon.HeroCompanion;
using PetCompanion = ServerCommon.Pets.PetCompanion;
using TeamSquadParameter = ServerCommon.TeamSquadParameter;

public partial class GuildWarLobby : MonoBehaviour {
	
	/// <summary>
	/// The defender's teams list must contain entries with idx 1 and 2. List.Find returns null when
	/// one is missing, and the later reads of its heroes or petList would then throw.
	/// </summary>
	private void OpenSetAttackerPopup(DefenderOverviewDesc defenderInfo, int remainPoint)
    {
        // If MakePopup gives back null, the method returns before any grid, slot or button is
        // built or bound.
        SetAttackerPopup = MakePopup(ePopup.SETATTACKER);
        if (SetAttackerPopup == null)
        {
            return;
        }
        // This one prefab is used for every left slot, grid entry and enemy icon. The code then
        // finds its children "off", "off/Label", "Check" and "un" by name, so the prefab must keep
        // those paths.
        GameObject heroiconPrefab = (GameObject)Resmanager.Load("UI/Icon/New_PopupGuildWarIcon", "prefab");

        //왼쪽이 팀 선택창 오른쪽이 적 덱정보
        //왼쪽은 누르면 팀 전환 및 버튼 프레스시 영웅리스트에서 클릭 처리되도록 합니다

        SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().value = true;
        // The left header is formatted with the player's nickname and guildWarLobby.atkCount. The
        // right header below gets the defender's nick and a literal 0.
        SetAttackerPopup.FindChild("Left/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 63, _uiController.GetEnterLobby.primeInfo.nickname, guildWarLobby.atkCount);
        SetAttackerPopup.FindChild("Right/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 64, defenderInfo.nick, 0); 

        // The grid is emptied from the last child down, so index i - 1 stays in range while
        // children are removed; a reopened popup starts without earlier icons.
        Transform herogrid = SetAttackerPopup.FindChild("bottom/heroScrollView/Grid");
        for (int i = herogrid.childCount; i > 0; i--)
            NGUITools.Destroy(herogrid.GetChild(i - 1).gameObject);

        // Each team row has five slot containers named "1" to "5" under Left/first and
        // Left/second. The new icon is parented to the container, so the handlers can turn the
        // container's name back into an array index.
        for (int i = 1; i <= 5; i++) {
            Transform listObject = SetAttackerPopup.FindChild("Left/first/" + i);
            GameObject icon = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            icon.name = Convert.ToString(i);
            icon.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i);
            Transform slot = icon.transform;

            slot.FindChild("off").gameObject.SetActive(true);
            // int.Parse(slot.parent.name) - 1 maps the container name to the team array index;
            // container "3" gives index 2. Both handlers in one pass capture the same slot
            // variable, which holds the second-team icon by the end of the pass. The index still
            // comes out right because both containers carry the same number.
            EventDelegate.Set(slot.GetComponent<UIButton>().onClick, delegate () {
                // An empty slot does nothing. A filled slot finds the grid icon whose name equals
                // the member's manidx and runs that icon's onClick, which takes the checked branch
                // and removes the member.
                if(firstAtkTeam[int.Parse(slot.parent.name) - 1] != null)
                {
                    HeroCompanion info = firstAtkTeam[int.Parse(slot.parent.name) - 1];
                    for (int j = 0; j < herogrid.childCount; j++)
                    {
                        if(herogrid.GetChild(j).name == info.manidx.ToString())
                        {
                            EventDelegate.Execute(herogrid.GetChild(j).GetComponent<UIButton>().onClick);
                        }
                    }
                }
            });

            listObject = SetAttackerPopup.FindChild("Left/second/" + i);
            GameObject icon2 = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            icon2.name = Convert.ToString(i);
            icon2.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i);
            slot = icon2.transform;

            slot.FindChild("off").gameObject.SetActive(true);
            EventDelegate.Set(slot.GetComponent<UIButton>().onClick, delegate () {
                if (secondAtkTeam[int.Parse(slot.parent.name) - 1] != null)
                {
                    HeroCompanion info = secondAtkTeam[int.Parse(slot.parent.name) - 1];
                    for (int j = 0; j < herogrid.childCount; j++)
                    {
                        if (herogrid.GetChild(j).name == info.manidx.ToString())
                        {
                            EventDelegate.Execute(herogrid.GetChild(j).GetComponent<UIButton>().onClick);
                        }
                    }
                }
            });
        }

        // Rebuilds the "un" markers from scratch. It clears all of them, then marks every
        // unchecked grid hero whose idx equals the idx of any member of the active team. Example:
        // the first team holds a hero with idx 1001 and manidx 55. An unchecked grid entry named
        // "78" also resolves to idx 1001, so its "un" is shown and its clicks are ignored.
        VoidDelegate HeroDuplicateCheck = delegate () {
            for (int j = 0; j < herogrid.childCount; j++)
            {
                herogrid.GetChild(j).FindChild("un").gameObject.SetActive(false);
            }

            bool TopToggle = SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().value;

            // The new array is thrown away at once. timess then refers to the team field itself,
            // not a copy, so it always shows the current members.
            HeroCompanion[] timess = new HeroCompanion[5];
            if (TopToggle)
            {
                timess = firstAtkTeam;
            }
            else
            {
                timess = secondAtkTeam;
            }

            for (int m = 0; m < timess.Length; m++)
            {
                if (timess[m] != null)
                {
                    HeroCompanion search = timess[m];
                    for (int j = 0; j < herogrid.childCount; j++)
                    {
                        Transform hero = herogrid.GetChild(j);
                        // Checked entries are skipped, so a member's own icon never gets "un" and
                        // stays clickable for removal.
                        if (!hero.FindChild("Check").gameObject.activeSelf)
                        {
                            // The grid child's name is parsed as a long and looked up with
                            // SearchHSIdx. This relies on every grid child being named with a
                            // numeric manidx.
                            HeroCompanion chtest = SearchHSIdx(long.Parse(hero.name));
                            if (chtest.idx == search.idx)
                            {
                                hero.FindChild("un").gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        };


        // Each change of the top toggle reruns the check, so the markers follow whichever team is
        // now active.
        EventDelegate.Add(SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().onChange, delegate () {
            HeroDuplicateCheck();
        });

        // This is the lobby's own heroes list, not a copy. The Sort below reorders it in place,
        // and that order persists after the popup closes.
        List<HeroCompanion> list = _uiController.GetEnterLobby.heroes;
        // Sort key: heroes found in the saved teams come first, ordered by combined position.
        // First-team slot j gives j; second-team slot j gives j plus the first team's length, so
        // slot 2 gives 7 when that length is 5. Heroes outside the teams are ordered by grade
        // descending, then level descending, then entStep descending, then idx ascending.
        list.Sort(
        (HeroCompanion a, HeroCompanion b) =>
        {
            bool Tr3 = false;
            bool Tr4 = false;
            int P1 = -1;
            int P2 = -1;
            for (int j = 0; j < saveData.firstAtkTeam.Length; j += 1)
            {
                if (saveData.firstAtkTeam[j] != null)
                {
                    if (saveData.firstAtkTeam[j].manidx.Equals(a.manidx))
                    {
                        Tr3 = true;
                        P1 = j;
                    }
                    if (saveData.firstAtkTeam[j].manidx.Equals(b.manidx))
                    {
                        Tr4 = true;
                        P2 = j;
                    }
                }
            }

            for (int j = 0; j < saveData.secondAtkTeam.Length; j += 1)
            {
                if (saveData.secondAtkTeam[j] != null)
                {
                    if (saveData.secondAtkTeam[j].manidx.Equals(a.manidx))
                    {
                        Tr3 = true;
                        P1 = j + saveData.firstAtkTeam.Length;
                    }
                    if (saveData.secondAtkTeam[j].manidx.Equals(b.manidx))
                    {
                        Tr4 = true;
                        P2 = j + saveData.firstAtkTeam.Length;
                    }
                }
            }
            // Tr3 and Tr4 record whether a and b were found in a saved team, and P1 and P2 record
            // their combined positions; both stay at -1 when not found.
            if (Tr3.Equals(Tr4)) { 
                if(Tr3)
                {
                    return P1.CompareTo(P2);
                }
                // Grade comes from the hero table by idx, so two copies of one hero always tie on
                // grade.
                int sA = TableManagerCS.instance.HeroTable.GetGrade(a.idx);
                int sB = TableManagerCS.instance.HeroTable.GetGrade(b.idx);
                if (sA.Equals(sB))
                {
                    if (a.lv.Equals(b.lv))
                    {
                        if (a.entStep.Equals(b.entStep))
                        {
                            return a.idx.CompareTo(b.idx);
                        }
                        else
                        {
                            return -a.entStep.CompareTo(b.entStep);
                        }
                    }
                    else
                    {
                        return -a.lv.CompareTo(b.lv);
                    }
                }
                else
                {
                    return -sA.CompareTo(sB);
                }
            }
            else
            {
                // false.CompareTo(true) is negative, so negating it puts in-team heroes ahead of
                // others.
                return -(Tr3.CompareTo(Tr4));
            }
        });
        // One grid icon is built per hero in sorted order. Later lookups match grid children by
        // name against manidx, so they depend on SetHeroIcon naming the icon.
        for (int i = 0; i < list.Count; i++) {
            HeroCompanion info = list[i];
            GameObject icon = NGUITools.AddChild(herogrid.gameObject, heroiconPrefab);
            SetHeroIcon(icon, info);

            // The click handler has three cases. An icon showing "un" is ignored. A checked icon
            // is removed from whichever team holds its manidx. Any other icon goes into the first
            // empty slot of the team chosen by the top toggle.
            EventDelegate.Set(icon.GetComponent<UIButton>().onClick, delegate () {
                //팀설정 불가능
                if (icon.transform.FindChild("un").gameObject.activeSelf)
                {
                    return;
                }

                //팀에 등록되있으면 등록해제 시켜주기
                if (icon.transform.FindChild("Check").gameObject.activeSelf)
                {
                    icon.transform.FindChild("Check").gameObject.SetActive(false);

                    // The first team is searched before the second, and an icon appears in at most
                    // one of them: adding always requires the icon to be unchecked.
                    int isIndex = -1;
                    for (int j = 0; j < firstAtkTeam.Length; j++)
                    {
                        if (firstAtkTeam[j] != null && firstAtkTeam[j].manidx == info.manidx)
                        {
                            isIndex = j;
                            break;
                        }
                    }
                    if (isIndex != -1)
                    {
                        firstAtkTeam[isIndex] = null;
                        // GetChild(0) is the slot icon added when the row was built. Turning "off"
                        // back on shows that slot as empty again.
                        SetAttackerPopup.FindChild("Left/first/" + (isIndex + 1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
                    }
                    else
                    {
                        isIndex = -1;
                        for (int j = 0; j < secondAtkTeam.Length; j++)
                        {
                            if (secondAtkTeam[j] != null && secondAtkTeam[j].manidx == info.manidx)
                            {
                                isIndex = j;
                                break;
                            }
                        }
                        if (isIndex != -1)
                        {
                            secondAtkTeam[isIndex] = null;
                            SetAttackerPopup.FindChild("Left/second/" + (isIndex + 1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
                        }
                    }
                    // The removed hero's idx may have been the reason other copies were marked
                    // "un", so the markers are rebuilt.
                    HeroDuplicateCheck();
                }
                else
                {
                    bool TopToggle = SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().value;
                    // If the active team has no empty slot, no branch below assigns anything. The
                    // save at the end of the handler still runs with the teams unchanged.
                    if (TopToggle)
                    {
                        for (int j = 0; j < firstAtkTeam.Length; j++)
                        {
                            if (firstAtkTeam[j] == null)
                            {
                                firstAtkTeam[j] = info;
                                SetHeroIcon(SetAttackerPopup.FindChild("Left/first/" + (j + 1)).GetChild(0).gameObject, info);

                                UISprite sprit = icon.transform.FindChild("Check").GetComponent<UISprite>();
                                sprit.gameObject.SetActive(true);
                                // The Check sprite's tint shows the team: white for the first
                                // team, the DefineClass color for the second.
                                sprit.color = Color.white;
                                HeroDuplicateCheck();
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < secondAtkTeam.Length; j++)
                        {
                            if (secondAtkTeam[j] == null)
                            {
                                secondAtkTeam[j] = info;
                                SetHeroIcon(SetAttackerPopup.FindChild("Left/second/" + (j + 1)).GetChild(0).gameObject, info);

                                UISprite sprit = icon.transform.FindChild("Check").GetComponent<UISprite>();
                                sprit.gameObject.SetActive(true);
                                sprit.color = DefineClass.getColor(246, 147, 22, 255);
                                HeroDuplicateCheck();
                                break;
                            }
                        }
                    }
                }
                // saveData now refers to the same arrays as the fields, and SaveGuildWarData
                // stores them after every click, including ignored-full cases.
                saveData.firstAtkTeam = firstAtkTeam;
                saveData.secondAtkTeam = secondAtkTeam;
                SaveGuildWarData();
            });
        }

        // Reposition runs once after all hero icons exist, so the grid lays them out in sorted
        // order.
        herogrid.GetComponent<UIGrid>().Reposition();

        // Restores the saved first team. A saved member whose manidx is no longer in the hero list
        // is dropped from saveData. A member that is still there gets its slot icon and a white
        // Check on its grid entry.
        for (int j = 0; j < saveData.firstAtkTeam.Length; j++)
        {
            if (saveData.firstAtkTeam[j] != null)
            {
                // The lambda reads j while List.Find runs, which happens before the loop moves on,
                // so it uses the current slot.
                HeroCompanion search = list.Find(row => row.manidx == saveData.firstAtkTeam[j].manidx);

                if (search == null)
                {
                    //영웅을 가진사람이 없을경우는 모르지만 그런데도 팀이 등록되어있다면
                    //팀등록해제
                    saveData.firstAtkTeam[j] = null;
                    continue;
                }
                for (int k = 0; k < herogrid.childCount; k++)
                {
                    if (herogrid.GetChild(k).name == search.manidx.ToString())
                    {
                        // This writes into whatever array firstAtkTeam refers to at this point.
                        // The assignment after both loops makes saveData's array the one the
                        // fields use.
                        firstAtkTeam[j] = search;
                        SetHeroIcon(SetAttackerPopup.FindChild("Left/first/" + (j + 1)).GetChild(0).gameObject, search);

                        UISprite sprit = herogrid.GetChild(k).transform.FindChild("Check").GetComponent<UISprite>();
                        sprit.gameObject.SetActive(true);
                        sprit.color = Color.white;
                    }
                }
            }
        }

        for (int j = 0; j < saveData.secondAtkTeam.Length; j++)
        {
            if (saveData.secondAtkTeam[j] != null)
            {
                HeroCompanion search = list.Find(row => row.manidx == saveData.secondAtkTeam[j].manidx);

                if (search == null)
                {
                    //영웅을 가진사람이 없을경우는 모르지만 그런데도 팀이 등록되어있다면
                    //팀등록해제
                    saveData.secondAtkTeam[j] = null;
                    continue;
                }

                for (int k = 0; k < herogrid.childCount; k++)
                {
                    if (herogrid.GetChild(k).name == search.manidx.ToString())
                    {
                        secondAtkTeam[j] = search;
                        SetHeroIcon(SetAttackerPopup.FindChild("Left/second/" + (j + 1)).GetChild(0).gameObject, search);

                        UISprite sprit = herogrid.GetChild(k).transform.FindChild("Check").GetComponent<UISprite>();
                        sprit.gameObject.SetActive(true);
                        sprit.color = DefineClass.getColor(246, 147, 22, 255);
                    }
                }
            }
        }

        firstAtkTeam = saveData.firstAtkTeam;
        secondAtkTeam = saveData.secondAtkTeam;

        // The defender's team with idx 1 fills Right/first slots 1 onward, numbered i + 1. Each
        // entry becomes a temporary HeroCompanion so SetHeroIcon can draw it. The temporary object
        // joins no team.
        List<DefenceTeamHeroOverviewDesc> enter = defenderInfo.teams.Find(row => row.idx == 1).heroes;
        for (int i = 0; i < enter.Count; i++)
        {
            Transform listObject = SetAttackerPopup.FindChild("Right/first/" + (i + 1));
            GameObject icon = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            icon.name = Convert.ToString(i + 1);
            icon.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i + 1);
            if(icon.GetComponent<SoundBtn>() != null)
            {
                // Any SoundBtn on the enemy icons is removed, and no click handler is bound to
                // them.
                Destroy(icon.GetComponent<SoundBtn>());
            }
            GameObject HeroTeamIcon = icon.gameObject;
            HeroCompanion chaiang = new HeroCompanion();
            chaiang.idx = enter[i].idx;
            chaiang.lv = enter[i].lv;
            chaiang.maxlv = enter[i].maxlv;
            chaiang.entStep = enter[i].elv;
            chaiang.specialStep = enter[i].specialstep;
            chaiang.costidx = enter[i].cosidx;

            // An entry with idx 0 is shown as an empty "off" slot instead of being drawn as a
            // hero.
            if (chaiang.idx == 0)
            {
                HeroTeamIcon.transform.FindChild("off").gameObject.SetActive(true);
            }
            else
            {
                SetHeroIcon(HeroTeamIcon, chaiang);
            }
        }

        // The defender's team with idx 2 fills the Right/second slots the same way.
        List<DefenceTeamHeroOverviewDesc> second = defenderInfo.teams.Find(row => row.idx == 2).heroes;
        for (int i = 0; i < second.Count; i++)
        {
            Transform listObject = SetAttackerPopup.FindChild("Right/second/" + (i + 1));
            GameObject icon = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            icon.name = Convert.ToString(i + 1);
            icon.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i + 1);
            if (icon.GetComponent<SoundBtn>() != null)
            {
                Destroy(icon.GetComponent<SoundBtn>());
            }
            GameObject HeroTeamIcon = icon.gameObject;
            HeroCompanion chaiang = new HeroCompanion();
            chaiang.idx = second[i].idx;
            chaiang.lv = second[i].lv;
            chaiang.maxlv = second[i].maxlv;
            chaiang.entStep = second[i].elv;
            chaiang.specialStep = second[i].specialstep;
            chaiang.costidx = second[i].cosidx;

            if (chaiang.idx == 0)
            {
                HeroTeamIcon.transform.FindChild("off").gameObject.SetActive(true);
            }
            else
            {
                SetHeroIcon(HeroTeamIcon, chaiang);
            }
        }

        // The pet grid is emptied the same reverse way as the hero grid.
        Transform petgrid = SetAttackerPopup.FindChild("bottom/petScrollView/Grid");
        for (int i = petgrid.childCount; i > 0; i--)
            NGUITools.Destroy(petgrid.GetChild(i - 1).gameObject);

        //왼 1팀
        for (int i = 1; i <= 1; i++)
        {
            // Each team has one pet slot, container "1", so int.Parse(slot.parent.name) - 1 is
            // always index 0. The slot's number label is hidden.
            Transform listObject = SetAttackerPopup.FindChild("Left/first/pets/" + i);
            GameObject icon = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            icon.name = Convert.ToString(i);
            icon.transform.FindChild("off/Label").gameObject.SetActive(false);
            Transform slot = icon.transform;

            slot.FindChild("off").gameObject.SetActive(true);
            // As with heroes, clicking a filled pet slot replays the matching grid pet's click,
            // which removes it.
            EventDelegate.Set(slot.GetComponent<UIButton>().onClick, delegate () {
                if (firstPetAtkTeam[int.Parse(slot.parent.name) - 1] != null)
                {
                    PetCompanion info = firstPetAtkTeam[int.Parse(slot.parent.name) - 1];
                    for (int j = 0; j < petgrid.childCount; j++)
                    {
                        if (petgrid.GetChild(j).name == info.manidx.ToString())
                        {
                            EventDelegate.Execute(petgrid.GetChild(j).GetComponent<UIButton>().onClick);
                        }
                    }
                }
            });

            //왼2팀
            listObject = SetAttackerPopup.FindChild("Left/second/pets/" + i);
            GameObject icon2 = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            icon2.name = Convert.ToString(i);
            icon2.transform.FindChild("off/Label").gameObject.SetActive(false);
            slot = icon2.transform;

            slot.FindChild("off").gameObject.SetActive(true);
            EventDelegate.Set(slot.GetComponent<UIButton>().onClick, delegate () {

                if (secondPetAtkTeam[int.Parse(slot.parent.name) - 1] != null)
                {
                    PetCompanion info = secondPetAtkTeam[int.Parse(slot.parent.name) - 1];
                    for (int j = 0; j < petgrid.childCount; j++)
                    {
                        if (petgrid.GetChild(j).name == info.manidx.ToString())
                        {
                            EventDelegate.Execute(petgrid.GetChild(j).GetComponent<UIButton>().onClick);
                        }
                    }
                }
            });
        }

        // This mirrors HeroDuplicateCheck for pets. It resolves grid names with SearchPetSIdx and
        // marks unchecked pets that share an idx with a member of the active pet team.
        VoidDelegate PetDuplicateCheck = delegate () {
            for (int j = 0; j < petgrid.childCount; j++)
            {
                petgrid.GetChild(j).FindChild("un").gameObject.SetActive(false);
            }

            bool TopToggle = SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().value;

            PetCompanion[] timess = new PetCompanion[5];
            if (TopToggle)
            {
                timess = firstPetAtkTeam;
            }
            else
            {
                timess = secondPetAtkTeam;
            }

            for (int m = 0; m < timess.Length; m++)
            {
                if (timess[m] != null)
                {
                    PetCompanion search = timess[m];
                    for (int j = 0; j < petgrid.childCount; j++)
                    {
                        Transform pet = petgrid.GetChild(j);
                        if (!pet.FindChild("Check").gameObject.activeSelf)
                        {
                            PetCompanion chtest = SearchPetSIdx(long.Parse(pet.name));
                            if (chtest.idx == search.idx)
                            {
                                pet.FindChild("un").gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        };


        // This second onChange handler keeps the pet markers in step with the toggle alongside the
        // hero markers.
        EventDelegate.Add(SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().onChange, delegate () {
            PetDuplicateCheck();
        });

        List<PetCompanion> listp = _uiController.GetEnterLobby.petList;
        // The no_pet notice is shown only when the player has no pets.
        SetAttackerPopup.FindChild("bottom/petScrollView/no_pet").gameObject.SetActive(listp.Count == 0);
        // Pets are ordered like heroes: saved team members first by position, then by grade, level
        // and entStep, all descending. There is no idx tiebreak, so List.Sort, which is not
        // stable, may order fully tied pets either way.
        listp.Sort(
        (PetCompanion a, PetCompanion b) =>
        {
            bool Tr3 = false;
            bool Tr4 = false;
            int P1 = -1;
            int P2 = -1;
            for (int j = 0; j < saveData.firstPetAtkTeam.Length; j += 1)
            {
                if (saveData.firstPetAtkTeam[j] != null)
                {
                    if (saveData.firstPetAtkTeam[j].manidx.Equals(a.manidx))
                    {
                        Tr3 = true;
                        P1 = j;
                    }
                    if (saveData.firstPetAtkTeam[j].manidx.Equals(b.manidx))
                    {
                        Tr4 = true;
                        P2 = j;
                    }
                }
            }

            for (int j = 0; j < saveData.secondPetAtkTeam.Length; j += 1)
            {
                if (saveData.secondPetAtkTeam[j] != null)
                {
                    if (saveData.secondPetAtkTeam[j].manidx.Equals(a.manidx))
                    {
                        Tr3 = true;
                        P1 = j + saveData.firstPetAtkTeam.Length;
                    }
                    if (saveData.secondPetAtkTeam[j].manidx.Equals(b.manidx))
                    {
                        Tr4 = true;
                        P2 = j + saveData.firstPetAtkTeam.Length;
                    }
                }
            }
            if (Tr3.Equals(Tr4))
            {
                if (Tr3)
                {
                    return P1.CompareTo(P2);
                }
                // Pet grade comes from FindPetBase on the pet table for each compared pet.
                PetPrime petA = TableManagerCS.instance.PetTable.FindPetBase(a.idx);
                PetPrime petB = TableManagerCS.instance.PetTable.FindPetBase(b.idx);
                if (petA.grade.Equals(petB.grade))
                {
                    if (a.lv.Equals(b.lv))
                    {
                        return -a.entStep.CompareTo(b.entStep);
                    }
                    else
                    {
                        return -a.lv.CompareTo(b.lv);
                    }
                }
                else
                {
                    return -petA.grade.CompareTo(petB.grade);
                }
            }
            else
            {
                return -(Tr3.CompareTo(Tr4));
            }
        });
        for (int i = 0; i < listp.Count; i++)
        {
            PetCompanion info = listp[i];
            GameObject icon = NGUITools.AddChild(petgrid.gameObject, heroiconPrefab);
            SetPetIcon(icon, info);

            // The pet click handler follows the hero handler's three cases. Adding differs: the
            // pet always takes slot 0 of the active pet team, not the first empty slot.
            EventDelegate.Set(icon.GetComponent<UIButton>().onClick, delegate () {
                //팀설정 불가능
                if (icon.transform.FindChild("un").gameObject.activeSelf)
                {
                    return;
                }

                //팀에 등록되있으면 등록해제 시켜주기
                if (icon.transform.FindChild("Check").gameObject.activeSelf)
                {
                    icon.transform.FindChild("Check").gameObject.SetActive(false);

                    int isIndex = -1;
                    for (int j = 0; j < firstPetAtkTeam.Length; j++)
                    {
                        if (firstPetAtkTeam[j] != null && firstPetAtkTeam[j].manidx == info.manidx)
                        {
                            isIndex = j;
                            break;
                        }
                    }
                    if (isIndex != -1)
                    {
                        firstPetAtkTeam[isIndex] = null;
                        SetAttackerPopup.FindChild("Left/first/pets/" + (isIndex + 1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
                    }
                    else
                    {
                        isIndex = -1;
                        for (int j = 0; j < secondPetAtkTeam.Length; j++)
                        {
                            if (secondPetAtkTeam[j] != null && secondPetAtkTeam[j].manidx == info.manidx)
                            {
                                isIndex = j;
                                break;
                            }
                        }
                        if (isIndex != -1)
                        {
                            secondPetAtkTeam[isIndex] = null;
                            SetAttackerPopup.FindChild("Left/second/pets/" + (isIndex + 1)).GetChild(0).FindChild("off").gameObject.SetActive(true);
                        }
                    }
                    PetDuplicateCheck();
                }
                else
                {
                    bool TopToggle = SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().value;
                    if (TopToggle)
                    {
                        // The loop body runs with j = 0 and then breaks, so the chosen pet takes
                        // the single slot whether or not it was already filled.
                        for (int j = 0; j < firstPetAtkTeam.Length; j++)
                        {
                            UISprite spritpp = icon.transform.FindChild("Check").GetComponent<UISprite>();
                            // FirstAtkTeamPetSprite and SecondAtkTeamPetSprite hold the Check
                            // sprites recorded when saved pets were restored. If this pet's sprite
                            // was recorded for the other team, that record is cleared before
                            // ResetAtkCheckSprite receives the sprite and the toggle state.
                            if (spritpp == SecondAtkTeamPetSprite)
                            {
                                SecondAtkTeamPetSprite = null;
                            }

                            ResetAtkCheckSprite(spritpp, TopToggle);
                            firstPetAtkTeam[j] = info;
                            SetPetIcon(SetAttackerPopup.FindChild("Left/first/pets/" + (j + 1)).GetChild(0).gameObject, info);

                            spritpp.gameObject.SetActive(true);
                            // As with heroes, white marks the first team and the DefineClass color
                            // marks the second.
                            spritpp.color = Color.white;

                            PetDuplicateCheck();
                            break;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < secondPetAtkTeam.Length; j++)
                        {
                            UISprite spritpp = icon.transform.FindChild("Check").GetComponent<UISprite>();
                            if (spritpp == FirstAtkTeamPetSprite)
                            {
                                FirstAtkTeamPetSprite = null;
                            }

                            ResetAtkCheckSprite(spritpp, TopToggle);
                            secondPetAtkTeam[j] = info;
                            SetPetIcon(SetAttackerPopup.FindChild("Left/second/pets/" + (j + 1)).GetChild(0).gameObject, info);

                            spritpp.gameObject.SetActive(true);
                            spritpp.color = DefineClass.getColor(246, 147, 22, 255);

                            PetDuplicateCheck();
                            break;
                        }
                    }
                }
                // The pet arrays are written into saveData and stored on every pet click, just
                // like the hero arrays.
                saveData.firstPetAtkTeam = firstPetAtkTeam;
                saveData.secondPetAtkTeam = secondPetAtkTeam;
                SaveGuildWarData();
            });
        }

        // Reposition runs once after all pet icons are added.
        petgrid.GetComponent<UIGrid>().Reposition();

        // Restores the saved pet teams against the current pet list. Missing pets are dropped from
        // saveData. Each found pet's Check sprite is recorded in FirstAtkTeamPetSprite or
        // SecondAtkTeamPetSprite for the replacement logic in the click handler.
        for (int j = 0; j < saveData.firstPetAtkTeam.Length; j++)
        {
            if (saveData.firstPetAtkTeam[j] != null)
            {
                //왼
                PetCompanion search = listp.Find(row => row.manidx == saveData.firstPetAtkTeam[j].manidx);

                if (search == null)
                {
                    //영웅을 가진사람이 없을경우는 모르지만 그런데도 팀이 등록되어있다면
                    //팀등록해제
                    saveData.firstPetAtkTeam[j] = null;
                    continue;
                }
                for (int k = 0; k < petgrid.childCount; k++)
                {
                    if (petgrid.GetChild(k).name == search.manidx.ToString())
                    {
                        firstPetAtkTeam[j] = search;
                        SetPetIcon(SetAttackerPopup.FindChild("Left/first/pets/" + (j + 1)).GetChild(0).gameObject, search);

                        UISprite sprit = petgrid.GetChild(k).transform.FindChild("Check").GetComponent<UISprite>();
                        sprit.gameObject.SetActive(true);
                        FirstAtkTeamPetSprite = sprit;
                        sprit.color = Color.white;
                    }
                }
            }
        }

        for (int j = 0; j < saveData.secondPetAtkTeam.Length; j++)
        {
            if (saveData.secondPetAtkTeam[j] != null)
            {
                PetCompanion search = listp.Find(row => row.manidx == saveData.secondPetAtkTeam[j].manidx);

                if (search == null)
                {
                    //영웅을 가진사람이 없을경우는 모르지만 그런데도 팀이 등록되어있다면
                    //팀등록해제
                    saveData.secondPetAtkTeam[j] = null;
                    continue;
                }

                for (int k = 0; k < petgrid.childCount; k++)
                {
                    if (petgrid.GetChild(k).name == search.manidx.ToString())
                    {
                        secondPetAtkTeam[j] = search;
                        SetPetIcon(SetAttackerPopup.FindChild("Left/second/pets/" + (j + 1)).GetChild(0).gameObject, search);
                        UISprite sprit = petgrid.GetChild(k).transform.FindChild("Check").GetComponent<UISprite>();
                        sprit.gameObject.SetActive(true);
                        SecondAtkTeamPetSprite = sprit;
                        sprit.color = DefineClass.getColor(246, 147, 22, 255);
                    }
                }
            }
        }

        // As with heroes, the pet fields now share saveData's arrays.
        firstPetAtkTeam = saveData.firstPetAtkTeam;
        secondPetAtkTeam = saveData.secondPetAtkTeam;

        //적 덱정보 펫
        List<DefenceTeamHeroOverviewDesc> penter = defenderInfo.teams.Find(row => row.idx == 1).petList;
        // The defender's pets for team idx 1 fill Right/first/pets. Each entry becomes a temporary
        // PetCompanion, and idx 0 shows as an empty "off" slot.
        for (int i = 0; i < penter.Count; i++)
        {
            Transform listObject = SetAttackerPopup.FindChild("Right/first/pets/" + (i + 1));
            GameObject picon = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            picon.name = Convert.ToString(i);
            picon.transform.FindChild("off/Label").gameObject.SetActive(false);
            if (picon.GetComponent<SoundBtn>() != null)
            {
                Destroy(picon.GetComponent<SoundBtn>());
            }
            GameObject HeroTeamIcon = picon.gameObject;
            PetCompanion chaiang = new PetCompanion();
            chaiang.idx = penter[i].idx;
            chaiang.lv = penter[i].lv;
            chaiang.maxlv = penter[i].maxlv;
            chaiang.entStep = penter[i].elv;

            if (chaiang.idx == 0)
            {
                HeroTeamIcon.transform.FindChild("off").gameObject.SetActive(true);
            }
            else
            {
                SetPetIcon(HeroTeamIcon, chaiang);
            }
        }

        // The defender's pets for team idx 2 fill Right/second/pets the same way.
        List<DefenceTeamHeroOverviewDesc> psecond = defenderInfo.teams.Find(row => row.idx == 2).petList;
        for (int i = 0; i < psecond.Count; i++)
        {
            Transform listObject = SetAttackerPopup.FindChild("Right/second/pets/" + (i + 1));
            GameObject picon = (GameObject)NGUITools.AddChild(listObject.gameObject, heroiconPrefab);
            picon.name = Convert.ToString(i + 1);
            picon.transform.FindChild("off/Label").gameObject.SetActive(false);
            if (picon.GetComponent<SoundBtn>() != null)
            {
                Destroy(picon.GetComponent<SoundBtn>());
            }
            GameObject HeroTeamIcon = picon.gameObject;
            PetCompanion chaiang = new PetCompanion();
            chaiang.idx = psecond[i].idx;
            chaiang.lv = psecond[i].lv;
            chaiang.maxlv = psecond[i].maxlv;
            chaiang.entStep = psecond[i].elv;

            if (chaiang.idx == 0)
            {
                HeroTeamIcon.transform.FindChild("off").gameObject.SetActive(true);
            }
            else
            {
                SetPetIcon(HeroTeamIcon, chaiang);
            }
        }

        //팀에정 확인 버튼
        UIButton btn = SetAttackerPopup.FindChild("bottom/Enter").GetComponent<UIButton>();
        // Enter checks that each hero team has at least one member; if not, it shows localized
        // message 94 and returns. Pet teams may be empty. The packet holds, in order: the player's
        // gidx, the enemy gidx, the defender's accidx, and one list with team 1 then team 2.
        EventDelegate.Set(btn.onClick, delegate ()
        {
            // noteam is set to true as soon as a member is found, so false after the loop means
            // the team is empty.
            bool noteam = false;
            for (int j = 0; j < firstAtkTeam.Length; j++)
            {
                if (firstAtkTeam[j] != null)
                {
                    noteam = true;
                    break;
                }
            }
            if (!noteam)
            {
                OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 94));
                return;
            }

            noteam = false;
            for (int j = 0; j < secondAtkTeam.Length; j++)
            {
                if (secondAtkTeam[j] != null)
                {
                    noteam = true;
                }
            }
            if (!noteam)
            {
                OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 94));
                return;
            }
           
            // packet is a shared field, so it is cleared to drop values left by earlier requests.
            packet.Clear();
            packet.Add(guildWarLobby.myGuildInfo.gidx);
            packet.Add(guildWarLobby.enemyGuildInfo.gidx);
            packet.Add(defenderInfo.accidx);
            List<TeamSquadParameter> teamList = new List<TeamSquadParameter>();
            TeamSquadParameter topteam = new TeamSquadParameter();
            topteam.teamidx = 1;
            List<TeamSquadParameter.TeamNode> firstteamlist = new List<TeamSquadParameter.TeamNode>();
            // Every slot yields a node, filled or not, with a 1-based slotidx. For a first team of
            // [A, null, B, null, null], nodes 1 and 3 carry A's and B's manidx; nodes 2, 4 and 5
            // keep hsidx at its default.
            for(int j=0; j<firstAtkTeam.Length; j++)
            {
                TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
                node.slotidx = j + 1;
                if (firstAtkTeam[j] != null)
                {
                    node.hsidx = firstAtkTeam[j].manidx;
                }
                firstteamlist.Add(node);
            }
            topteam.herolist = firstteamlist;
            List<TeamSquadParameter.TeamNode> firstpetlist = new List<TeamSquadParameter.TeamNode>();
            for (int j = 0; j < firstPetAtkTeam.Length; j++)
            {
                TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
                node.slotidx = j + 1;
                if (firstPetAtkTeam[j] != null)
                {
                    node.hsidx = firstPetAtkTeam[j].manidx;
                }
                firstpetlist.Add(node);
            }
            topteam.petList = firstpetlist;
            teamList.Add(topteam);
            TeamSquadParameter bottomteam = new TeamSquadParameter();
            bottomteam.teamidx = 2;
            // The first-team list variables are reused for the second team. They are given new
            // list instances first, so topteam's lists are not altered.
            firstteamlist = new List<TeamSquadParameter.TeamNode>();
            for (int j = 0; j < secondAtkTeam.Length; j++)
            {
                TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
                node.slotidx = j + 1;
                if (secondAtkTeam[j] != null)
                {
                    node.hsidx = secondAtkTeam[j].manidx;
                }
                firstteamlist.Add(node);
            }
            bottomteam.herolist = firstteamlist;
            firstpetlist = new List<TeamSquadParameter.TeamNode>();
            for (int j = 0; j < secondPetAtkTeam.Length; j++)
            {
                TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
                node.slotidx = j + 1;
                if (secondPetAtkTeam[j] != null)
                {
                    node.hsidx = secondPetAtkTeam[j].manidx;
                }
                firstpetlist.Add(node);
            }
            bottomteam.petList = firstpetlist;
            teamList.Add(bottomteam);
            packet.Add(teamList);

            // The defender is kept in enemyDefenceTeamInfo before the request is sent.
            enemyDefenceTeamInfo = defenderInfo;
            GuildWarUINetwork(PacketType.WGW_StartCombatInGuildWarRequestParameter, packet);
            ManagerCS.instance.DoesNotSupportMultiTouch(btn);
        });

        // Resetting to None means selectAtkTabState always receives a changed state, so the hero
        // tab is selected on each open whatever tab was active before.
        _AtkTabState = eTabState.None; //무조건 초기화 시켜서 이벤트 강제 발생시켜보자 
        selectAtkTabState(eTabState.Hero, SetAttackerPopup);

        UIEventTrigger eventTrigger = SetAttackerPopup.FindChild("bottom/hero_tab").GetComponent<UIEventTrigger>();
        // The tab triggers and the two buttons below are bound with EventDelegate.Set, which
        // replaces existing handlers, so reopening the popup leaves one handler each.
        eventTrigger.onClick.Clear();
        EventDelegate.Set(eventTrigger.onClick, delegate () {
            selectAtkTabState(eTabState.Hero, SetAttackerPopup);
        });

        UIEventTrigger eventTrigger2 = SetAttackerPopup.FindChild("bottom/pet_tab").GetComponent<UIEventTrigger>();
        eventTrigger2.onClick.Clear();
        EventDelegate.Set(eventTrigger2.onClick, delegate () {
            selectAtkTabState(eTabState.Pet, SetAttackerPopup);
        });

        btn = SetAttackerPopup.FindChild("bottom/teambuff").GetComponent<UIButton>();
        // The team buff button opens OpenAttackTeamBuffPopup.
        EventDelegate.Set(btn.onClick, OpenAttackTeamBuffPopup);

        btn = SetAttackerPopup.FindChild("top/Backbtn").GetComponent<UIButton>();
        // The back button calls SelectCloseBtn.
        EventDelegate.Set(btn.onClick, SelectCloseBtn);
    }
}
