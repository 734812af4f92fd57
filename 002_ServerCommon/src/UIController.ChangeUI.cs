/*
 * Switches the lobby between screens and keeps the data that screens share in step. Each call
 * resets the listed hero and pet state codes to 0, lets the outgoing screen save or reset itself,
 * and records the outgoing state in the PreState history unless a flag suppresses it. A switch on
 * the target state then builds that screen from its prefab, or reuses a stored object, and passes
 * it the current hero or pet selection. Afterwards the finance controller is taken from the new
 * screen or from the main lobby's top bar and filled from NetworkCS data. The guide quest object
 * is shown or hidden, MakePop starts, a pending boss raid notice is shown, and any pending
 * changedlg callback runs once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Guild;
using ServerCommon.Pets;
using Newtonsoft.Json;
using System.Linq;

public partial class UIController : MonoBehaviour
{
	#region UI Change
	/// <summary>
	/// For hero screens, param holds a boxed int idx at [0] and a boxed long manidx at [1]. When
	/// param is null, most hero and pet cases build it from the stored current selection, so a
	/// screen can be reopened without arguments. bPassStack true keeps the outgoing state out of
	/// PreState.
	/// </summary>
	public void ChangeUI(UIState _state, List<object> param = null, bool bPassStack = false)
	{
		// GetEnterLobby is null until lobby data exists, and then both reset loops are skipped.
		if (GetEnterLobby != null)
		{
			for (int i = 0; i < GetEnterLobby.heroes.Count; i++)
			{
				// A hero whose c_state is one of these eight codes is set to 0 on every screen
				// change. Every other code is kept as it is.
				if (GetEnterLobby.heroes[i].c_state == 8 || GetEnterLobby.heroes[i].c_state == 23 ||
				    GetEnterLobby.heroes[i].c_state == 24 || GetEnterLobby.heroes[i].c_state == 6 ||
				    GetEnterLobby.heroes[i].c_state == 7 || GetEnterLobby.heroes[i].c_state == 11 ||
				    GetEnterLobby.heroes[i].c_state == 12 || GetEnterLobby.heroes[i].c_state == 13)
				{
					GetEnterLobby.heroes[i].c_state = 0;
				}
			}

			// This applies the same eight-code reset to the pet list.
			for (int i = 0; i < GetEnterLobby.petList.Count; i++)
			{
				if (GetEnterLobby.petList[i].c_state == 8 || GetEnterLobby.petList[i].c_state == 23 || GetEnterLobby.petList[i].c_state == 24 || GetEnterLobby.petList[i].c_state == 6 || GetEnterLobby.petList[i].c_state == 7 || GetEnterLobby.petList[i].c_state == 11 || GetEnterLobby.petList[i].c_state == 12 || GetEnterLobby.petList[i].c_state == 13)
				{
					GetEnterLobby.petList[i].c_state = 0;
				}
			}
		}

		// State still names the outgoing screen here, because it is only reassigned further down.
		// Leaving EquipEX for one of these six screens saves the current hero first. Leaving it
		// for any other screen does not.
		if (State == UIState.EquipEX)
		{
			if (_state == UIState.Shop || _state == UIState.RuneChange || _state == UIState.RuneFusion
				|| _state == UIState.RuneOptionChange || _state == UIState.RuneUpgrade || _state == UIState.JewelEnchant)
			{
				CurStateObject.GetComponent<EquipEXUI>().SaveCurrentHero();
			}
		}
		else if (State == UIState.TeamManagement)
		{
			// Leaving TeamManagement for any target, including TeamManagement itself, resets every
			// sell mode.
			CurStateObject.GetComponent<NewTeamManagement>().ResetAllSellMode();
		}

        // attrh left top button
        if (_state == UIState.GuildWarLobby || _state == UIState.FriendLobby || _state == UIState.FriendTeamInfo )
        {
            // For these three targets, TopUIObject is shifted 10000 units along x. Every other
            // target puts it back at (0, -32, 0), so the shift lasts only while one of these three
            // screens is current.
            TopUIObject.transform.localPosition = new Vector3(10000f, 0f, 0f);
        }
        else
        {
            TopUIObject.transform.localPosition = new Vector3(0f, -32f, 0f);
        }

        // The DestroyObj coroutine is started before the new screen object is created.
        StartCoroutine(DestroyObj());

		// GameObject.Find only returns an active object with this exact name. If none exists,
		// nothing is destroyed.
		GameObject obj = GameObject.Find("LoadScene");
		if (obj != null)
		{
			Destroy(obj);
		}

        // A pending guide-quest navigation move keeps this transition out of the history. The flag
        // is cleared so that only one ChangeUI call is affected.
        if (GetEnterLobby != null && GetEnterLobby.bNewGuideQuest && RenewalGuideQuestUpdated.instance.bNaviMove)
        {
            bPassStack = true;
            RenewalGuideQuestUpdated.instance.bNaviMove = false;
        }

        // History rules: when bDivideReserve is true, nothing is pushed and IsPop is left
        // untouched. Otherwise IsPop true skips the push and clears IsPop for the next call. IsPop
        // false pushes the outgoing State unless bPassStack is set.
        if (!bDivideReserve)
        {
		    if (!IsPop)
		    {
			    if (!bPassStack)
			    {
                    PreState.Push(State);
			    }
		    }
            else
            {
                IsPop = false;
            }    
		}

        UIState curState = State;
		// LastState keeps the outgoing screen. State is set before the switch, so anything called
		// from the cases already sees the new state.
		LastState = State;
		State = _state;

		switch (_state)
		{
		case UIState.MainLobby:
			{
                // Play is only called when the name differs from this key, so re-entering the main
                // lobby does not restart the music.
                if (SoundBGM.instance.name != "UIBGM_Main_UI")
                {
                    SoundBGM.instance.Play("UIBGM_Main_UI");
                }

                ManagerCS.instance.eLoginState = Login_State.Login;
                // The history is cleared on every main lobby entry, which also drops the state
                // pushed just above, so going back from the main lobby has nothing to return to.
                PreState.Clear();

                // The first entry instantiates the lobby and starts the potion timers from the
                // server's remaining seconds. Later entries only refresh the existing object.
                if (MainLobbyObj == null)
                {
                    MainLobbyObj = Instantiate(Resmanager.Load("UI/Lobby/New_MainLobby", "prefab")) as GameObject;

                    // The main hero is the first hero of the team whose teamidx equals
                    // usingTeamIdx, matched through its hsidx against the heroes' manidx. That
                    // team must exist and list at least one hero.
                    var team = GetEnterLobby.teams.Find(row => row.teamidx == GetEnterLobby.usingTeamIdx);
                    long mainHeroHsidx = team.herolist[0].hsidx;
                    var mainhero = GetEnterLobby.heroes.Find(row => row.manidx == mainHeroHsidx);
                    int mainHeroidx = mainhero.idx;

                    // A buff with no 1 drives HeroPotionTimer and a buff with no 2 drives
                    // PlayerPotionTimer. Both count remainsecs from now, and any other no is
                    // ignored. A second entry with the same no calls Init again with its own
                    // seconds.
                    for (int i = 0; i < GetEnterLobby.playerbufflist.Count; i++)
                    {
                        if (GetEnterLobby.playerbufflist[i].no == 1)
                        {
                            HeroPotionTimer.Init(
                                DateTime.Now,
                                GetEnterLobby.playerbufflist[i].remainsecs
                                );
                        }
                        else if (GetEnterLobby.playerbufflist[i].no == 2)
                        {
                            PlayerPotionTimer.Init(
                                DateTime.Now,
                                GetEnterLobby.playerbufflist[i].remainsecs
                                );
                        }
                    }

                    var lobby = MainLobbyObj.GetComponent<LobbyUI>();

                    lobby.bPlayerBuffUpdate = true;
                    // The icon grid is repositioned when there are no buffs, and again whenever
                    // the premium icon is switched on.
                    if (GetEnterLobby.playerbufflist.Count <= 0)
                    {
                        lobby.FuncBtnIconGrid.Reposition();
                    }
                    if (GetEnterLobby.premiumcabinet.Count > 0)
                    {
                        lobby.PremiumIcon.gameObject.SetActive(true);
                        lobby.FuncBtnIconGrid.Reposition();
                    }
                    
                }
                else
                {
                    RefreshMainLobby();
                    MainLobbyObj.GetComponent<TopUI>().SetLobby();
                }

                // The cached callback is registered again on every main lobby entry, not only on
                // the first one.
                CommonModuleDelegate.SetCachedCallback(MainLobbyObj.GetComponent<LobbyUI>().HiveCallBack);
                // The guild flags are copied into NetworkCS statics. guildInfo must therefore be
                // non-null even when the player has no guild.
                NetworkCS.bGuildJoin = GetEnterLobby.bJoinGuild;
                NetworkCS.iGuildIdx = GetEnterLobby.guildInfo.guildIdx;

                // Without a guild, the activated guild buff list is emptied so that no guild buff
                // carries over.
                if (!GetEnterLobby.bJoinGuild) GetEnterLobby.activatedguildbuffList.Clear();

                if (GetEnterLobby.bMonthOfHero)
                {
                    // When a timer is already running, its TotalSeconds is written back into
                    // monthOfHeroInfo and a fresh CountRef starts from now with that value. If the
                    // old timer reads 3000, remainTimeSecs becomes 3000 and the new timer starts
                    // at 3000, instead of restarting from the value the lobby data first held.
                    if (specialMonthHeroTimer != null)
                    {
                        GetEnterLobby.monthOfHeroInfo.remainTimeSecs = specialMonthHeroTimer.TotalSeconds;
                        specialMonthHeroTimer = new CountRef();
                        specialMonthHeroTimer.Init(
                            DateTime.Now,
                            GetEnterLobby.monthOfHeroInfo.remainTimeSecs
                        );
                    }
                    else
                    {
                        specialMonthHeroTimer = new CountRef();
                        specialMonthHeroTimer.Init(
                            DateTime.Now,
                            GetEnterLobby.monthOfHeroInfo.remainTimeSecs
                        );
                    }
                }
                else
                {
                    // With the month-of-hero flag off, the timer is dropped, so the next time the
                    // flag is on a new timer starts from the lobby data.
                    specialMonthHeroTimer = null;
                }

                StartCoroutine(CheckTutorial());

			    #region New Version
				// LobbyUI.Init runs on every main lobby entry, after the finance, guild and timer
				// state above has been set.
				MainLobbyObj.GetComponent<LobbyUI>().Init();
				OpenMakeItem = false;
				#endregion
			}
			break;
		case UIState.TeamManagement:
		    {
                // Team management reuses a stored object instead of instantiating a prefab.
                // TeamManagementInit makes the full first-time setup happen only once.
                CurStateObject = UIStorageObject.TeamManagement;
                CurStateObject.SetActive(true);

                NewTeamManagement manager = CurStateObject.GetComponent<NewTeamManagement>();

                if (UIStorageObject.TeamManagementInit == false)
                {
                    manager.Init();
                    manager.InitTeamManagement();
                    manager.SetGridState(TeamGridMenu.Hero);

                    UIStorageObject.TeamManagementInit = true;
                }
                else
                {
                    manager.SetTeamState(GetEnterLobby.usingTeamIdx);
                    manager.InitTeamManagement();

                    // Flags left by an earlier screen decide what opens here, checked in this
                    // order: character detail, then pet detail, then the pet grid, and otherwise
                    // the hero grid. Each flag and index is reset after use, so each request is
                    // served once.
                    if (bCharacterDetail)
                    {
                        bCharacterDetail = false;
                        NewCharactorDetail detail = UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>();
                        detail.gameObject.SetActive(true);
                        detail.InitCharactor(DetailmanIdx, false);
                        DetailmanIdx = 0;
                        RenewalGuideQuestUpdated.instance.DeActiveObject();
                    }
                    else if (bPetDetail)
                    {
                        bPetDetail = false;
                        PetDetail detail = UIStorageObject.PetDetail.GetComponent<PetDetail>();
                        detail.gameObject.SetActive(true);
                        detail.InitPet(DetailPetManIdx, false);
                        DetailPetManIdx = 0;
                        RenewalGuideQuestUpdated.instance.DeActiveObject();
                    }
                    else if (_FinaceObject.bGoPetTeamManagement)
                    {
                        _FinaceObject.bGoPetTeamManagement = false;
                        manager.SetGridState(TeamGridMenu.Pet);
                    }
                    else
                    {
                        manager.SetGridState(TeamGridMenu.Hero);
                    }
                }

                // Support slots and the back button are set up on every entry, whether or not this
                // is the first one.
                manager.CalcSupportSlot();
                StartCoroutine(manager.SetBackBtn());
            } break;

            #region MapUI
		case UIState.Adventure:
			{
				// The three adventure states share one prefab and differ only in AdventureUIType,
				// which is set before the instance is created.
				AdventureUIType = AdventureUI.AdventureType.Scenario;
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_Adventure", "prefab")) as GameObject;
			} break;
		case UIState.AwakenSpecialDungeonAdventure:
			{
				AdventureUIType = AdventureUI.AdventureType.AwakenSpecialDungeon;
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_Adventure", "prefab")) as GameObject;
			} break;
		case UIState.SuperAwakenSpecialDungeonAdventure:
			{
				AdventureUIType = AdventureUI.AdventureType.SuperAwakenSpecialDungeon;
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_Adventure", "prefab")) as GameObject;
			} break;
		case UIState.Shop:
			{
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/RenewalStoreUI", "prefab")) as GameObject;
			} break;
		case UIState.WorldMap:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_WorldMap", "prefab")) as GameObject;
			} break;
			#endregion
		#region New Version
		case UIState.PowerUP:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_PowerUP", "prefab")) as GameObject;

				// The fallback param uses the stored selection. param[1] must be a boxed long,
				// because unboxing a boxed int with (long) throws InvalidCastException.
				if (param == null)
				{
					param = new List<object>();

					param.Add(CurrentSelectIdx);
					param.Add(CurrentSelectUIdx);
				}

                // hsidx = serverheroindex,manidx=uniqueIdx
                HeroCompanion hero = GetHeroList.heroes.Find(row => row.manidx == (long)param[1]);
				CurStateObject.GetComponent<NewPowerUPUI>().Init(hero);

				// The stored selection is taken from the hero that was found, so it follows
				// whatever param chose.
				CurrentSelectIdx = hero.idx;
				CurrentSelectUIdx = hero.manidx;
			} break;
		case UIState.SuperPowerUP:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_SuperPowerUP", "prefab")) as GameObject;

				if (param == null)
				{
					param = new List<object>();

					param.Add(CurrentSelectIdx);
					param.Add(CurrentSelectUIdx);
				}

                // The hero is looked up in GetHeroList, not in GetEnterLobby. param[0] must be a
                // boxed int for the model and idx casts.
                HeroCompanion hero = GetHeroList.heroes.Find(row => row.manidx == (long)param[1]);
				SuperPowerUPUI lobby = CurStateObject.GetComponent<SuperPowerUPUI>();

				lobby._ModelViewLeft.MakeSimpleModel((int)param[0], hero.costidx, hero.cosmanidx,
				                                     null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

				lobby.idx = (int)param[0];
				lobby.uidx = (long)param[1];

				// The selection is copied back from the component, so a later call without param
				// reopens the same hero.
				CurrentSelectIdx = lobby.idx;
				CurrentSelectUIdx = lobby.uidx;

				List<long> manidxList = new List<long>();
				manidxList.Add(hero.manidx);

				lobby.Init();
				lobby.CheckSetHero();
			} break;
        case UIState.SpecialPowerUp:
            {
                // This case follows SuperPowerUP step for step, using its own prefab and
                // SpecialPowerUpUI.
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_SpecialPowerUP", "prefab")) as GameObject;

                if (param == null)
                {
                    param = new List<object>();

                    param.Add(CurrentSelectIdx);
                    param.Add(CurrentSelectUIdx);
                }

                HeroCompanion hero = GetHeroList.heroes.Find(row => row.manidx == (long)param[1]);
                SpecialPowerUpUI lobby = CurStateObject.GetComponent<SpecialPowerUpUI>();

                lobby._ModelViewLeft.MakeSimpleModel((int)param[0], hero.costidx, hero.cosmanidx,
                                                     null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

                lobby.idx = (int)param[0];
                lobby.uidx = (long)param[1];

                CurrentSelectIdx = lobby.idx;
                CurrentSelectUIdx = lobby.uidx;

                List<long> manidxList = new List<long>();
                manidxList.Add(hero.manidx);


                lobby.Init();
                lobby.CheckSetHero();
            }
            break;
		case UIState.Fusion:
        {
            CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_Fusion", "prefab")) as GameObject;

            if (param == null)
            {
                param = new List<object>();

                param.Add(CurrentSelectIdx);
                param.Add(CurrentSelectUIdx);
            }

            // Unlike PowerUP, the selection is updated before FusionUI.Init runs.
            HeroCompanion hero = GetHeroList.heroes.Find(row => row.manidx == (long) param[1]);
            CurrentSelectIdx = hero.idx;
            CurrentSelectUIdx = hero.manidx;

            CurStateObject.GetComponent<FusionUI>().Init(hero);
		} break;

		case UIState.FriendManagement:
		{
			CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_FriendManagement", "prefab")) as GameObject;
		} break;
		case UIState.FriendLobby:
		{
			CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_VisitFriend", "prefab")) as GameObject;
			// SetLobby runs right after instantiation, with no arguments from param.
			CurStateObject.GetComponent<FriendLobby>().SetLobby();
		}break;
		case UIState.FriendTeamInfo:
		{
			CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_FriendTeamInfo", "prefab")) as GameObject;
		}break;
		case UIState.Dictionary:
		{
			CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_Dictionary", "prefab")) as GameObject;
		} break;
		case UIState.Battle_Adventure:
		{
			CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_BattleRenewal", "prefab")) as GameObject;
			// Both battle states share one prefab. Only the mode handed to InitBattleMode differs.
			CurStateObject.GetComponent<NewBattleUI>().InitBattleMode(NewBattleUI.BattleModeState.Adventure);
		}break;
		case UIState.Battle_Pvp:
		{
			CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_BattleRenewal", "prefab")) as GameObject;
			CurStateObject.GetComponent<NewBattleUI>().InitBattleMode(NewBattleUI.BattleModeState.Pvp);
		}break;
		case UIState.PostBox:
		{
			CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_PostBox", "prefab")) as GameObject;
		}break;
		case UIState.DefenseLobby:
		{
			CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/DefenceLobby", "prefab")) as GameObject;
		}break;
		case UIState.DefenseWorld:
		{
			CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/Defence", "prefab")) as GameObject;
		}break;
        case UIState.DICE:
            {
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_LuckyDice", "prefab")) as GameObject;
            }break;
#region new content
        case UIState.GuildLobby:
        {
            CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_GuildUILobby", "prefab")) as GameObject;
        }break;
        case UIState.GuildTreasureHunter:
        {
            CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_GuildTreasureHunter", "prefab")) as GameObject;
        }break;
#endregion
         // All four rune states open the same prefab.
         case UIState.RuneFusion:
         case UIState.RuneChange:
         case UIState.RuneOptionChange:
         case UIState.RuneUpgrade:
         {
            CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_RuneChange", "prefab")) as GameObject;
         }break;
        case UIState.GuildWarLobby:
            {
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_GuildWarMap", "prefab")) as GameObject;
            } break;
        case UIState.SpecialDungeon:
            {
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/SpecialDungeonLobbyUI", "prefab")) as GameObject;
            } break;
        case UIState.VortexDungeonLobby:
            {
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/VortexDungeonLobbyUI", "prefab")) as GameObject;
            } break;
        case UIState.DimensionStageReady:
            {
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_DimensionDungeonReady", "prefab")) as GameObject;
            } break;
        case UIState.ExStageReady:
            {
                // param: the dungeon group and the stage's HeroDungonRecord, as the special dungeon hands them over.
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_ExHeroDungeonReady", "prefab")) as GameObject;
                CurStateObject.GetComponent<ExHeroDungeonReadyUI>().SetStageData(param);
            } break;
        case UIState.Awaken:
			{
				CurStateObject = Instantiate(Resmanager.Load ("UI/Lobby/New_Awaken", "prefab")) as GameObject;

				if (param == null)
				{
					param = new List<object>();
					param.Add (CurrentSelectIdx);
					param.Add(CurrentSelectUIdx);
				}

				// No hero lookup is done here: the two ids are handed to AwakenUI as they are,
				// then stored as the current selection.
				AwakenUI lobby = CurStateObject.GetComponent<AwakenUI> ();
				lobby.TargetIdx = (int)param [0];
				lobby.targetmanIdx = (long)param [1];

				CurrentSelectIdx = lobby.TargetIdx;
				CurrentSelectUIdx = lobby.targetmanIdx;

				lobby.Init ();
			} break;
		case UIState.SuperAwaken:
			{
				CurStateObject = Instantiate(Resmanager.Load ("UI/Lobby/New_UltimateAwaken", "prefab")) as GameObject;

				if (param == null)
				{
					param = new List<object>();
					// Super awakening keeps its own selection pair, separate from CurrentSelectIdx
					// and CurrentSelectUIdx.
					param.Add (CurrentSuperAwakeningSelectIdx);
					param.Add(CurrentSuperAwakeningSelectManIdx);
				}

				SuperAwakenUI lobby = CurStateObject.GetComponent<SuperAwakenUI> ();
				lobby.TargetIdx = (int)param [0];
				lobby.TargetmanIdx = (long)param [1];

				CurrentSuperAwakeningSelectIdx = lobby.TargetIdx;
				CurrentSuperAwakeningSelectManIdx = lobby.TargetmanIdx;

				lobby.Init ();
			} break;
		case UIState.EquipEX:
        {
            // A given param overwrites the stored selection. A null param is rebuilt from it, and
            // the selection stays as it was. No Init is called on the new object here.
            if (param == null)
            {
                param = new List<object>();
                param.Add(CurrentSelectIdx);
                param.Add(CurrentSelectUIdx);
            }
            else
            {
                CurrentSelectIdx = (int) param[0];
                CurrentSelectUIdx = (long) param[1];
            }

            CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_EquipEX", "prefab")) as GameObject;

		} break;

		#endregion
        //	Renewal UI
		case UIState.CostumeStore:
		{
			CurStateObject = Instantiate (Resmanager.Load ("UI/Costume/New_Costume", "prefab")) as GameObject;
		}
		break;
        case UIState.AwakeningEquipShop:
        {
            CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_AwakenEquipStore", "prefab")) as GameObject;
		}
		break;
		case UIState.SkewedSpecialDungeonReady:
			{
				CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_SkewedDungeonSetting", "prefab")) as GameObject;
				CurStateObject.GetComponent<SkewedDungeonSetting> ().Init ();
			} break;
		case UIState.BossRaidMenu:
			{
				CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_BossRaidMenuRenewal", "prefab")) as GameObject;
			}
			break;
		case UIState.BossRaidReady:
			{
				CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_BossRaidReady", "prefab")) as GameObject;
			}
			break;
		case UIState.BossRaidTeamSetting:
			{
				CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_BossRaidTeamSetting", "prefab")) as GameObject;
			}
			break;
		case UIState.BossRaidParty:
			{
				CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_BossRaidParty", "prefab")) as GameObject;
			} break;
		case UIState.BossRaidStore:
			{
				CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_BossRaidHeroStore", "prefab")) as GameObject;
			} break;
		case UIState.ArenaMenu:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_ArenaMenu", "prefab")) as GameObject;
			} break;
		case UIState.ArenaDefenseSetting:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_ArenaDefenseSetting", "prefab")) as GameObject;
			}break;
		case UIState.ArenaReady:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_ArenaReady", "prefab")) as GameObject;
			}break;
		case UIState.TestRaidLobby:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/BossRaidLobby", "prefab")) as GameObject;
			} break;
		case UIState.TestRaidRoom:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/BossRaidRoom", "prefab")) as GameObject;
			} break;
		case UIState.HeroMix:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_HeroMixRenewal", "prefab")) as GameObject;
			} break;
		case UIState.HeroMixMaterial:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_HeroMixMaterial", "prefab")) as GameObject;
			} break;
        case UIState.PetPowerUp:
		{
			CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_PetPowerUP", "prefab")) as GameObject;
			
			if (param == null)
			{
				param = new List<object>();
				
				param.Add(CurrentSelectPetIdx);
				param.Add(CurrentSelectPetUIdx);
			}
			
            // Pets are looked up by manidx in GetEnterLobby.petList, and param[1] must be a boxed
            // long.
            PetCompanion pet = GetEnterLobby.petList.Find(row => row.manidx == (long)param[1]);
            CurStateObject.GetComponent<NewPetPowerUPUI>().Init(pet);
			
            CurrentSelectPetIdx = pet.idx;
            CurrentSelectPetUIdx = pet.manidx;
		} break;
		case UIState.PetFusion:
        {
            CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_PetFusion", "prefab")) as GameObject;

            if (param == null)
            {
                param = new List<object>();

                param.Add(CurrentSelectPetIdx);
                param.Add(CurrentSelectPetUIdx);
            }

            // As in Fusion, the pet selection is stored before Init.
            PetCompanion pet = GetEnterLobby.petList.Find(row => row.manidx == (long) param[1]);
            CurrentSelectPetIdx = pet.idx;
            CurrentSelectPetUIdx = pet.manidx;

            CurStateObject.GetComponent<PetFusionUI>().Init(pet);
		} break;
		case UIState.PetLimitUp:
		{
			CurStateObject = Instantiate(Resmanager.Load ("UI/Lobby/PetLimitUp", "prefab")) as GameObject;

			if (param == null)
			{
				param = new List<object>();
				
				param.Add(CurrentSelectPetIdx);
				param.Add(CurrentSelectPetUIdx);
			}
			
			// The pet is looked up three times with the same predicate, so all three calls resolve
			// to the same first match.
			CurStateObject.GetComponent<PetLimitUpUI>().Init(GetEnterLobby.petList.Find(row => row.manidx == (long)param[1]));

			CurrentSelectPetIdx = GetEnterLobby.petList.Find (row => row.manidx == (long)param [1]).idx;
			CurrentSelectPetUIdx = GetEnterLobby.petList.Find (row => row.manidx == (long)param [1]).manidx;
		} break;

		case UIState.LimitMenu:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_WakeUp", "prefab")) as GameObject;

				// A given param replaces the stored reentry data, so a later call with a null
				// param reopens the same hero with the same extras.
				if (param != null)
				{
					ReentryLimitUIDataObj.Clear();
                    ReentryLimitUIDataObj = param;
				}

				// The copy lets RemoveAt(0) strip the hero without shortening the stored list.
				// With [hero, a, b] stored, Init receives hero and [a, b], and the stored list
				// keeps all three. Element 0 must be a HeroCompanion.
				List<object> tempObj = new List<object>(ReentryLimitUIDataObj);
				if (tempObj != null)
				{
					HeroCompanion receivedHeroObj = (HeroCompanion)tempObj[0];
					tempObj.RemoveAt(0);

					CurStateObject.GetComponent<NewLimitUI> ().Init (receivedHeroObj, tempObj);
				}
			}break;

		case UIState.HeroPopularity:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_HeroPopularity", "prefab")) as GameObject;
			} break;
		case UIState.MissionDaily:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_MissionDaily", "prefab")) as GameObject;
			}
			break;
		case UIState.MissionAchieve:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_MissionAchieve", "prefab")) as GameObject;
			}
			break;
		case UIState.GuildShop:
			{
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_GuildShop", "prefab")) as GameObject;
			}
			break;
		#region arena championship
		case UIState.ArenaTournament:
			{
				CurStateObject = Instantiate (Resmanager.Load ("UI/Lobby/New_ArenaTournament", "prefab")) as GameObject;

				// The saved tournament info is passed only when it exists.
				if(EnterArenaTournamentInfo!=null){
					CurStateObject.GetComponent<ArenaChampionship>().InitEnterArenaInfo(EnterArenaTournamentInfo);
				}   

			}break;
		case UIState.ArenaTournamentDefSetting:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_ArenaTournamentSetTeam", "prefab"))as GameObject;
				// Both tournament team screens use ArenaTournamentDefSettingUI. true marks defense
				// setup, false attack setup, and param is passed through unchanged.
				CurStateObject.GetComponent<ArenaTournamentDefSettingUI>().InitTeamSettingUI(true, param);
			}break;
		case UIState.ArenaTournamentAtkSetting:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_ArenaTournamentSetAtkTeam", "prefab"))as GameObject;
                CurStateObject.GetComponent<ArenaTournamentDefSettingUI>().InitTeamSettingUI(false, param);
			}break;
		#endregion
		case UIState.Tower:
			{
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/TowerRenewal", "prefab"))as GameObject;
			}break;
		case UIState.TowerFortress:
			{
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/TowerFortressRenewal", "prefab"))as GameObject;
			}break;
		case UIState.JewelEnchant:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_JewelEnchant", "prefab")) as GameObject;
			} break;
		case UIState.GuildTower:
			{
                CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_GuildTowerUI", "prefab"))as GameObject;
			}break;
		case UIState.GuildTowerBattle:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/GuildTowerBattleUI", "prefab"))as GameObject;
			}break;
		case UIState.EquipItemDecomposition:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_EquipDivide", "prefab"))as GameObject;
			}break;
		case UIState.GrowthRoom:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_GrowthRoomUI", "prefab"))as GameObject;
			}break;
		case UIState.GrowthRoomHeroInfo:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_GrowthRoomHeroInfo", "prefab"))as GameObject;
			}break;
		case UIState.RealTimeArena:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_RealTimeArenaUI", "prefab"))as GameObject;
			}break;
		case UIState.RealTimeArenaStore:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_RealTimeArenaStore", "prefab"))as GameObject;
			}break;
		case UIState.RealTimeArenaHeroSelect:
			{
				CurStateObject = Instantiate(Resmanager.Load("UI/Lobby/New_RealTimeArenaHeroSelect", "prefab"))as GameObject;
			}break;
		}

        // Cases that do not assign CurStateObject leave its earlier value in place. A null value
        // falls back to the finance controller of the main lobby's top bar, which requires
        // MainLobbyObj to exist.
        if (CurStateObject == null)
        {
            _FinaceObject = MainLobbyObj.GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>();
        }
        else
        {
            _FinaceObject = CurStateObject.GetComponent<UIFinaceController>();
        }

        if (ManagerCS.instance.bNewGuideQuest)
        {
            // The guide quest object is created only for these four targets, and only when no
            // detail panel is open, lobby data exists and no storyboard is running. Every other
            // target hides it.
            if (_state == UIState.TeamManagement || _state == UIState.Battle_Adventure || _state == UIState.Battle_Pvp || _state == UIState.WorldMap)
            {
                if (!UIStorageObject.CharactorDetail.activeSelf && !UIStorageObject.PetDetail.activeSelf && GetEnterLobby != null && !ManagerCS.instance.bStartStoryBoard)
                {
                    RenewalGuideQuestUpdated.instance.CreateObject();
                }
            }
            else
            {
                RenewalGuideQuestUpdated.instance.DeActiveObject();
            }	
		}
		
		if (_FinaceObject != null)
		{
            // Finance JSON waiting in tmpFinaceData is parsed into FinaceData once and then
            // cleared, so later calls reuse the parsed object.
            if (!string.IsNullOrEmpty(NetworkCS.tmpFinaceData))
            {
                NetworkCS.FinaceData = JsonConvert.DeserializeObject<FinanceParameter>(NetworkCS.tmpFinaceData);
                NetworkCS.tmpFinaceData = string.Empty;
            }

            _FinaceObject.SetFinace(NetworkCS.FinaceData, false);
			_FinaceObject.SetSpecialFinace(NetworkCS.SpecialFinaceData);
            _FinaceObject.SetArenaTimer(NetworkCS.ArenaFinaceData);
		}
        else
        {
            // When the new screen has no finance controller, the one under this object's TopUI
            // child is used instead, and no data is pushed to it on this call.
            _FinaceObject = transform.FindChild("TopUI").GetComponent<UIFinaceController>();
        }

        if ((int)_state == (int)UIState.MainLobby)
        {
            // The main lobby's top bar is always refreshed separately. When it is also
            // _FinaceObject, it receives the same data twice.
            UIFinaceController lobbyTopUi = MainLobbyObj.GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>();
            lobbyTopUi.SetFinace(NetworkCS.FinaceData, false);
            lobbyTopUi.SetSpecialFinace(NetworkCS.SpecialFinaceData);
            lobbyTopUi.SetArenaTimer(NetworkCS.ArenaFinaceData);
        }

        StartCoroutine(MakePop());

        // The kick notice waits for the next screen change and is shown only once.
        if (bBossRaidKicked)
        {
            bBossRaidKicked = false;
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 51),
                null, null, Vector3.zero, 3f, -1);
        }

        if (changedlg != null)
        {
            // The callback is detached before it runs, so one that sets a new changedlg or calls
            // ChangeUI again is not invoked twice by this call.
            var pendingDlg = changedlg;
            changedlg = null;
            pendingDlg();
        }
	}
	#endregion
}
