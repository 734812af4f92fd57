/*
 * Builds and runs a two-tab NGUI screen: a list of rotating hero dungeon groups with their stages,
 * and a difficulty picker for the second dungeon mode. Start reads the server's enter result from
 * the UI controller, appends extra dungeon records to their rotation groups, loads prefabs, builds
 * both tabs and shows any pending clear-reward popup. Clicking a group on the left fills the stage
 * list on the right; each stage row wires enter buttons, a clear-count gauge with
 * accumulated-reward icons, and popups kept on a stack by MakePopup and ClosePopup. Network
 * requests share the packet list and the revParam field: RevDelegate stores the raw reply and the
 * NetworkRev coroutine polls for it, then deserializes and refreshes. A per-frame countdown closes
 * the open group when its time runs out and opens the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using System.Linq;
using ServerCommon.DataTables;
using ServerCommon.SpecialDungeon;
using System;

public class SpecialDungeonUI : MonoBehaviour {

	/// <summary>
	/// Init reads the state field to choose which tab toggle starts switched on.
	/// </summary>
	public enum eSpecialDungeonState
	{
		SpecialDungeon,
		SkewedDungeon,
	}
	public eSpecialDungeonState state;

	/// <summary>
	/// MakePopup uses these values as indices into PopupPrefabs, so the order of the entries must
	/// match the order of the prefab array.
	/// </summary>
	public enum ePopup
	{
		CLEARREWARD,
		ACCRUEREWARD,
		HELP,
		ACCRUEREWARDRESULT,
	}


	/// <summary>
	/// Values start at 1 so they line up with rotationgroup numbers 1 to 7, which InitDungeonObj
	/// casts to this enum to pick a localized name.
	/// </summary>
	public enum eDungeonGroup
	{
		BRAVERY = 1, DESTINY, COMBAT, TRANSCENDENCE, ORIGIN, EVOLUTION, MIRACLE,
	}

	/// <summary>
	/// Cell width for the clear-reward grid when the rewards come from the extra dungeon table;
	/// CLEARWIDTH is used for the regular table.
	/// </summary>
	const float CLREARDEFWIDTH = 140f;
	const float CLEARWIDTH = 140f;

	/// <summary>
	/// Kept inactive until MoveToTarget has finished positioning the scroll view.
	/// </summary>
	public GameObject EffectCamera;

	private UIController _uiController = null;
	private EnterSpecialDungeonModeResultParameter SpecialDungeonRes;
	
	private GameObject heroDungeonGroupObj;
	private GameObject heroDungeonListObj;

	private GameObject rewardIconObj;

	/// <summary>
	/// Holds the running countdown so InitDungeonObj can stop it before starting another, leaving
	/// at most one countdown active.
	/// </summary>
	IEnumerator groupTimer = null;
	/// <summary>
	/// Rotation group that is currently open; set while building the list, advanced by
	/// SetGroupTimer, and compared in InitStageObj to enable enter buttons.
	/// </summary>
	int OpenDungeonIdx;
	/// <summary>
	/// Group whose stages are shown on the right; 0 means nothing is selected yet, which suppresses
	/// the click sound for the first automatic selection.
	/// </summary>
	int SelectDungeonIdx;

	/// <summary>
	/// True while PopupList holds at least one popup; SelectEscapeBtn uses it to close the top
	/// popup instead of leaving the screen.
	/// </summary>
	private bool bOpenPopup;
	public GameObject[] PopupPrefabs;
	private Stack<Transform> PopupList;
	/// <summary>
	/// Argument list reused by every request and cleared before each one is filled.
	/// </summary>
	List<object> packet;
	/// <summary>
	/// Null means no reply has arrived; RevDelegate sets it and NetworkRev resets it to null after
	/// handling.
	/// </summary>
	string revParam;

	/// <summary>
	/// The merge of extra records must happen before Init, because InitHeroDungeonUI builds the
	/// group list from herodungeonlist.
	/// </summary>
	void Start () {

		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		SpecialDungeonRes = _uiController.EnterSpecialDungeonModeResult;

		// 히어로 던전 개방여부
		bool bOpen = true;
		// When no entry for this subsystem exists, bOpen stays true and the extra records are
		// merged anyway.
		var subsys = _uiController.GetEnterLobby.subsysConList.Find(row => row.id == ProtocolSubSystemID.ExHeroDungeon);
		
		if (subsys != null)
		{
			bOpen = subsys.bOpen;
		}
		if (bOpen)
		{
			// Each extra record is appended to the group whose key equals its rotationgroup;
			// records with no matching group are dropped.
			foreach (var item in SpecialDungeonRes.exdungeonlist.Values)
			{
				foreach (HeroDungonRecord record in item.dungeonlist)
				{
					HeroDungeonGroupInfo groupdata = null;
					if (SpecialDungeonRes.herodungeonlist.ContainsKey(item.rotationgroup))
					{
						groupdata = SpecialDungeonRes.herodungeonlist[item.rotationgroup];
					}
					if (groupdata != null)
					{
						groupdata.dungeonlist.Add(record);
					}
				}
			}
		}
		heroDungeonGroupObj = (GameObject)Resmanager.Load("UI/SpecialDungeon/New_HeroDungeonLeft", "prefab");
		heroDungeonListObj = (GameObject)Resmanager.Load("UI/SpecialDungeon/New_HeroDungeonRight", "prefab");
		rewardIconObj = (GameObject)Resmanager.Load("UI/SpecialDungeon/New_accrueRewardIcon", "prefab");

		// The popup stack must exist before Init, since Init calls CloseAllPopup, which reads
		// PopupList.
		bOpenPopup = false;
		PopupList = new Stack<Transform>();
		packet = new List<object>();
		revParam = null;
		Init();
		// bRemain decides whether the pending clear-reward popup is shown on entry.
		InitExHeroReward(SpecialDungeonRes.clrrewardinfo.bRemain);
		// The back button is rebound one frame later by SetBackBtn.
		StartCoroutine(SetBackBtn());
	}

	/// <summary>
	/// With no popup open, escape does nothing during a tutorial, first consumes a pending chat
	/// escape flag, and otherwise leaves the screen; with popups open it closes only the top one.
	/// </summary>
	public void SelectEscapeBtn()
	{
		if(bOpenPopup == false)
		{

			if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
				return;

			if (_uiController != null && _uiController.GetChatUIEscapeFlag() == true)
			{
				_uiController.SetChatUIEscapeFlag(false);
				return;
			}

			SelectBackBtn();
		}
		else
			ClosePopup();
	}

	void Init()
	{
		CloseAllPopup();
		InitSpecialDungeonUI();
		InitSkewedDungeonUI();

		if (state == eSpecialDungeonState.SpecialDungeon)
			transform.FindChild("main/tab/Hero").GetComponent<UIToggle>().value = true;
		else if (state == eSpecialDungeonState.SkewedDungeon)
			transform.FindChild("main/tab/Hell").GetComponent<UIToggle>().value = true;


	}

	/// <summary>
	/// Copies the last used difficulty into the static NetworkCS.iSkewedDiff, which LeftDiffBtn and
	/// RightDiffBtn then cycle.
	/// </summary>
	void InitSkewedDungeonUI()
	{

		NetworkCS.iSkewedDiff = (int)_uiController.EnterSpecialDungeonModeResult.lastdifficuly;

		UILabel l_count = transform.FindChild("main/HellDungeon/Right/hero_count").GetComponent<UILabel>();
		// Shows heroes not in twistheros over all heroes; for example 30 heroes with 4 listed
		// gives "26/30".
		string txt_count = string.Format("{0}/{1}",_uiController.GetEnterLobby.heroes.Count - _uiController.EnterSpecialDungeonModeResult.twistheros.Count, _uiController.GetEnterLobby.heroes.Count);
		l_count.text = txt_count;

		// With fewer than two active difficulties there is nothing to pick, so the level label is
		// hidden and the info block is moved down to y -150.
		if (_uiController.EnterSpecialDungeonModeResult.activelist.Count < 2)
		{
			transform.FindChild("main/HellDungeon/Left/stage_level").gameObject.SetActive(false);
			transform.FindChild("main/HellDungeon/Left/info").localPosition = new Vector3(0, -150, 0);
		}
		else
		{
			// The localization key grows with difficulty: difficulty 1 reads key 112, difficulty 2
			// reads key 113.
			transform.FindChild("main/HellDungeon/Left/stage_level").GetComponent<UILabel>().text = SSLocalization.Get("specialDungeon", 112 + NetworkCS.iSkewedDiff -1);
		}
	}

	void InitExHeroReward(bool reward)
	{
		if(reward)
		{
			// bRemain is cleared before the popup is made, so the same stored result does not show
			// the popup again; the popup's delete action goes to AskDeleteExReward.
			SpecialDungeonRes.clrrewardinfo.bRemain = false;
			PopupManager.instance.MakeExRewardPopup(SpecialDungeonRes.clrrewardinfo.clrreward, new delegatePopupMessage(AskDeleteExReward));
		}
		else
			return;
	}

	#region HeroSepcialDungeonUI

	void InitSpecialDungeonUI()
	{
		InitHeroDungeonUI();
	}

	void InitHeroDungeonUI()
	{
		// Groups are sorted by rotationgroup so grid order follows the rotation order.
		var dungeonlist = SpecialDungeonRes.herodungeonlist.Values.ToList();
		dungeonlist.Sort(delegate(HeroDungeonGroupInfo a, HeroDungeonGroupInfo b)
		{
			return a.rotationgroup.CompareTo(b.rotationgroup);
		});

		var grid = transform.FindChild("main/HeroDungeon/Left/Scroll View/Grid");
		// Children are destroyed from the last index down so the remaining indices stay valid
		// during the loop.
		for (int i = grid.childCount; i > 0; i--)
		{
			NGUITools.Destroy(grid.GetChild(i - 1).gameObject);
		}

		Transform targetObj = null;

		for (int i = 0; i < dungeonlist.Count; i++)
		{
			HeroDungeonGroupInfo dungeon = dungeonlist[i];
			GameObject obj = NGUITools.AddChild(grid.gameObject, heroDungeonGroupObj);
			InitDungeonObj(obj, dungeon);
			// For an open group the button's onClick is fired by hand; UIButton.current is set
			// first because SelectDungeonBtn reads it, and cleared afterwards. If several groups
			// are open, the last one decides OpenDungeonIdx and the scroll target.
			if (dungeon.bopen)
			{

				OpenDungeonIdx = dungeon.rotationgroup;

				UIButton.current = obj.GetComponent<UIButton>();
				EventDelegate.Execute(obj.GetComponent<UIButton>().onClick);
				UIButton.current = null;
				targetObj = obj.transform;

			}
		}
		StartCoroutine(MoveToTarget(targetObj));
	}

	/// <summary>
	/// Waits one frame so the grid has laid out its children, scrolls by the target's negative y to
	/// bring it into view, then pulls the view back inside the panel bounds.
	/// </summary>
	IEnumerator MoveToTarget(Transform pos)
	{
		var scroll = transform.FindChild("main/HeroDungeon/Left/Scroll View").GetComponent<UIScrollView>();

		yield return null;
		scroll.MoveRelative(new Vector3(0f, -pos.localPosition.y, 0f));
		Bounds b = scroll.bounds;
		Vector3 constraint = scroll.panel.CalculateConstrainOffset(b.min, b.max);
		// Only vertical correction is applied; offsets whose squared length is 0.1 or less are
		// ignored.
		constraint.x = 0;
		if (constraint.sqrMagnitude > 0.1f)
		{
			Vector3 _pos = scroll.transform.localPosition + constraint;
			_pos.x = Mathf.Round(_pos.x);
			_pos.y = Mathf.Round(_pos.y);

			// After ResetPosition the view is moved by the rounded, constrained position so it
			// lands on whole units.
			scroll.ResetPosition();
			scroll.MoveRelative(_pos);
		}
		yield return null;
		// The effect camera is enabled one more frame later, once scrolling is settled.
		EffectCamera.SetActive(true);
	}

	void InitDungeonObj(GameObject obj, HeroDungeonGroupInfo dungeon)
	{
		Transform main = obj.transform;
		// The object is named after its rotation group so RefreshHeroDungeonUI can find it again
		// with FindChild.
		main.name = dungeon.rotationgroup.ToString();
		

		main.FindChild("open").gameObject.SetActive(dungeon.bopen);

		// The effect root, the visible portal and its direct children are put on this layer so the
		// effect camera renders them.
		int effectLayer = LayerMask.NameToLayer("BossCamera_Layer");
		main.FindChild("Effect").gameObject.layer = effectLayer;

		main.FindChild("Effect/Dungeon_img").GetComponent<UISprite>().spriteName = "dungeon_i" + dungeon.rotationgroup;

		// Hides portals potal1 to potal7, then shows the one matching the group; group 3 shows
		// only potal3.
		for (int i = 0; i < 7; i++)
		{
			main.FindChild("Effect/potal" + (i + 1)).gameObject.SetActive(false);
		}
		main.FindChild("Effect/potal" + (dungeon.rotationgroup)).gameObject.SetActive(true);
		main.FindChild("Effect/potal" + (dungeon.rotationgroup)).gameObject.layer = effectLayer;
		GameObject effectObj = null;
		for (int i = 0; i < main.FindChild("Effect/potal" + (dungeon.rotationgroup)).childCount; i++)
		{
			effectObj = main.FindChild("Effect/potal" + (dungeon.rotationgroup)).GetChild(i).gameObject;
			effectObj.layer = effectLayer;
		}

		string name = string.Empty;
		switch ((eDungeonGroup)dungeon.rotationgroup)
		{
			case eDungeonGroup.BRAVERY:
				name = SSLocalization.Format("specialDungeon", 84);//용맹
				break;
			case eDungeonGroup.DESTINY:
				name = SSLocalization.Format("specialDungeon", 85);//운명
				break;
			case eDungeonGroup.COMBAT:
				name = SSLocalization.Format("specialDungeon", 86);//투지
				break;
			case eDungeonGroup.TRANSCENDENCE:
				name = SSLocalization.Format("specialDungeon", 87);//초월
				break;
			case eDungeonGroup.ORIGIN:
				name = SSLocalization.Format("specialDungeon", 88);//근원
				break;
			case eDungeonGroup.EVOLUTION:
				name = SSLocalization.Format("specialDungeon", 89);//진화
				break;
			case eDungeonGroup.MIRACLE:
				name = SSLocalization.Format("specialDungeon", 90);//기적
				break;
		}
		main.FindChild("name").GetComponent<UILabel>().text = name;
		// Only the open group gets a live countdown; closed groups show localized text without the
		// hourglass.
		if (dungeon.bopen)
		{
			if (groupTimer != null)
			{
				StopCoroutine(groupTimer);
			}
			groupTimer = SetGroupTimer(main.FindChild("time").GetComponent<UILabel>(), (int)dungeon.remaintimesec);
			StartCoroutine(groupTimer);
		}
		else
		{
			main.FindChild("time").GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", 63);

			main.FindChild("time/hourglass").gameObject.SetActive(false);
		}

		main.FindChild("select").gameObject.SetActive(false);

		// Set replaces earlier handlers, so a rebuilt object has a single click handler; clicking
		// the group already selected does nothing, and the sound plays only when a previous
		// selection existed.
		EventDelegate.Set(obj.GetComponent<UIButton>().onClick, delegate()
		{
			//stage 정보 : dungonlist[dungeon.rotationgroup].stage순
			if (SelectDungeonIdx == dungeon.rotationgroup)
				return;
			if (SelectDungeonIdx != 0)
				SoundPlay.instance.BtnSoundPlay();

			SelectDungeonIdx = dungeon.rotationgroup;

			SelectDungeonBtn(dungeon.dungeonlist);
		});
	}

	/// <summary>
	/// Counts down remaining seconds using real elapsed time between frames and writes each new
	/// value back to the open group's remaintimesec, so a rebuilt UI resumes from it.
	/// </summary>
	IEnumerator SetGroupTimer(UILabel label, int remaining)
	{
		double second = 0;
		label.transform.FindChild("hourglass").gameObject.SetActive(true);

		DateTime tempTime = DateTime.Now;
		do
		{
			TimeSpan span = new TimeSpan(0, 0, remaining);
			if (label != null)
			{
				// Days are folded into hours: 90061 seconds shows as "25:01:01".
				int hours = span.Days * 24 + span.Hours;
				label.text = string.Format("{0}:{1:00}:{2:00}", hours, span.Minutes, span.Seconds);
			}
			// Elapsed time accumulates in second; with frame gaps of 0.4, 0.4 and 0.3 seconds, the
			// third frame reaches 1.1, removes one second and keeps 0.1. At most one second is
			// removed per frame.
			second += (DateTime.Now - tempTime).TotalSeconds;
			tempTime = DateTime.Now;
			if (second >= 1)
			{
				second--;
				remaining--;
				HeroDungeonGroupInfo openDungeon;
				if (SpecialDungeonRes.herodungeonlist.TryGetValue(OpenDungeonIdx, out openDungeon))
				{
					openDungeon.remaintimesec = remaining;
				}
			}

			yield return null;
		}
		while (remaining > 0);


		HeroDungeonGroupInfo curDungeon = null;
		if (SpecialDungeonRes.herodungeonlist.ContainsKey(OpenDungeonIdx))
		{
			curDungeon = SpecialDungeonRes.herodungeonlist[OpenDungeonIdx];
		}
		// When time runs out the current group is closed and the index moves to the next group,
		// wrapping from 7 back to 1.
		curDungeon.bopen = false;

		OpenDungeonIdx++;
		if (OpenDungeonIdx > 7)
			OpenDungeonIdx = 1;

		curDungeon = null;
		if (SpecialDungeonRes.herodungeonlist.ContainsKey(OpenDungeonIdx))
		{
			curDungeon = SpecialDungeonRes.herodungeonlist[OpenDungeonIdx];
		}
		curDungeon.bopen = true;
		// The newly opened group gets 86400 seconds, 24 hours; RefreshHeroDungeonUI then starts
		// its countdown through InitDungeonObj.
		curDungeon.remaintimesec = 86400;
		RefreshHeroDungeonUI();
	}

	/// <summary>
	/// Reuses the existing group objects instead of recreating them, so the current selection
	/// survives a rotation.
	/// </summary>
	void RefreshHeroDungeonUI()
	{
		var dungeonlist = SpecialDungeonRes.herodungeonlist.Values.ToList();
		dungeonlist.Sort(delegate(HeroDungeonGroupInfo a, HeroDungeonGroupInfo b)
		{
			return a.rotationgroup.CompareTo(b.rotationgroup);
		});

		var grid = transform.FindChild("main/HeroDungeon/Left/Scroll View/Grid");

		for (int i = 0; i < dungeonlist.Count; i++)
		{
			HeroDungeonGroupInfo dungeon = dungeonlist[i];
			GameObject obj = grid.FindChild(dungeon.rotationgroup.ToString()).gameObject;
			InitDungeonObj(obj, dungeon);
			// InitDungeonObj turns every select marker off, so the selected group's marker is
			// restored here and its stage list is rebuilt.
			if (SelectDungeonIdx == dungeon.rotationgroup)
			{
				obj.transform.FindChild("select").gameObject.SetActive(true);
				InitStageList(dungeon.dungeonlist);
			}
		}
	}

	void SelectDungeonBtn(List<HeroDungonRecord> stagelist)
	{
		// Must run inside a click handler, or with UIButton.current set, since the clicked button
		// is taken from it.
		Transform main = UIButton.current.transform;

		//정렬
		stagelist.Sort(delegate(HeroDungonRecord a, HeroDungonRecord b)
		{
			// The list is sorted in place by didx, so the group's stored record list keeps this
			// order afterwards.
			return a.didx.CompareTo(b.didx);
		});

		var grid = transform.FindChild("main/HeroDungeon/Left/Scroll View/Grid");
		//전체 던전 그룹기준 선택된 것 설정
		for (int i = grid.childCount; i > 0; i--)
		{
			grid.GetChild(i - 1).FindChild("select").gameObject.SetActive(false);
		}
		//선택한 던전 그룹만 선택된 스프라이트 설정
		main.FindChild("select").gameObject.SetActive(true);

		//세부 던전 정보 초기화
		InitStageList(stagelist);

		//스프라이트가 열릴시 스크롤 리셋, 그리드 리포지션 적용
		var grid2 = transform.FindChild("main/HeroDungeon/Right/Scroll View/Grid");
		// The right grid is laid out again and its scroll view reset, so a newly chosen group
		// starts at the top.
		grid2.GetComponent<UIGrid>().Reposition();
		grid2.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	//스테이지 정보
	void InitStageList(List<HeroDungonRecord> stagelist)
	{
		// Clears the right grid and adds one row per stage in list order.
		var grid = transform.FindChild("main/HeroDungeon/Right/Scroll View/Grid");
		for (int i = grid.childCount; i > 0; i--)
		{
			NGUITools.Destroy(grid.GetChild(i - 1).gameObject);
		}

		for (int i = 0; i < stagelist.Count; i++)
		{
			//List
			GameObject obj = NGUITools.AddChild(grid.gameObject, heroDungeonListObj);
			//오브젝트 초기화 작업
			InitStageObj(obj, stagelist[i]);
		}
		grid.GetComponent<UIGrid>().Reposition();
	}

	void InitStageObj(GameObject obj, HeroDungonRecord stage)
	{
		Transform main = obj.transform;
		bool isDefaultDungeon = false;
		// Stage data comes from HeroDungeonTable first; when missing, the extra table is used and
		// isDefaultDungeon becomes true, which changes both the enter path and the reward table.
		HeroDungeonTable.DungeonListInfo list = TableManagerCS.instance.HeroDungeonTable.GetDungeonStageInfo(stage.rotationgroup, stage.didx);
		if (list == null)
		{
			// List 정보 테이블에서만 가져온다
			// 기획적으로 retire 값만 이용해서 가져와야하는 요소가 없다.
			isDefaultDungeon = true;
			list = TableManagerCS.instance.ExHeroDungeonTable.GetDungeonStageInfo(stage.rotationgroup, stage.didx);
		}

		bool bDungeonOpen = false;
		// Entering needs the stage's group to be the open one and the stage to be available.
		if (OpenDungeonIdx == stage.rotationgroup && stage.bavailable == true)
		{
			bDungeonOpen = true;
		}
        main.FindChild("Sprite").GetComponent<UISprite>().spriteName = "stage_" + list.img;

        main.FindChild("boss").GetComponent<UITexture>().mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load(list.boss);
        main.FindChild("boss").GetComponent<UITexture>().MakePixelPerfect();
        main.FindChild("stage").GetComponent<UILabel>().text = list.explain;
		// Remaining entries are clamped at zero: max 3 with 5 entered shows "(0/3)".
		main.FindChild("enter/text2").GetComponent<UILabel>().text = string.Format("[b]({0}/{1})", (stage.maxentercnt - stage.entercnt) < 0 ? 0 : (stage.maxentercnt - stage.entercnt), stage.maxentercnt);

		// Exactly one info marker ends up shown: info1 when unavailable, info2 when cleared, info3
		// when available but not cleared.
		main.FindChild("info1").gameObject.SetActive(false);
		main.FindChild("info2").gameObject.SetActive(false);
		main.FindChild("info3").gameObject.SetActive(false);
		main.FindChild("enter/inactive").gameObject.SetActive(false);
		if (stage.bavailable)
		{
			if (bDungeonOpen)
			{
				if (isDefaultDungeon)
				{
					EventDelegate.Set(main.FindChild("enter").GetComponent<UIButton>().onClick, delegate()
					{
						SelectEnterExStageBtn(stage);
					});
				}
				else
				{
					EventDelegate.Set(main.FindChild("enter").GetComponent<UIButton>().onClick, delegate()
					{
						SelectEnterStageBtn(stage);
					});
				}
			}
			else
			{
				// invalid
				// 입장버튼 누르면 inactive 일 경우는 이전 던전 아직 플깨 못할 경우이다.
				main.FindChild("enter/inactive").gameObject.SetActive(true);
			}

			if (stage.bclear)
			{
				main.FindChild("info2").gameObject.SetActive(true);
			}
			else
			{
				main.FindChild("info3").gameObject.SetActive(true);
			}
		}
		else
		{
			// invalid
			// 입장버튼 누르면 inactive 일 경우는 이전 던전 아직 플깨 못할 경우이다.
			main.FindChild("info1").gameObject.SetActive(true);
			main.FindChild("enter/inactive").gameObject.SetActive(true);
		}

		EventDelegate.Set(main.FindChild("reward").GetComponent<UIButton>().onClick, delegate()
		{
			SelectRewardInfoBtn(stage);
		});

		List<HeroDungeonTable.AccrueRewardInfo> accureRewardlist;
		if (isDefaultDungeon)
			accureRewardlist = TableManagerCS.instance.ExHeroDungeonTable.GetAccrueRewardList(stage.didx);
		else
			accureRewardlist = TableManagerCS.instance.HeroDungeonTable.GetAccrueRewardList(stage.didx);

		// The highest goal is the clrcount of the last accumulated reward entry; the label caps
		// clearcnt at that goal.
		int MaxNum = accureRewardlist[accureRewardlist.Count - 1].clrcount;
		main.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon",70,(stage.clearcnt > MaxNum)?MaxNum : stage.clearcnt, MaxNum);

		Transform Gauge = main.FindChild("gauge");
		Gauge.GetComponent<UIProgressBar>().value = (float)stage.clearcnt / (float)MaxNum;
		for (int i = 0; i < accureRewardlist.Count; i++)
		{
			//List
			GameObject ob = NGUITools.AddChild(Gauge.gameObject, rewardIconObj);
			// Icons are spread over 300 units in proportion to their goal with integer math: goal
			// 5 of 10 sits at x 150.
			ob.transform.localPosition = new Vector3(accureRewardlist[i].clrcount * 300 / MaxNum, 0, 0);
			//오브젝트 초기화 작업
			InitAccureRewardIcon(ob, accureRewardlist[i], stage);
		}

		EventDelegate.Set(main.FindChild("help").GetComponent<UIButton>().onClick, delegate()
		{
			PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Get("specialDungeon",78));
		});
	}

	void SelectRewardInfoBtn(HeroDungonRecord stage)
	{
		OpenRewardInofPopup(stage);
	}

	void OpenRewardInofPopup(HeroDungonRecord stage)
	{
		// Popups are pushed onto PopupList, so the ok button closes just this one.
		Transform root = MakePopup(ePopup.CLEARREWARD);
		// close
		EventDelegate.Set(root.FindChild("ok").GetComponent<UIButton>().onClick, delegate()
		{
			ClosePopup();
		});

		bool bExHeroDungeon = false;
		var list = TableManagerCS.instance.HeroDungeonTable.GetClearRewardList(stage.didx);
		// A null or empty list from the regular table means the rewards come from the extra table,
		// which also changes the title and cell width.
		if (list == null || list.Count == 0)
		{
			bExHeroDungeon = true;
			list = TableManagerCS.instance.ExHeroDungeonTable.GetClearRewardList(stage.didx);
		}
		UIGrid grid = root.FindChild("reward/Grid").GetComponent<UIGrid>();
		// Reward slots are prebuilt children named "1", "2" and so on; all are hidden, then one is
		// shown per reward, and rewards beyond the existing slots are skipped.
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			grid.transform.GetChild(i).gameObject.SetActive(false);
		}

		for (int i = 0; i < list.Count; i++)
		{
            Item item = TableManagerCS.instance.ItemTable.Find(list[i].reward_v1);

            Transform target = grid.transform.FindChild((i + 1).ToString());
			if (target != null)
			{
				target.gameObject.SetActive(true);

				Transform info = root.FindChild("info");
				target.FindChild("icon").GetComponent<UITexture>().mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[79].assetBundle.Load(item.g_index);

				// Selecting a reward's toggle writes that item's name and description into the
				// shared info panel.
				EventDelegate.Add(target.GetComponent<UIToggle>().onChange, delegate()
				{
					if (UIToggle.current.value)
					{
						info.FindChild("text1").GetComponent<UILabel>().text = item.itmnames;
						info.FindChild("text2").GetComponent<UILabel>().text = item.explains;
					}
				});
			}
		}

		if (bExHeroDungeon)
		{
			grid.cellWidth = CLREARDEFWIDTH;
			root.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", 50);//보상- 기본
		}
		else
		{
			grid.cellWidth = CLEARWIDTH;
			root.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", 49);// 의뢰 완수 보상
		}
		grid.Reposition();
	}

	//누적 보상 아이콘
	void InitAccureRewardIcon(GameObject obj, HeroDungeonTable.AccrueRewardInfo info, HeroDungonRecord stage)
	{
		Transform main = obj.transform;

        main.FindChild("icon").GetComponent<UISprite>().spriteName = info.g_index;

        // Reached goals are drawn in full color and unreached ones dimmed to gray 80.
        if (info.clrcount <= stage.clearcnt)
        {
            main.FindChild("icon").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }
		else
		{
            main.FindChild("icon").GetComponent<UISprite>().color = new Color32(80, 80, 80, 255);
        }
		// The check mark appears when the stage's rlist already holds an entry for this goal.
		for (int i = 0; i < stage.rlist.Count; i++)
		{
			if (info.clrcount == stage.rlist[i].clrcnt)
			{
				main.FindChild("check").gameObject.SetActive(true);
			}
		}

		EventDelegate.Set(main.FindChild("btn").GetComponent<UIButton>().onClick, delegate()
		{
			OpenAccureRewardInfoPopup(info, stage);
		});
	}

	void OpenAccureRewardInfoPopup(HeroDungeonTable.AccrueRewardInfo info, HeroDungonRecord stage)
	{
		Transform root = MakePopup(ePopup.ACCRUEREWARD);

		// close
		EventDelegate.Set(root.FindChild("close").GetComponent<UIButton>().onClick, delegate()
		{
			ClosePopup();
		});

		root.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", 69, (int)info.clrcount);
		root.FindChild("box").GetComponent<UISprite>().spriteName = info.g_index;
		UILabel infowindow = root.FindChild("info").GetComponent<UILabel>();
		UITexture infoicon = root.FindChild("icon").GetComponent<UITexture>();

		// v1 is an amount for gold, gems and ruby, and an id for coupons and hero materials.
		switch (info.rewardtype)
		{
			case (int)RewardType.Gold:
				infowindow.text = info.v1.ToString();
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load("gold_e_i");
				break;
			case (int)RewardType.Gems:
				infowindow.text = info.v1.ToString();
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load("dia_e_i");
				break;
			case (int)RewardType.Ruby:
				infowindow.text = info.v1.ToString();
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load("ruby_e_i");
				break;
			case (int)RewardType.RandomCoupon:
				ServerCommon.DataTables.RandomCouponInfo coupon = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == info.v1);
				infowindow.text = coupon.names;
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load(coupon.g_index);
				break;
			case (int)RewardType.HeroMaterial:
                Item item = TableManagerCS.instance.ItemTable.Find(info.v1);
                infowindow.text = item.itmnames;
                infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[79].assetBundle.Load(item.g_index);
				break;
		}

		root.FindChild("complete").gameObject.SetActive(false);

		if (stage.rlist.Find(row => row.clrcnt == info.clrcount) != null)
			root.FindChild("complete").gameObject.SetActive(true);
		// confirm

		bool bActive = false;
		// The receive button works only when the goal is reached and no rlist entry for it exists
		// yet.
		if (stage.rlist.Find(row => row.clrcnt == info.clrcount) == null && info.clrcount <= stage.clearcnt)
				bActive = true;

		if (bActive)
		{
			root.FindChild("receive/inactive").gameObject.SetActive(false);
			EventDelegate.Set(root.FindChild("receive").GetComponent<UIButton>().onClick, delegate()
			{
				//		보상 획득 코드

				//		팝업 닫기
				ClosePopup();
				packet.Clear();
				packet.Add(info.idx);
				packet.Add(info.clrcount);
				NetworkCS.instance.Connect(PacketType.HeroDungeonAccumulateReward_TakeRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
				StartCoroutine(NetworkRev(PacketType.HeroDungeonAccumulateReward_TakeRequestParameter));
			});
		}
		else
		{
			root.FindChild("receive/inactive").gameObject.SetActive(true);
		}
	}

	void OpenHelpPopup()
	{
		Transform root = MakePopup(ePopup.HELP);
		// close
		EventDelegate.Set(root.FindChild("Texture").GetComponent<UIButton>().onClick, delegate()
		{
			ClosePopup();
		});
	}

	void OpenAccureRewardResultPopup(RewardValueDesc info)
	{
		//받았을 때, 뜨는 팝업
		Transform root = MakePopup(ePopup.ACCRUEREWARDRESULT);

		// close
		EventDelegate.Set(root.FindChild("close").GetComponent<UIButton>().onClick, delegate()
		{
			ClosePopup();
		});

		UILabel infowindow = root.FindChild("info").GetComponent<UILabel>();
		UITexture infoicon = root.FindChild("icon").GetComponent<UITexture>(); 
		switch (info.type)
		{
			case RewardType.Gold:
				infowindow.text = info.v1.ToString();
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load("gold_e_i");
				break;
			case RewardType.Gems:
				infowindow.text = info.v1.ToString();
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load("dia_e_i");
				break;
			case RewardType.Ruby:
				infowindow.text = info.v1.ToString();
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load("ruby_e_i");
				break;
			case RewardType.RandomCoupon:
				ServerCommon.DataTables.RandomCouponInfo coupon = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == info.v1);
				infowindow.text = coupon.names;
				infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[78].assetBundle.Load(coupon.g_index);
				break;
			case RewardType.HeroMaterial:
                Item item = TableManagerCS.instance.ItemTable.Find(info.v1);
                infowindow.text = item.itmnames;
                infoicon.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[79].assetBundle.Load(item.g_index);
				break;
		}
	}

	#endregion
	/// <summary>
	/// Instantiates the prefab chosen by the enum index, parents it under this screen with a reset
	/// local transform, and pushes it onto the popup stack.
	/// </summary>
	Transform MakePopup(ePopup type)
	{
		GameObject g = Instantiate(PopupPrefabs[(int)type]) as GameObject;
		Transform t = g.transform;
		t.parent = gameObject.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		PopupList.Push(g.transform);
		bOpenPopup = true;
		return g.transform;
	}

	/// <summary>
	/// Destroys only the top popup; bOpenPopup turns false when the stack becomes empty.
	/// </summary>
	void ClosePopup()
	{
		//레이어 정리
		if (PopupList.Count <= 0)
			return;
		else
		{
			Transform target = PopupList.Pop();
			NGUITools.Destroy(target.gameObject);
		}

		if (PopupList.Count == 0)
		{
			bOpenPopup = false;
		}
		else
			return;
	}

	void CloseAllPopup()
	{
		// Each ClosePopup call pops one entry, so the loop ends when the stack is empty.
		while (PopupList.Count != 0)
		{
			ClosePopup();
		}
	}

	/// <summary>
	/// Passes the selected group and stage to the next UI both in the list argument and through
	/// ManagerCS.
	/// </summary>
	void SelectEnterExStageBtn(HeroDungonRecord stage)
	{
		List<object> list = new List<object>();
		list.Add(SelectDungeonIdx);
		list.Add(stage);

		ManagerCS.instance.SelectSpecialStageIdx = stage.didx;
		ManagerCS.instance.SelectDungeonIdx = SelectDungeonIdx;

		ManagerCS.instance._HeroDungonRecord = stage;
		_uiController.ChangeUI(UIState.ExStageReady, list);

	}

	void SelectEnterStageBtn(HeroDungonRecord stage)
	{
		ManagerCS.instance.SelectSpecialStageIdx = stage.didx;
		ManagerCS.instance.SelectDungeonIdx = SelectDungeonIdx;
		ManagerCS.instance._HeroDungonRecord = stage;
		_uiController.ChangeUI2(UIState.SpecialAdventure);
	}

	#region Network

	/// <summary>
	/// Called with the raw reply text; storing it ends the wait in NetworkRev.
	/// </summary>
	void RevDelegate(ref string param)
	{
		revParam = param;
	}

	/// <summary>
	/// Polls each frame until a reply is stored. All requests share revParam, so a reply completes
	/// whichever NetworkRev is waiting.
	/// </summary>
	IEnumerator NetworkRev(PacketType pType)
	{
		do
		{
			yield return null;
		}
		while (revParam == null);

		// The reply is used only when CheckNetworkError returns true; revParam is reset at the end
		// in either case.
		if (NetworkCS.CheckNetworkError() == true)
		{
			HeroDungeonAccumulateReward_TakeResultParameter res;

			switch (pType)
			{
				case PacketType.HeroDungeonAccumulateReward_TakeRequestParameter:
					//영웅 도감용 던전정보 수정
					res = Newtonsoft.Json.JsonConvert.DeserializeObject<HeroDungeonAccumulateReward_TakeResultParameter>(revParam);
					HeroDungeonGroupInfo info;
					// Swaps in the updated stage record by didx, removes the group key and adds it
					// back with the same group object, then syncs materials, rebuilds the list and
					// shows the first granted reward.
					SpecialDungeonRes.herodungeonlist.TryGetValue(res.dungeonRecord.rotationgroup, out info);
					SpecialDungeonRes.herodungeonlist.Remove(res.dungeonRecord.rotationgroup);
					HeroDungonRecord record = info.dungeonlist.Find(row => row.didx == res.dungeonRecord.didx);
					int idx = info.dungeonlist.IndexOf(record);
					info.dungeonlist[idx] = res.dungeonRecord;
					SpecialDungeonRes.herodungeonlist.Add(res.dungeonRecord.rotationgroup, info);

					_uiController.GetCraftMaterial(res.sync_Materials);
					_uiController.GetHeroMaterial(res.sync_HeroMaterial);
					_uiController.GetPieceItem(res.sync_Pieces);

					RefreshHeroDungeonUI();
					OpenAccureRewardResultPopup(res.acRewardList[0]);

					break;

				case PacketType.ExHeroDungeon_ChooseClrRewardsRequestParameter:

					ExHeroDungeon_ChooseClrRewardsResultParameter aceres
						= Newtonsoft.Json.JsonConvert.DeserializeObject<ExHeroDungeon_ChooseClrRewardsResultParameter>(revParam);

					_uiController.GetHeroMaterial(aceres.sync_HeroMaterial);
					
					PopupManager.instance.RemoveAllPops();
					//영웅 재료 획득 추가
					Item mat = null;
					// When several hero materials are synced, the item found last is the one named
					// in the message.
					for (int i = 0; i < aceres.sync_HeroMaterial.Count; i++)
					{ 
						mat = TableManagerCS.instance.ItemTable.Find(aceres.sync_HeroMaterial[i].idx);
					}
					//영웅 재료 획득 표시
					if (mat != null)
					{
						PopupManager.instance.MakePopup(PopupType.OK, 
							SSLocalization.Format("specialDungeon", 102, mat.itmnames), 
							null, null);
					}
					

					break;

				case PacketType.ExHeroDungeon_DeleteClrRewardsRequestParameter:
					PopupManager.instance.GetPopup(PopupType.EXREWARD).PressCloseBtn();
					break;
			}
		}
		revParam = null;
	}

	#endregion

	#region BackBtn
	/// <summary>
	/// Waits one frame, then clears every handler on the shared back button and binds
	/// SelectBackBtn.
	/// </summary>
	private IEnumerator SetBackBtn()
	{
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	public void SelectBackBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		// When the previous state is Battle, leaves to the world map if the dungeon was entered
		// from there (clearing that flag) or back to battle; otherwise pops to the previous UI.
		if (_uiController.PreState.Peek() == UIState.Battle)
		{
			if (ManagerCS.instance.bWorldMapEnterHeroDungeon)
			{
				ManagerCS.instance.bWorldMapEnterHeroDungeon = false;
				_uiController.ChangeUI2(UIState.WorldMap, true);
			}
			else
			{
				_uiController.ChangeUI2(UIState.Battle, true);
			}
			return;
		}

		_uiController.PopUI();
	}
	#endregion

	/// <summary>
	/// Sends the chosen clear-reward index and waits for the reply in NetworkRev.
	/// </summary>
	public void ChooseExReward(int idx)
	{
		packet.Clear();
		packet.Add(idx);

		NetworkCS.instance.Connect(PacketType.ExHeroDungeon_ChooseClrRewardsRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
		StartCoroutine(NetworkRev(PacketType.ExHeroDungeon_ChooseClrRewardsRequestParameter));
	}

	void AskDeleteExReward()
	{
		// The reward popup is hidden while the confirmation is shown; cancelling shows it again,
		// confirming calls DeleteExReward.
		PopupManager.instance.GetPopup(PopupType.EXREWARD).gameObject.SetActive(false);
		PopupManager.instance.MakePopup(PopupType.DELETEEXREWARD,
			SSLocalization.Format("specialDungeon", 103),
			DeleteExReward, 
			delegate()
			{
				PopupManager.instance.GetPopup(PopupType.EXREWARD).gameObject.SetActive(true);
			});
	}
	void DeleteExReward()
	{
		// The delete request carries no arguments; its reply closes the reward popup.
		NetworkCS.instance.Connect(PacketType.ExHeroDungeon_DeleteClrRewardsRequestParameter, null, new delegateReceiveMessage(RevDelegate), false);
		StartCoroutine(NetworkRev(PacketType.ExHeroDungeon_DeleteClrRewardsRequestParameter));
	}
	#region Enter

	public void EnterReadyToBattle()
	{
		_uiController.ChangeUI(UIState.HellDungeonTeamSetting, null);
	}

	public void EtnerAwakeningEquipShop()
	{
		_uiController.ChangeUI2(UIState.AwakeningEquipShop);
	}

	public void MakeSkewedHelpPopup()
	{
		PopupManager.instance.MakeSkewedHelpPopup();
	}

	#endregion

	#region 지옥단계 버튼 이동
	/// <summary>
	/// Moves one difficulty down, wrapping from 1 to the highest; with three active difficulties, 1
	/// goes to 3.
	/// </summary>
	public void LeftDiffBtn()
	{
		if (NetworkCS.iSkewedDiff == 1)
		{
			NetworkCS.iSkewedDiff = _uiController.EnterSpecialDungeonModeResult.activelist.Count;
		}
		else
		{
			NetworkCS.iSkewedDiff -= 1;
		}
		
		transform.FindChild("main/HellDungeon/Left/stage_level").GetComponent<UILabel>().text = SSLocalization.Get("specialDungeon", 112 + NetworkCS.iSkewedDiff - 1);
	}

	public void RightDiffBtn()
	{
		// Moves one difficulty up, wrapping from the highest back to 1.
		if (NetworkCS.iSkewedDiff == _uiController.EnterSpecialDungeonModeResult.activelist.Count)
		{
			NetworkCS.iSkewedDiff = 1;
		}
		else
		{
			NetworkCS.iSkewedDiff += 1;
		}
		transform.FindChild("main/HellDungeon/Left/stage_level").GetComponent<UILabel>().text = SSLocalization.Get("specialDungeon", 112 + NetworkCS.iSkewedDiff - 1);
	}

	#endregion
}
