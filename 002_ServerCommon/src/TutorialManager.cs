/*
 * Drives the game's tutorials: StartTutorial checks whether a tutorial may run, records it as
 * CurrentTutorial and either sends a start request to the server or, for the in-game basic play,
 * builds its dungeon locally. Each network reply handler only parses the JSON into a result field
 * and raises a private flag. Update polls every flag each frame, and the matching *Update method
 * applies the reply to the shared tutoriallist and lobby data, then calls ActiveTutorial to play
 * the tutorial's story. A failed reply resets CurrentTutorial to None so a later StartTutorial
 * call can try again.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;
using UnityEngine;

/// <summary>
/// Used as a scene-surviving singleton through instance, so tutoriallist and CurrentTutorial are
/// shared state for every caller.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	private static TutorialManager s_Instance;

	/// <summary>
	/// Progress rows keyed by idx, which holds a TutorialID cast to int. The lookups below use
	/// List.Find and write to the row it returns, so a missing idx gives null and the write throws
	/// NullReferenceException.
	/// </summary>
	public List<TutorialStatusDesc> tutoriallist = new List<TutorialStatusDesc>();
	/// <summary>
	/// Holds TutorialID.None while no tutorial runs. StartTutorial refuses to start another until
	/// this is None again.
	/// </summary>
	public TutorialID CurrentTutorial;

	public int SaveIdx;
	public int SaveMaxIdx;
	public List<ScenarioEventScript> SaveStory;
	public BattleManager _BattleManager;
	/// <summary>
	/// When true, CheckTutorial reports every tutorial as done, so StartTutorial never starts one.
	/// </summary>
	public bool bSkip = false;
	/// <summary>
	/// When true, CheckBattleTutorial returns at once without storing the battle manager or
	/// starting a story.
	/// </summary>
	public bool bHold = false;

	bool bEquip = false;
	public StartEquipTutorialResultParameter StartEquipTutorial;

	bool bEnchat = false;
	/// <summary>
	/// Sent as the only request argument when the EnchatingHero tutorial starts.
	/// </summary>
	public int EnchatIdx = 0;
	public StartEnchantingHeroTutorialResultParameter StartEnchantingHeroTutorial;

	bool bFusion = false;
	public StartCompositionHeroTutorialResultParameter StartCompositionHeroTutorial;

	bool bCraft = false;
	public StartEquipCraftingTutorialResultParameter StartEquipCraftingTutorial;

	bool bPickHero = false;
	public StartPickRandomHeroByGemTutorialResultParameter StartPickRandomHeroByGemTutorial;

	bool bInGameBasic = false;
	public StartInGameBasicPlayTutorialResultParameter StartInGameBasicPlayTutorial;

	bool bTower = false;
	public StartTowerRushFirstTutorialResultParameter StartTowerRushFirstTutorial;

	bool bDefault = false;
	public StartCommonTutorialsResultParameter StartCommonTutorial;

	public bool BossDeath = false;

	public enum ObjectType
	{
		/// <summary>
		/// Button is set equal to NONE, so both are 0 and the numbering goes on from there:
		/// WaitChangeUI is 1, Icon 2, and so on up to Tween at 9.
		/// </summary>
		NONE = 0,
		Button = NONE,	// a plain button: a click goes on to the next step
		WaitChangeUI,
		Icon,
		NoneDestroy,
		BattleStart,
		Trigger,
		ChangeScale,
		BattleStart2,
		Toggle,
		Tween
	}
	public static TutorialManager instance
	{
		// Looks first for an existing component in the scene. Only if none is found does it create
		// a new GameObject that DontDestroyOnLoad keeps alive across scene loads.
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
			}

			if (s_Instance == null)
			{
				GameObject obj = new GameObject("TutorialManager");
				s_Instance = obj.AddComponent(typeof(TutorialManager)) as TutorialManager;
				DontDestroyOnLoad(obj);
			}
			return s_Instance;
		}
	}
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Each call below does nothing unless its reply flag was raised since the last frame, so
		// at most one pass runs per reply.
		EquipUpdate();
		EnchatUpdate();
		FusionUpdate();
		CraftUpdate();
		PickHeroUpdate();
		TowerUpdate();
		DefaultUpdate();
    }

	void NetEquipDlg(ref string p)
	{
		// Runs as the network callback. It only stores the parsed reply and raises the flag, and
		// EquipUpdate does the rest on the next Update.
		StartEquipTutorial = JsonConvert.DeserializeObject<StartEquipTutorialResultParameter>(p);
		bEquip = true;
	}

	void EquipUpdate()
	{
		if(bEquip)
		{
			// The flag is cleared before anything else, so the reply is handled once even if a
			// later step throws.
			bEquip = false;
			// A true result lets the reply be applied. False puts CurrentTutorial back to None so
			// the tutorial can be requested again.
			if(NetworkCS.CheckNetworkError())
			{
				UIController controller = GameObject.Find("UIObject").GetComponent<UIController>();
				for(int i = 0; i < StartEquipTutorial.addEquipItemList.Count; ++i)
				{
					// Granted equipment is appended to the lobby item list without any duplicate
					// check.
					controller.GetEnterLobby.items.Add(StartEquipTutorial.addEquipItemList[i]);
				}
				instance.tutoriallist.Find(row => row.idx == StartEquipTutorial.updateinfo.idx).bDone = StartEquipTutorial.updateinfo.bDone;
				instance.tutoriallist.Find(row => row.idx == StartEquipTutorial.updateinfo.idx).progress = StartEquipTutorial.updateinfo.progress;

				instance.ActiveTutorial(TutorialID.Equip);
				// Any open character detail view is closed before switching to the EquipEX screen.
				if (controller.UIStorageObject.CharactorDetail.activeInHierarchy)
				{
					controller.UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>().CloseBtn();
				}
				controller.ChangeUI(UIState.EquipEX);
			}
			else
			{
				instance.CurrentTutorial = TutorialID.None;
			}
		}
	}

	void NetEnchatDlg(ref string p)
	{
		StartEnchantingHeroTutorial = JsonConvert.DeserializeObject<StartEnchantingHeroTutorialResultParameter>(p);
		bEnchat = true;
	}

	void EnchatUpdate()
	{
		if (bEnchat)
		{
			bEnchat = false;
			if (NetworkCS.CheckNetworkError())
			{
				instance.tutoriallist.Find(row => row.idx == StartEnchantingHeroTutorial.updateinfo.idx).bDone = StartEnchantingHeroTutorial.updateinfo.bDone;
				instance.tutoriallist.Find(row => row.idx == StartEnchantingHeroTutorial.updateinfo.idx).progress = StartEnchantingHeroTutorial.updateinfo.progress;
				// Each granted raw hero is passed to UIController.GetHero before the tutorial
				// story starts and the UI switches to PowerUP.
				for (int i = 0; i < StartEnchantingHeroTutorial.addRawHeros.Count; ++i)
				{
					GameObject.Find("UIObject").GetComponent<UIController>().GetHero(StartEnchantingHeroTutorial.addRawHeros[i]);
				}
				instance.ActiveTutorial(TutorialID.EnchatingHero);
				GameObject.Find("UIObject").GetComponent<UIController>().UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>().CloseBtn();
                GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.PowerUP);
            }
			else
			{
				instance.CurrentTutorial = TutorialID.None;
			}
		}
	}

	void NetFusionDlg(ref string p)
	{
		StartCompositionHeroTutorial = JsonConvert.DeserializeObject<StartCompositionHeroTutorialResultParameter>(p);
		bFusion = true;
	}

	void FusionUpdate()
	{
		if (bFusion)
		{
			bFusion = false;
			if (NetworkCS.CheckNetworkError())
			{
				instance.tutoriallist.Find(row => row.idx == StartCompositionHeroTutorial.updateinfo.idx).bDone = StartCompositionHeroTutorial.updateinfo.bDone;
				instance.tutoriallist.Find(row => row.idx == StartCompositionHeroTutorial.updateinfo.idx).progress = StartCompositionHeroTutorial.updateinfo.progress;
				for (int i = 0; i < StartCompositionHeroTutorial.addRawHeros.Count; ++i)
				{
					GameObject.Find("UIObject").GetComponent<UIController>().GetHero(StartCompositionHeroTutorial.addRawHeros[i], false);
				}
				instance.ActiveTutorial(TutorialID.CompositionHero);
				// Selects the first granted hero, so addRawHeros must hold at least one entry or
				// indexing [0] throws.
				GameObject.Find("UIObject").GetComponent<UIController>().CurrentSelectIdx = StartCompositionHeroTutorial.addRawHeros[0].idx;
				GameObject.Find("UIObject").GetComponent<UIController>().CurrentSelectUIdx = StartCompositionHeroTutorial.addRawHeros[0].manidx;
				GameObject.Find("UIObject").GetComponent<UIController>().UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>().CloseBtn();
                GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.Fusion);
            }
			else
			{
				instance.CurrentTutorial = TutorialID.None;
			}
		}
	}

	void NetCraftDlg(ref string p)
	{
		StartEquipCraftingTutorial = JsonConvert.DeserializeObject<StartEquipCraftingTutorialResultParameter>(p);
		bCraft = true;
	}

	void CraftUpdate()
	{
		if (bCraft)
		{
			bCraft = false;
			if (NetworkCS.CheckNetworkError())
			{
				UIController controller = GameObject.Find("UIObject").GetComponent<UIController>();

				instance.tutoriallist.Find(row => row.idx == StartEquipCraftingTutorial.updateinfo.idx).bDone = StartEquipCraftingTutorial.updateinfo.bDone;
				instance.tutoriallist.Find(row => row.idx == StartEquipCraftingTutorial.updateinfo.idx).progress = StartEquipCraftingTutorial.updateinfo.progress;

				for (int i = 0; i < StartEquipCraftingTutorial.addCraftMaterialList.Count; ++i)
				{
					// Merges granted materials by idx. For example, an existing idx 5 with cnt 3
					// plus a grant of idx 5 with cnt 2 leaves cnt 5, while an idx not yet held is
					// appended as a new entry.
					if (controller.GetEnterLobby.CraftMaterialList.Find(row => row.idx == StartEquipCraftingTutorial.addCraftMaterialList[i].idx) != null)
					{
						controller.GetEnterLobby.CraftMaterialList.Find(row => row.idx == StartEquipCraftingTutorial.addCraftMaterialList[i].idx).cnt += StartEquipCraftingTutorial.addCraftMaterialList[i].cnt;
					}
					else
					{
						controller.GetEnterLobby.CraftMaterialList.Add(StartEquipCraftingTutorial.addCraftMaterialList[i]);
					}
				}

				instance.ActiveTutorial(TutorialID.EquipCrafting);
				PopupManager.instance.MakeMakeItemPopup();
			}
			else
			{
				instance.CurrentTutorial = TutorialID.None;
			}
		}
	}

	void NetPickHeroDlg(ref string p)
	{
		StartPickRandomHeroByGemTutorial = JsonConvert.DeserializeObject<StartPickRandomHeroByGemTutorialResultParameter>(p);
		bPickHero = true;
	}

	void PickHeroUpdate()
	{
		if (bPickHero)
		{
			bPickHero = false;
			if (NetworkCS.CheckNetworkError())
			{
				UIController controller = GameObject.Find("UIObject").GetComponent<UIController>();

				instance.tutoriallist.Find(row => row.idx == StartPickRandomHeroByGemTutorial.updateinfo.idx).bDone = StartPickRandomHeroByGemTutorial.updateinfo.bDone;
				instance.tutoriallist.Find(row => row.idx == StartPickRandomHeroByGemTutorial.updateinfo.idx).progress = StartPickRandomHeroByGemTutorial.updateinfo.progress;

				// The Hero tab is reserved before ChangeUI2 opens the Shop, so the shop opens on
				// that tab.
				controller.ReserveMenu = RenewalStoreUI.eStoreTabType.Hero;
				controller.ChangeUI2(UIState.Shop, false);

				instance.ActiveTutorial(TutorialID.PickRandomHeroByGem);
            }
			else
			{
				instance.CurrentTutorial = TutorialID.None;
			}
		}
	}

	void StartFirstGameTutorial()
	{
		// Marks InGameBasicPlay as done with progress 1 locally, with no server request, so
		// CheckTutorial will report it complete from then on.
		for (int i = 0; i < instance.tutoriallist.Count; ++i)
		{
			if (instance.tutoriallist[i].idx == (int)(TutorialID.InGameBasicPlay))
			{
				instance.tutoriallist[i].bDone = true;
				instance.tutoriallist[i].progress = 1;
			}
		}

		// The tutorial dungeon, boss and rewards come from BasicTutorialDungeonData rather than
		// from a server reply.
		BasicTutorialDungeonData data = new BasicTutorialDungeonData();
		data.Init();
		ServerCommon.StartDungeonResultParameter msg = data.GetDungeonData();

		ManagerCS.instance.dticket = msg.dticket;
		ManagerCS.instance.clrcode = msg.clrcode;

		ManagerCS.instance.Recv_TutorialDungeonInfo(msg, data.GetBossData());
		ManagerCS.instance.Recv_TutorialPlayerDataInfo(msg);
		ManagerCS.instance.Recv_TutorialRewardDataInfo(msg);

		ManagerCS.instance.InitInGameSetting(GAME_TYPE.ADVENTURE_GAME_TYPE);
		ManagerCS.instance.IsAutoMoveMode = false;
		ManagerCS.instance.IsAutoSkillMode = true;
		ManagerCS.instance.bUsedHeroExpPotion = false;
		ManagerCS.instance.bUsedPlayerExpPotion = false;

		// Buff value 1 sets the hero potion flag and value 2 sets the player potion flag. Both
		// flags stay false when the list is empty.
		if (msg.playerbufflist.Count > 0)
		{
			ManagerCS.instance.bUsedHeroExpPotion = msg.playerbufflist.Find(row => (int)(row.value) == 1) != null ? true : false;
			ManagerCS.instance.bUsedPlayerExpPotion = msg.playerbufflist.Find(row => (int)(row.value) == 2) != null ? true : false;
		}

		// Loads the first scene in SceneInfo_List as the tutorial level.
		StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName));
	}

	void NetTowerDlg(ref string p)
	{
		StartTowerRushFirstTutorial = JsonConvert.DeserializeObject<StartTowerRushFirstTutorialResultParameter>(p);
		bTower = true;
	}

	void TowerUpdate()
	{
		if (bTower)
		{
			bTower = false;
			if (NetworkCS.CheckNetworkError())
			{
				instance.tutoriallist.Find(row => row.idx == StartTowerRushFirstTutorial.updateinfo.idx).bDone = StartTowerRushFirstTutorial.updateinfo.bDone;
				instance.tutoriallist.Find(row => row.idx == StartTowerRushFirstTutorial.updateinfo.idx).progress = StartTowerRushFirstTutorial.updateinfo.progress;

				instance.ActiveTutorial(TutorialID.TowerRush);
			}
			else
			{
				instance.CurrentTutorial = TutorialID.None;
			}
		}
	}

	void NetDefaultDlg(ref string p)
	{
		StartCommonTutorial = JsonConvert.DeserializeObject<StartCommonTutorialsResultParameter>(p);
		bDefault = true;
	}

	/// <summary>
	/// Unlike the other handlers, this one starts the story before updating the tutoriallist row,
	/// and it takes the tutorial id from the reply's updateinfo.idx.
	/// </summary>
	void DefaultUpdate()
	{
		if (bDefault)
		{
			bDefault = false;
			if (NetworkCS.CheckNetworkError())
			{
				instance.ActiveTutorial((TutorialID)StartCommonTutorial.updateinfo.idx);

				instance.tutoriallist.Find(row => row.idx == StartCommonTutorial.updateinfo.idx).bDone = StartCommonTutorial.updateinfo.bDone;
				instance.tutoriallist.Find(row => row.idx == StartCommonTutorial.updateinfo.idx).progress = StartCommonTutorial.updateinfo.progress;
			}
			else
			{
				instance.CurrentTutorial = TutorialID.None;
			}
		}
	}

	/// <summary>
	/// Returns true when the tutorial should not run: skipping is on, no progress rows are loaded,
	/// the row has bDone set, or its progress is 1. A target id with no row makes Find return null
	/// and throws.
	/// </summary>
	public bool CheckTutorial(ServerCommon.Tutorials.TutorialID list)
	{
		if (bSkip)
			return true;

		int target = (int)list;
		if (tutoriallist.Count <= 0)
		{
			return true;
		}

		bool BDone = tutoriallist.Find(row => row.idx == target).bDone;
		if (tutoriallist.Find(row => row.idx == target).progress == 1)
			BDone = true;

		return BDone;
	}

	/// <summary>
	/// Stores the battle manager and, for the three tutorials that run inside battle, starts their
	/// story. The result is always false.
	/// </summary>
	public bool CheckBattleTutorial(BattleManager _Battle)
	{
		if (bHold)
			return false;

		_BattleManager = _Battle;

		if (CurrentTutorial == TutorialID.ScenarioMode)
		{
			StoryBoard.instance.StartStory(10002, "tutorial", null, true);
		}
		else if (CurrentTutorial == TutorialID.TowerRush)
		{
			StoryBoard.instance.StartStory(10010, "tutorial", null, true);
		}
		else if(CurrentTutorial == TutorialID.InGameBasicPlay)
		{
			StoryBoard.instance.StartStory(10000, "tutorial", null, false);
		}
		return false;
	}

	public void StartTutorial(TutorialID StartType, CallbackDelegate callback = null)
	{
		// Only one tutorial runs at a time, and one that CheckTutorial reports as complete is not
		// started.
		if (instance.CurrentTutorial != TutorialID.None)
			return;

		if (instance.CheckTutorial(StartType))
			return;

		CurrentTutorial = StartType;
		// AutoCombat needs the selected stage to be at least three past WorldMapStartIdx and an
		// adventure game. If WorldMapStartIdx were 100, stage 102 would be refused and 103
		// accepted. A refusal resets CurrentTutorial so the call leaves no trace.
		if(StartType == TutorialID.AutoCombat)
		{
			if(ManagerCS.instance.SelectStageIdx < (int)DefineClass.WorldMapStartIdx + 3)
			{
				CurrentTutorial = TutorialID.None;
				return;
			}
			if (ManagerCS.instance.GameType != GAME_TYPE.ADVENTURE_GAME_TYPE)
			{
				CurrentTutorial = TutorialID.None;
				return;
			}
			ManagerCS.instance.IsAutoMoveMode = false;
		}

		if (StartType == TutorialID.StartLeadShopButtonTouch)
		{
			if (ManagerCS.instance.GameType != GAME_TYPE.ADVENTURE_GAME_TYPE)
			{
				CurrentTutorial = TutorialID.None;
				return;
			}
		}

		if (StartType == TutorialID.InGameBasicPlay)
		{
			// Sends a TutorialComplete tracking event as soon as the basic play tutorial begins.
			C2SModule.Parameter param = new C2SModule.Parameter();
			param["event"] = "TutorialComplete";
			C2SModule.Error err;
			C2SModule.Tracker.SendEvent(param, out err);
		}

		// Stored for ActiveTutorial, whose story-end callback invokes it. A later StartTutorial
		// call overwrites it.
		mCachedCallback = callback;

		switch (StartType)
		{
			case TutorialID.Equip:
				// Each case pairs a request packet with the handler that parses its reply. Only
				// EnchatingHero and the default case send arguments.
				NetworkCS.instance.Connect(PacketType.StartEquipTutorialRequestParameter, null, NetEquipDlg);
				break;
			case TutorialID.EnchatingHero:
				List<object> list = new List<object>();
				list.Add(EnchatIdx);
				NetworkCS.instance.Connect(PacketType.StartEnchantingHeroTutorialRequestParameter, list, NetEnchatDlg);
				break;
			case TutorialID.CompositionHero:
				NetworkCS.instance.Connect(PacketType.StartCompositionHeroTutorialRequestParameter, null, NetFusionDlg);
				break;
			case TutorialID.EquipCrafting:
				NetworkCS.instance.Connect(PacketType.StartEquipCraftingTutorialRequestParameter, null, NetCraftDlg);
				break;
			case TutorialID.PickRandomHeroByGem:
				NetworkCS.instance.Connect(PacketType.StartPickRandomHeroByGemTutorialRequestParameter, null, NetPickHeroDlg);
				break;
			case TutorialID.InGameBasicPlay:
				StartFirstGameTutorial();
				break;
			case TutorialID.TowerRush:
				NetworkCS.instance.Connect(PacketType.StartTowerRushFirstTutorialRequestParameter, null, NetTowerDlg);
				break;
			default:
				// Every tutorial without its own case goes to the common request, with the
				// TutorialID itself as the argument.
				List<object> defaultTuto = new List<object>();
				defaultTuto.Add(StartType);
				NetworkCS.instance.Connect(PacketType.StartCommonTutorialsRequestParameter, defaultTuto, NetDefaultDlg);
				break;
		}
	}

	public delegate void CallbackDelegate();
	CallbackDelegate mCachedCallback;

	/// <summary>
	/// Plays the story for a tutorial and runs the cached callback when that story ends.
	/// </summary>
	public void ActiveTutorial(TutorialID id)
	{
		int[] StoryList = new int[]{
		10000, 10001, 10002, 10005, 10004, 10003, 10006, 10007, 10008, 10009,
		10010, 10011, 10012, 0, 0, 10016, 10014, 10015, 10017, 10018,
		10019, 10020, 0, 10021, 10022, 10023, 10024, 10025, 10026, 10027,
		10028, 10029, 10030, 10031, 10032, 10033, 10034, 10035, 0, 10036,
		10037, 10038, 10039, 10040, 10041, 10042, 10043, 10044, 10045, 10046,
		10047, 10048, 10049, 10050, 10051, 10052, 10053, 10054, 10055, 10056,
		10057, 10058, 10059, 10060, 10061, 10062, 10063
};
		// The table is indexed by the id's integer value minus one, so an id of value 3 reads the
		// third entry. A value of 0 or above the table's 67 entries throws
		// IndexOutOfRangeException.
		int tutoStoryIdx = StoryList[(int)id - 1];
		Debug.LogWarning("Tutorial Active : " + id);
		if (id == TutorialID.ScenarioExpention_1)
		{
			// Only this tutorial clears CurrentTutorial when its story ends. For every other id,
			// CurrentTutorial stays set, and StartTutorial stays blocked, until it is set back to
			// None.
			StoryBoard.instance.StartStory(tutoStoryIdx, "new_world", () =>
			{
				if (mCachedCallback != null)
				{
					mCachedCallback();
				}
				CurrentTutorial = TutorialID.None;
			}, false);
		}
		else
		{
			StoryBoard.instance.StartStory(tutoStoryIdx, "tutorial", () => {
				if (mCachedCallback != null)
				{
					mCachedCallback();
				}
			}, false);
		}
	}

	public void PauseInGame(bool tf)
	{
		// The battle manager is found by object name when none was stored through
		// CheckBattleTutorial. If none exists, the call does nothing.
		if (_BattleManager == null)
		{
			if (GameObject.Find("BattleManager") != null)
				_BattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
			else
				return;
		}

		_BattleManager.PauseTutorialObjects(tf);
	}

	public void DestroyInstance()
	{
	}

	public void EndTutorial(TutorialID _tutorialid)
	{
		// Ignored unless the given id is the tutorial currently running.
		if (CurrentTutorial != _tutorialid)
			return;

		StoryBoard.instance.EndTutorial();
	}
}
