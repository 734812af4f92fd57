/*
 * Runs a dice board minigame popup. InitLuckyDice takes the server's board response, spawns the
 * player's leader hero on tile 0, and fills in the free-roll timer, spend cost, tile rewards and
 * daily limit. Pressing the push button either rolls at once when free or first asks for
 * confirmation with the cost, then checks the balance and sends a request; NetworkRev polls for
 * the reply string that RevDelegate stores. The reply fixes the destination tile and reward, after
 * which RollTheDice, PlayCharactor and MakePop run in turn as coroutines. bBlock stays set from
 * the request until the reward popup's callback, which also sets bReset so Update returns the
 * leader to tile 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.LuckyDice;
using LuckyDice = ServerCommon.LuckyDice;

public class PopupLuckyDice : MonoBehaviour
{
	private UIController _uiController;

	public Camera UICamera;
	public Camera DiceCamera;
	public Camera ObjectCamera;
	public Transform BoardTrans;
	public Transform SpendTrans;
	public Transform TimeBoxTrans;
	public UILabel LimitCountLabel;
	/// <summary>
	/// DiceTrans entries 0, 1 and 2 receive the rotations for dice 1, 2 and 3 in MakeDice; DiceObj
	/// are shown and hidden together around each roll.
	/// </summary>
	public List<GameObject> DiceObj;
	public List<Transform> DiceTrans;
	public GameObject ResultEffect;
	public GameObject LeaderObject;
	/// <summary>
	/// EffectPlatform is cloned onto each tile passed during a walk, EffectDestination onto the
	/// tile where the walk ends.
	/// </summary>
	public GameObject EffectPlatform;
	public GameObject EffectDestination;
	
	/// <summary>
	/// Set before each one-tile position tween and cleared by that tween's finish callback;
	/// PlayCharactor waits on it.
	/// </summary>
	private bool bMove;
	/// <summary>
	/// Set by the reward popup's close callback and consumed once by Update.
	/// </summary>
	private bool bReset;
	/// <summary>
	/// True from sending a roll until the reward popup closes or the request fails; SelectPushBtn
	/// and CloseLuckyDicePopup return early while it is set.
	/// </summary>
	private bool bBlock;
	/// <summary>
	/// True once the free-roll cooldown is over; the request then carries true and the balance
	/// check is skipped.
	/// </summary>
	private bool bFree;

	private RewardType SpendType;
	/// <summary>
	/// Cost of a paid roll in SpendType currency, taken from spendInfo.v1.
	/// </summary>
	private int SpendValue;
	/// <summary>
	/// CurrentPos is the tile the leader stands on and DestinationPos the tile from the last reply;
	/// tiles are BoardTrans children named by their number.
	/// </summary>
	private int CurrentPos;
	private int DestinationPos;
	/// <summary>
	/// Indexed [die, face value, axis] with die 1..3 and value 1..6, so index 0 of the first two
	/// dimensions is left unused; each triple is Euler angles in degrees.
	/// </summary>
	private int[,,] DiceMap;
	private RewardValueDesc RewardInfo;
	/// <summary>
	/// Every UITweener under ResultEffect, collected once in Awake and replayed by StartTween.
	/// </summary>
	private UITweener[] TweenerList;
	private Vector3 CurrentRot;
	/// <summary>
	/// Response given to InitLuckyDice; its boardlist is reused on reset and its spendInfo type by
	/// RenewFinanceInfo.
	/// </summary>
	private LuckyDice_GetBoardResultParameter LuckyDice_GetBoardInfo;
	private LuckyDice_GoGameResultParameter LuckyDice_GoGameResultInfo;

	// marble dice timer
	private bool bLuckyDiceTimer;
	/// <summary>
	/// Kept so the zero-time callback can stop this same coroutine; bLuckyDiceTimer prevents a
	/// second one from starting.
	/// </summary>
	private IEnumerator LuckyDiceTimer;
	/// <summary>
	/// Sets defaults before InitLuckyDice runs, builds the dice rotation table and hides the dice
	/// until a roll.
	/// </summary>
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		packet = new List<object>();
		revParam = null;
		bMove = false;
		bReset = false;
		SpendType = RewardType.Gems;
		SpendValue = 0;
		CurrentPos = 0;
		DestinationPos = -1;
		bLuckyDiceTimer = false;
		RewardInfo = new RewardValueDesc();
		CurrentRot = new Vector3();
		DiceMap = new int[4, 7, 3];
		MakeDiceMap();
		for (int i = 0; i < DiceObj.Count; i++)
		{
			DiceObj[i].gameObject.SetActive(false);
		}
		// Passing true also collects tweeners on inactive children.
		TweenerList = ResultEffect.GetComponentsInChildren<UITweener>(true);
	}

	void Update()
	{
		SortCameraUpdate();
		// Handles the flag set by the reward popup's callback: the leader goes back to tile 0 with
		// its rotation reset, CurrentRot is re-cached, and tiles are redrawn from the board list
		// received in InitLuckyDice.
		if (bReset)
		{
			bReset = false;
			LeaderObject.transform.localPosition = BoardTrans.transform.FindChild(Convert.ToString(0)).localPosition;
			LeaderObject.transform.localRotation = new Quaternion(LeaderObject.transform.localRotation.x, -180f, LeaderObject.transform.localRotation.z, LeaderObject.transform.localRotation.w);
			CurrentPos = 0;
			CurrentRot = LeaderObject.transform.localRotation.eulerAngles;
			SetBoardInfo(LuckyDice_GetBoardInfo.boardlist);
		}		
		// Escape closes the popup unless the guide quest forbids it; CloseLuckyDicePopup itself
		// still refuses while a roll is running.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!ManagerCS.instance.bGuideQuestEscapePossible())
			{
				return;
			}
			CloseLuckyDicePopup();
		}
	}

	/// <summary>
	/// The response is stored first because the reset path and RenewFinanceInfo read it later. The
	/// daily limit is pushed to ManagerCS so SelectPushBtn can read the current and max counts from
	/// there.
	/// </summary>
	public void InitLuckyDice(LuckyDice_GetBoardResultParameter res)
	{
		LuckyDice_GetBoardInfo = res;
		LoadLeaderObject();
		SetTimerInfo(res.myinfo);
		SetSpendInfo(res.spendInfo);
		SetBoardInfo(res.boardlist);
		ManagerCS.instance.UpdateActiveLimitInfo(PacketType.LuckyDice_GoGameRequestParameter, res.plimit);
		SetLimitCount(res.plimit);
	}

	/// <summary>
	/// Keeps ObjectCamera one depth above UICamera and DiceCamera two above, so the dice draw over
	/// the hero model, which draws over the UI; depth is written only when it differs.
	/// </summary>
	private void SortCameraUpdate()
	{
		if (ObjectCamera.depth != UICamera.depth + 1)
		{
			ObjectCamera.depth = UICamera.depth + 1;
		}
		if (DiceCamera.depth != UICamera.depth + 2)
		{
			DiceCamera.depth = UICamera.depth + 2;
		}
	}

	/// <summary>
	/// Free rolls go straight to LuckDiceGoGame. Paid rolls first show a confirm popup stating the
	/// cost for the spend currency, plus the daily count when limit info exists, and LuckDiceGoGame
	/// runs only as its OK callback. Other spend types leave the cost text empty.
	/// </summary>
	public void SelectPushBtn()
	{
		if (bBlock)
			return;
		if (bFree)
		{
			LuckDiceGoGame();
		}
		else
		{
			string durationstring = string.Empty;
			if (SpendType == RewardType.Gems)
				durationstring = SSLocalization.Format("Mable", 26, SpendValue);
			else if (SpendType == RewardType.Gold)
				durationstring = SSLocalization.Format("Mable", 27, SpendValue);
			else if (SpendType == RewardType.Ruby)
				durationstring = SSLocalization.Format("Mable", 28, SpendValue);
			ProtocolDailyActiveLimitContext _data = ManagerCS.instance.GetActiveLimitInfo(PacketType.LuckyDice_GoGameRequestParameter);
			if (_data != null)
				durationstring += SSLocalization.Format("Mable",29, _data.cur, _data.max);
			PopupManager.instance.MakePopup(PopupType.OKCLR, durationstring, LuckDiceGoGame, null, default(Vector3), 3, -1);
		}
	}

    /// <summary>
    /// For paid rolls, compares the balance of the spend currency with SpendValue; when it is
    /// short, a popup opens (with a store shortcut for gems and gold) and nothing is sent.
    /// Otherwise input is blocked, bFree is sent as the only packet item, and NetworkRev waits for
    /// the reply.
    /// </summary>
    private void LuckDiceGoGame()
    {
        // check finance
        if (!bFree)
        {
            switch (SpendType)
            {
                case RewardType.Gems:
                    if (_uiController._FinaceObject._Finance.cash < SpendValue)
                    {
                        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 112), _uiController._FinaceObject.GoStoreDia);
                        return;
                    }
                    break;
                case RewardType.Gold:
                    if (_uiController._FinaceObject._Finance.gold < SpendValue)
                    {
                        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113), _uiController._FinaceObject.GoStoreGold);
                        return;
                    }
                    break;
                case RewardType.Ruby:
                    if (_uiController._FinaceObject._Finance.ruby < SpendValue)
                    {
                        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 114));
                        return;
                    }
                    break;
            }
        }

        // Set before sending, so repeated presses or Escape cannot start a second request or close
        // the popup while the reply is pending.
        bBlock = true;
        packet.Clear();
        packet.Add(bFree);
        NetworkCS.instance.Connect(PacketType.LuckyDice_GoGameRequestParameter, packet, RevDelegate, false);
        StartCoroutine(NetworkRev(PacketType.LuckyDice_GoGameRequestParameter));
    }

	/// <summary>
	/// Shows the tile's reward text in a small popup just below the clicked trigger, then sets
	/// DestroyTime to 3 on every open small popup. Nothing is shown when no UIEventTrigger is
	/// current.
	/// </summary>
	private void SelectBoardItemInfo(string str)
	{
		if (UIEventTrigger.current != null)
		{
			PopupManager.instance.MakePopup(PopupType.SMALLPOP, str, null, null, UIEventTrigger.current.transform.position + new Vector3(0, -0.09f, 0), 1);
			for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
			{
				if (PopupManager.CurrentPops[i]._PType == PopupType.SMALLPOP)
					PopupManager.CurrentPops[i].DestroyTime = 3;
			}
		}
	}

	/// <summary>
	/// Shows three dice summing to DestinationPos, waits 3.5 s, hides them, then shows the number
	/// in ResultEffect for 2 s with its tweens replayed before starting the walk.
	/// </summary>
	IEnumerator RollTheDice(float second)
	{
		CalcDice(DestinationPos);
		yield return new WaitForSeconds(3.5f);
		for (int i = 0; i < DiceObj.Count; i++)
		{
			DiceObj[i].SetActive(false);
		}
		// "[b]" makes the NGUI label text bold.
		ResultEffect.transform.FindChild("result/Label").GetComponent<UILabel>().text = "[b]" + DestinationPos;
		ResultEffect.SetActive(true);
		StartTween();
		yield return new WaitForSeconds(2);
		ResultEffect.SetActive(false);
		StartCoroutine(PlayCharactor(2));
	}

	private void StartTween()
	{
		for (int i = 0; i < TweenerList.Length; i++)
		{
			TweenerList[i].ResetToBeginning();
			TweenerList[i].PlayForward();
		}
	}

	/// <summary>
	/// Moves the leader one tile per iteration, from CurrentPos to CurrentPos + 1, waiting each
	/// time for the position tween to finish. Turns are tweened when leaving tiles 0, 5 and 10 (y
	/// to 90, then -90, then 90 again). Example: for destination 7, the step 0→1 turns, 5→6 turns
	/// again, tiles 1 to 6 get platform effects and tile 7 gets the destination effect. At the end
	/// MakePop opens the reward and the leader switches to battle idle.
	/// </summary>
	IEnumerator PlayCharactor(float second)
	{
		bool bTurn = false;
		LeaderObject.GetComponentInChildren<WorldMapObjectAction>().SetActionStart("Run", WrapMode.Loop, true);
		while (CurrentPos != DestinationPos)
		{
			Vector3 Current = BoardTrans.transform.FindChild(Convert.ToString(CurrentPos)).localPosition;
			Vector3 Destination = BoardTrans.transform.FindChild(Convert.ToString(CurrentPos + 1)).localPosition;
			// Clearing first leaves only this step's finish callback attached.
			LeaderObject.GetComponent<TweenPosition>().onFinished.Clear();
			bMove = true;
			LeaderObject.GetComponent<TweenPosition>().from = Current;
			LeaderObject.GetComponent<TweenPosition>().to = Destination;

			if (CurrentPos == 0)
			{
				LeaderObject.GetComponent<TweenRotation>().from = LeaderObject.transform.localEulerAngles;
				LeaderObject.GetComponent<TweenRotation>().to = new Vector3(LeaderObject.transform.localRotation.x, 90, LeaderObject.transform.localRotation.z);
				bTurn = true;
			}
			else if (CurrentPos == 5)
			{
				LeaderObject.GetComponent<TweenRotation>().from = new Vector3(LeaderObject.transform.localRotation.x, 90, LeaderObject.transform.localRotation.z);
				LeaderObject.GetComponent<TweenRotation>().to = new Vector3(LeaderObject.transform.localRotation.x, -90, LeaderObject.transform.localRotation.z);
				bTurn = true;
			}
			else if (CurrentPos == 10)
			{
				LeaderObject.GetComponent<TweenRotation>().from = new Vector3(LeaderObject.transform.localRotation.x, -90, LeaderObject.transform.localRotation.z);
				LeaderObject.GetComponent<TweenRotation>().to = new Vector3(LeaderObject.transform.localRotation.x, 90, LeaderObject.transform.localRotation.z);
				bTurn = true;
			}
			if (bTurn)
			{
				bTurn = false;
				LeaderObject.GetComponent<TweenRotation>().ResetToBeginning();
				LeaderObject.GetComponent<TweenRotation>().PlayForward();
			}

			LeaderObject.GetComponent<TweenPosition>().ResetToBeginning();
			LeaderObject.GetComponent<TweenPosition>().PlayForward();
			LeaderObject.GetComponent<TweenPosition>().SetOnFinished(
			delegate()
			{
				bMove = false;
			});
			// Yields one frame at a time until the tween's finish callback clears bMove.
			while (bMove)
			{
				yield return null;
			}
			CurrentPos++;
			// Intermediate tiles get EffectPlatform under their "bottom" child; the destination
			// tile gets EffectDestination after the loop instead.
			if (CurrentPos != DestinationPos)
			{
				GameObject eff = Instantiate(EffectPlatform) as GameObject;
				eff.transform.parent = BoardTrans.FindChild(CurrentPos + "/bottom");
				eff.transform.localScale = new Vector3(1, 1, 1);
				eff.transform.localPosition = new Vector3(0, 0, 0);
			}
			LeaderObject.GetComponentInChildren<WorldMapObjectAction>().SetActionStart("Run", WrapMode.Loop, true);
		}
		GameObject eff2 = Instantiate(EffectDestination) as GameObject;
		eff2.transform.parent = BoardTrans.FindChild(DestinationPos + "/bottom");
		eff2.transform.localScale = new Vector3(1, 1, 1);
		eff2.transform.localPosition = new Vector3(0, 0, 0);
		StartCoroutine(MakePop(0.2f));
		LeaderObject.GetComponentInChildren<WorldMapObjectAction>().SetActionStart("Battle_Idle", WrapMode.Loop, true);
	}

	/// <summary>
	/// Removes tile-info popups, waits the given seconds, plays a sound and opens the reward popup
	/// for RewardInfo. After a successful roll, its close callback is what clears bBlock and sets
	/// bReset, so the board stays blocked until that popup closes.
	/// </summary>
	IEnumerator MakePop(float second)
	{
		PopupManager.instance.RemoveSmallPops();
		yield return new WaitForSeconds(second);
        SoundPlay.instance.Play(2025, SOUND_TYPE.EFFECT_TYPE);
        PopupManager.instance.MakeLuckyDiceRewardPopup(RewardInfo, LuckyDice_GoGameResultInfo.hitNode.bShowChat, delegate()
        {
			bReset = true;
			bBlock = false;
        });
		ManagerCS.instance.MissionNoticePopup();
	}

	/// <summary>
	/// UnityEngine.Random.Range with ints excludes the max, so each roll is 1 to 6.
	/// </summary>
	private int RollDice()
	{
		int random_min = 1;
		int random_max = 7;
		return UnityEngine.Random.Range(random_min, random_max);
	}

	/// <summary>
	/// Rerolls all three dice until their sum equals val, then displays them. Because result starts
	/// at 3, a val of 3 skips the loop and shows 1, 1, 1; for val 10, a roll of 2, 3, 5 ends the
	/// loop.
	/// </summary>
	private void CalcDice(int val)
	{
		// default 1,1,1;
		int v1 = 1;
		int v2 = 1;
		int v3 = 1;
		// result val
		int result = 3;
		int nCount = 0;
		// if destination != result val -> reroll
		while (result != val)
		{
			nCount++;
			v1 = RollDice();
			v2 = RollDice();
			v3 = RollDice();
			result = v1 + v2 + v3;
		}
		MakeDice(v1, v2, v3);
	}

	/// <summary>
	/// Shows the dice, plays the roll sound and sets each die's rotation from the DiceMap entry for
	/// its die number and value.
	/// </summary>
	private void MakeDice(int v1, int v2, int v3)
	{
		for (int i = 0; i < DiceObj.Count; i++)
		{
			DiceObj[i].gameObject.SetActive(true);
		}
		StartCoroutine(PlayDiceSound());
		DiceTrans[0].localRotation = Quaternion.Euler(DiceMap[1,v1,0], DiceMap[1,v1,1], DiceMap[1,v1,2]);
		DiceTrans[1].localRotation = Quaternion.Euler(DiceMap[2,v2,0], DiceMap[2,v2,1], DiceMap[2,v2,2]);
		DiceTrans[2].localRotation = Quaternion.Euler(DiceMap[3,v3,0], DiceMap[3,v3,1], DiceMap[3,v3,2]);
	}

	/// <summary>
	/// Fills DiceMap for dice 1 to 3 and values 1 to 6, one Euler triple each.
	/// </summary>
	private void MakeDiceMap()
	{
		_MakeDiceMap(1, 1, new int[]{0, 0, 0});
		_MakeDiceMap(1, 2, new int[]{0, 90, 0});
		_MakeDiceMap(1, 3, new int[]{90, 0, 0});
		_MakeDiceMap(1, 4, new int[]{-90, 0, 0});
		_MakeDiceMap(1, 5, new int[]{90, -90, 0});
		_MakeDiceMap(1, 6, new int[]{0, -180, -180});

		_MakeDiceMap(2, 1, new int[]{133, 160, 29});
		_MakeDiceMap(2, 2, new int[]{18, -130, 130});
		_MakeDiceMap(2, 3, new int[]{35, 119, 153});
		_MakeDiceMap(2, 4, new int[]{-38, -58, 26});
		_MakeDiceMap(2, 5, new int[]{18, -131, -47});
		_MakeDiceMap(2, 6, new int[]{-45, 160, 150});

		_MakeDiceMap(3, 1, new int[]{52, 102, 58});
		_MakeDiceMap(3, 2, new int[]{-32, 136, 70});
		_MakeDiceMap(3, 3, new int[]{19, -142, 146});
		_MakeDiceMap(3, 4, new int[]{-20, 38, 33});
		_MakeDiceMap(3, 5, new int[]{32, -43, -70});
		_MakeDiceMap(3, 6, new int[]{-52, -80, 124});
	}

	/// <summary>
	/// Copies the first three entries of values into DiceMap[d, v, 0..2].
	/// </summary>
	private void _MakeDiceMap(int d, int v, int[] values)
	{
		for (int i = 0; i < 3; i++)
		{
			DiceMap[d, v, i] = values[i];
		}
	}

    /// <summary>
    /// Closing is refused while bBlock is set. Otherwise it clears small popups, removes this popup
    /// through its Popup component and asks the lobby to check for a pending guide quest completion
    /// popup.
    /// </summary>
    public void CloseLuckyDicePopup()
    {
		if (bBlock)
			return;
		PopupManager.instance.RemoveSmallPops();
        transform.GetComponent<Popup>().RemovePop();

        LobbyUI lobby = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
        lobby.CheckOpenGuideQuestCompletePopup();
    }

	#region Sounds
	private IEnumerator PlayDiceSound()
	{
        SoundPlay.instance.Play(2044, SOUND_TYPE.EFFECT_TYPE);
		yield return null;
	}
	#endregion

	#region MarbleDice
	/// <summary>
	/// Redraws the remaining cooldown as HH:MM:SS every frame while ManagerCS.MarbleDiceCoolTime is
	/// above zero, then runs the callback. The coroutine only reads that value, so the display
	/// changes only when something else lowers it. Example: 3725 seconds shows 01:02:05, with each
	/// part padded to two digits.
	/// </summary>
	private IEnumerator SetLuckyDiceTimer(EventDelegate.Callback callback)
	{
		float _Time1 = 0;

		while (ManagerCS.instance.MarbleDiceCoolTime > 0)
		{
			TimeSpan span = new TimeSpan(0, 0, (int)ManagerCS.instance.MarbleDiceCoolTime);
			string hour = span.Hours > 9 ? Convert.ToString(span.Hours) : "0" + Convert.ToString(span.Hours);
			string min = span.Minutes > 9 ? Convert.ToString(span.Minutes) : "0" + Convert.ToString(span.Minutes);
			string sec = span.Seconds > 9 ? Convert.ToString(span.Seconds) : "0" + Convert.ToString(span.Seconds);
			TimeBoxTrans.FindChild("time").GetComponent<UILabel>().text = string.Format("{0}:{1}:{2}", hour, min, sec);
			_Time1 += Time.deltaTime;
			if (_Time1 >= 1.0f) _Time1 -= 1.0f;
			yield return null;
		}
		if (callback != null) callback.Invoke();
	}
	/// <summary>
	/// Starts SetLuckyDiceTimer only if none is running. When the cooldown ends, the callback shows
	/// the free-roll text, clears the running flag so a later call can start a new timer, and sets
	/// bFree.
	/// </summary>
	public void StartLuckyDiceTimer()
	{
		if (!bLuckyDiceTimer)
		{
			LuckyDiceTimer = SetLuckyDiceTimer(delegate()
			{
				TimeBoxTrans.FindChild("time").GetComponent<UILabel>().text = SSLocalization.Format("Mable", 3);
				bLuckyDiceTimer = false;
				bFree = true;			
				StopCoroutine(LuckyDiceTimer);				
			});
			bLuckyDiceTimer = true;
			StartCoroutine(LuckyDiceTimer);
		}
	}
	#endregion

	/// <summary>
	/// Takes the first hero of the team whose teamidx matches usingTeamIdx, finds the hero whose
	/// manidx equals its hsidx, and clones that hero's model with its resolved costume under
	/// LeaderObject. A zero scale from FindHeroLocalScale keeps the prefab's own scale. If no hero
	/// matches, no model is created and the leader is not moved.
	/// </summary>
	private void LoadLeaderObject()
	{
		// find myplayers hero manidx
		// find myplayers hero from userhero
		long manidx = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx;
		HeroCompanion hero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == manidx);
		if (hero != null)
		{
			int heroidx = hero.idx;
			int nCoustumeIdx = 0;
            nCoustumeIdx = ManagerCS.instance.GetHeroCosIdx(heroidx, hero.costidx, hero.cosmanidx);

            nCoustumeIdx = ManagerCS.instance.CheckCoustumeVisible(heroidx, nCoustumeIdx, hero.cosmanidx);
            GameObject LeaderObj = ManagerCS.instance.GetHeroResource(heroidx, nCoustumeIdx);

			GameObject leaderclone = Instantiate(LeaderObj) as GameObject ;
			// Removes "(Clone)" from the prefab name to name the clone.
			leaderclone.name = LeaderObj.name.Replace("(Clone)", string.Empty);
			leaderclone.transform.parent = LeaderObject.transform;
			leaderclone.transform.localPosition = Vector3.zero;
			leaderclone.transform.localRotation = Quaternion.identity;

            Vector3 _scale = ManagerCS.instance.FindHeroLocalScale(heroidx);

            if (_scale == Vector3.zero)
                leaderclone.transform.localScale = LeaderObj.transform.localScale;
            else
                leaderclone.transform.localScale = _scale;

			WorldMapObjectAction herocompo = leaderclone.AddComponent<WorldMapObjectAction>();
			herocompo.Instane_HeroAnimation(heroidx, nCoustumeIdx, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);
			
			
			// Places the leader on tile CurrentPos, which is 0 right after Awake.
			LeaderObject.transform.localPosition = BoardTrans.transform.FindChild(Convert.ToString(CurrentPos)).localPosition;
			CurrentRot = LeaderObject.transform.localRotation.eulerAngles;
		}
	}

	/// <summary>
	/// Called on init and after each roll. A freeRemainTime of zero or less makes the next roll
	/// free; otherwise the time is shown as HH:MM:SS, ManagerCS receives the cooldown, and both the
	/// local and the manager timers start. StartLuckyDiceTimer ignores the call if its timer is
	/// already running.
	/// </summary>
	private void SetTimerInfo(LuckyDice.LuckyDiceDesc diceDesc)
	{
		if (diceDesc.freeRemainTime <= 0)
		{
			bFree = true;
			TimeBoxTrans.FindChild("time").GetComponent<UILabel>().text = SSLocalization.Format("Mable", 3);
		}
		else
		{
			bFree = false;
			TimeSpan span = new TimeSpan(0, 0, diceDesc.freeRemainTime);
			string hour = span.Hours > 9 ? Convert.ToString(span.Hours) : "0" + Convert.ToString(span.Hours);
			string min = span.Minutes > 9 ? Convert.ToString(span.Minutes) : "0" + Convert.ToString(span.Minutes);
			string sec = span.Seconds > 9 ? Convert.ToString(span.Seconds) : "0" + Convert.ToString(span.Seconds);
			TimeBoxTrans.FindChild("time").GetComponent<UILabel>().text = string.Format("{0}:{1}:{2}", hour, min, sec);
			// start timer
			ManagerCS.instance.bMarbleDiceNew = false;
			ManagerCS.instance.MarbleDiceCoolTime = diceDesc.freeRemainTime;
			StartLuckyDiceTimer();
			ManagerCS.instance.StartMarbleDiceTimer();
		}
	}

	/// <summary>
	/// For each node, finds the tile named by its no, sets the item sprite according to the reward
	/// type and builds the text shown on tap. Coupons and consumable items take icon and text from
	/// tables looked up by v1; piece items pick the text by v1 being 1 or 2 and show v2 as the
	/// amount. Other types and other piece values leave icon and text empty.
	/// </summary>
	private void SetBoardInfo(List<LuckyDice.LuckyDiceBoardNode> boardList)
	{
		for (int i = 0; i < boardList.Count; i++)
		{
			int index = boardList[i].no;
			int v1 = boardList[i].reward.v1;
			string iconname = string.Empty;
			string info = string.Empty;
			UISprite icon = BoardTrans.FindChild(index + "/item").GetComponent<UISprite>();
			UIEventTrigger eventObj = BoardTrans.FindChild(index + "/bottom").GetComponent<UIEventTrigger>();

			switch (boardList[i].reward.type)
			{
				case RewardType.None:
				case RewardType.neverUsed1:
				case RewardType.neverUsed2:
				case RewardType.neverUsed3:
				case RewardType.neverUsed4:				
				case RewardType.neverUsed7:
				{
				}
				break;
				case RewardType.DPlayPoint:
				{
					info = SSLocalization.Format("Mable", 19, boardList[i].reward.v1);
					iconname = TableManagerCS.instance.FindIconName(boardList[i].reward,false);
				}
				break;
				case RewardType.Gems:
				{
					info = SSLocalization.Format("Mable", 17, boardList[i].reward.v1);
					iconname = TableManagerCS.instance.FindIconName(boardList[i].reward, false);
				}
				break;
				case RewardType.Ruby:
				{
					info = SSLocalization.Format("Mable", 21, boardList[i].reward.v1);
					iconname = TableManagerCS.instance.FindIconName(boardList[i].reward, false);
				}
				break;
				case RewardType.Gold:
				{
					info = SSLocalization.Format("mainlobby", 230, boardList[i].reward.v1);
					iconname = TableManagerCS.instance.FindIconName(boardList[i].reward, false);
				}
				break;
				case RewardType.Clover:
				{
					info = SSLocalization.Format("Mable", 16, boardList[i].reward.v1);
					iconname = TableManagerCS.instance.FindIconName(boardList[i].reward, false);
				}
				break;
				case RewardType.RandomCoupon:
				{
					iconname = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == v1).g_index;
					info = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == v1).names;
				}
				break;
				case RewardType.SweepTicket:
				{
					info = SSLocalization.Format("Mable", 22, boardList[i].reward.v1);
					iconname = TableManagerCS.instance.FindIconName(boardList[i].reward, false);
				}
				break;
				case RewardType.OptionalCoupon:
				{
					iconname = TableManagerCS.instance.OptionalCouponTable.FindCouponGroupDescUseUidx(v1).g_index;
					info = TableManagerCS.instance.OptionalCouponTable.FindCouponGroupDescUseUidx(v1).name;
				}
				break;
				case RewardType.ConsumableItem:
				{
					iconname = TableManagerCS.instance.ItemTable.Find(v1).g_index;
					info = TableManagerCS.instance.ItemTable.Find(v1).explains + " " + SSLocalization.Format("Mable",25);
				}
				break;
				case RewardType.PieceItem:
				{
					if (v1 == 1)
					{
						info = SSLocalization.Format("Mable", 23, boardList[i].reward.v2);
						iconname = TableManagerCS.instance.FindIconName(boardList[i].reward, false);
					}
					else if (v1 == 2)
					{
						info = SSLocalization.Format("Mable",24, boardList[i].reward.v2);
						iconname = TableManagerCS.instance.FindIconName(boardList[i].reward, false);
					}
				}
				break;
			}
			icon.spriteName = iconname;
			icon.MakePixelPerfect();
			// Scaling after MakePixelPerfect sets each icon to 0.57 of its pixel-perfect size.
			icon.transform.localScale = Vector3.one * 0.57f;
			// Cleared first because the reset path calls SetBoardInfo again; otherwise each redraw
			// would add another handler to the same tile.
			eventObj.onClick.Clear();
			// info is declared inside the loop, so each delegate captures its own tile's text.
			eventObj.onClick.Add(new EventDelegate(delegate() 
		    {
		        SelectBoardItemInfo(info); 
		    }));
		}
	}
	/// <summary>
	/// Shows the player's current balance of the spend currency, not the cost, and stores the type
	/// and cost (v1) that SelectPushBtn and LuckDiceGoGame use. For other types the icon stays
	/// empty and the value shows 0.
	/// </summary>
	private void SetSpendInfo(RewardValueDesc spend)
	{
		string icon = string.Empty;
		long value = 0;
		switch (spend.type)
		{
			case RewardType.Gems:
			{
				icon = TableManagerCS.instance.FindIconName(spend.type);
				value = _uiController._FinaceObject._Finance.cash;
			}
			break;
			case RewardType.Ruby:
			{
				icon = TableManagerCS.instance.FindIconName(spend.type);
				value = _uiController._FinaceObject._Finance.ruby;
			}
			break;
			case RewardType.Gold:
			{
				icon = TableManagerCS.instance.FindIconName(spend.type);
				value = _uiController._FinaceObject._Finance.gold;
			}
			break;
		}
		SpendTrans.FindChild("icon").GetComponent<UISprite>().spriteName = icon;
		SpendTrans.FindChild("value").GetComponent<UILabel>().text = value.ToString();
		SpendType = spend.type;
		SpendValue = spend.v1;
	}

	/// <summary>
	/// The label is shown only when limit info exists and cur is zero or more; otherwise it is
	/// hidden.
	/// </summary>
	private void SetLimitCount(ProtocolDailyActiveLimitContext _limitinfo)
	{
		if (_limitinfo != null && _limitinfo.cur >= 0)
		{
			LimitCountLabel.gameObject.SetActive(true);
			
			LimitCountLabel.text = SSLocalization.Format("mainlobby",638, _limitinfo.cur, _limitinfo.max);
		}
		else
		{
			LimitCountLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same display as SetSpendInfo, but using the finance synced in the roll reply; SpendType and
	/// SpendValue are left unchanged.
	/// </summary>
	private void RenewFinanceInfo(FinanceParameter _finance)
	{
		string icon = string.Empty;
		long value = 0;
		switch (LuckyDice_GetBoardInfo.spendInfo.type)
		{
			case RewardType.Gems:
				{
					icon = TableManagerCS.instance.FindIconName(LuckyDice_GetBoardInfo.spendInfo.type);
					value = _finance.cash;
				}
				break;
			case RewardType.Ruby:
				{
					icon = TableManagerCS.instance.FindIconName(LuckyDice_GetBoardInfo.spendInfo.type);
					value = _finance.ruby;
				}
				break;
			case RewardType.Gold:
				{
					icon = TableManagerCS.instance.FindIconName(LuckyDice_GetBoardInfo.spendInfo.type);
					value = _finance.gold;
				}
				break;
		}
		SpendTrans.FindChild("icon").GetComponent<UISprite>().spriteName = icon;
		SpendTrans.FindChild("value").GetComponent<UILabel>().text = value.ToString();
	}

	#region Network

	/// <summary>
	/// Reply text stored by RevDelegate; null means no reply yet, and NetworkRev sets it back to
	/// null when done. packet is cleared and reused for each request.
	/// </summary>
	private string revParam;
	private List<object> packet;

	private void RevDelegate(ref string param)
	{
		revParam = param;
	}

	/// <summary>
	/// Waits at least one frame, then until RevDelegate stores a reply. When CheckNetworkError
	/// returns true, the reply is parsed: destination and reward are stored, finance and timer are
	/// refreshed, the dice coroutine starts and the daily limit is updated. Otherwise only bBlock
	/// is cleared, so the player can press again.
	/// </summary>
	private IEnumerator NetworkRev(PacketType pType)
	{
		do
		{
			yield return null;
		}
		while (revParam == null);

		if (NetworkCS.CheckNetworkError(null))
		{

			switch (pType)
			{
				case PacketType.LuckyDice_GoGameRequestParameter:
					{
						LuckyDice_GoGameResultParameter res = JsonConvert.DeserializeObject<LuckyDice_GoGameResultParameter>(revParam);
						LuckyDice_GoGameResultInfo = res;
						DestinationPos = res.hitNode.no;
						RewardInfo = res.hitNode.reward;
						_uiController.GetEnterLobby.newMsgCnt++;
						RenewFinanceInfo(res.sync_fin);
						SetTimerInfo(res.myinfo);
						// RollTheDice reads DestinationPos, and MakePop later reads
						// LuckyDice_GoGameResultInfo, so both are set before this starts.
						StartCoroutine(RollTheDice(1.5f));
						ManagerCS.instance.UpdateActiveLimitInfo(PacketType.LuckyDice_GoGameRequestParameter, res.limit);
						SetLimitCount(res.limit);

                        LobbyUI lobby = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
                        if (lobby != null)
                        {
                            lobby.StartCoroutine(lobby.IconCabinetToolTipUpdate());
                        }

                        ManagerCS.instance.RenewalGuideQuestUpdate();
					}
					break;
			}
		}
		else
		{
			bBlock = false;
		}

		revParam = null;
	}
	#endregion
}
