/*
 * Runs a pick-a-card gift popup. InitPopupEventGiftUI takes the server's choice list, shuffles the
 * fake rewards together with takeinfo, fills the card slots and builds the intro coroutine, which
 * Start launches. Update counts the remaining time down and redraws the label. A card tap
 * reshuffles, moves takeinfo into the tapped slot, plays the reveal coroutines and sends the
 * choice request; RevDelegate stores the reply and NetworkRev polls for it. bHold blocks taps
 * while timed animations run, and bReward tracks whether the catalogue overlay is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.GiftBox;
using ServerCommon.DataTables;
using Newtonsoft.Json;

public class PopupEventGiftUI : MonoBehaviour
{
	/// <summary>
	/// The code treats child i as the slot whose name is i+1, and animation loops assume six slots.
	/// Each slot's first child is the GiftIcon that SetGiftCard fills.
	/// </summary>
	public GameObject CardList;
	public GameObject RewardList;

	public UILabel TimeLabel;
	public UILabel PopupLabel;

	public UITexture ModelTexture;

	private UIController _uiController;


		/// <summary>
		/// Animation timings in seconds, tunable in the inspector and read by the card coroutines.
		/// </summary>
		[SerializeField] private float cardChooseWait = 4.0f;
		[SerializeField] private float cardEff1Interval = 0.2f;
		[SerializeField] private float cardEff2Startwait = 2.7f;
		[SerializeField] private float cardFlipOtherInterval = 0.25f;
		[SerializeField] private float cardOtherStartLayerTime = 0.0f;
		[SerializeField] private float cardOtherWaitLayerTime = 0.4f;
		[SerializeField] private float cardChooseStartLayerTime = 0.0f;
		[SerializeField] private float cardChooseFlipWait = 4.0f;
		[SerializeField] private float cardEff2OnOffInterval = 4.5f;
		[SerializeField] private float cardAnimationEndIntervalSplit = 1.5f;

    /// <summary>
    /// Created but not started by InitPopupEventGiftUI; Start runs it only if it is already set by
    /// then.
    /// </summary>
    private IEnumerator AnimationCard;

    /// <summary>
    /// One entry per card slot, in display order. Init assigns the response's fakerewardlist and
    /// then adds to it, so that same list object is what gets shuffled.
    /// </summary>
    private List<RewardValueDesc> showCardList = new List<RewardValueDesc>();
    private List<object> gPacket = new List<object>();
    private GiftBox_GetChoiceListResultParameter GiftBox_GetChoiceListResult;

    private bool bOpenCard = false;
	private bool bShownReward = false;
	private bool bHold = false;
	private bool bReward = false;
    /// <summary>
    /// Carries frame time left over between one-second countdown ticks.
    /// </summary>
    private float tmpTime = 0f;
    /// <summary>
    /// Stays null until RevDelegate stores a reply. NetworkRev waits on it and clears it
    /// afterwards.
    /// </summary>
    string gRevParam;
	
	
	private void Awake()
	{
		// NetworkRev uses this controller to update the lobby's gift state after a choice.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	private void Start()
	{
		if (null != AnimationCard)
		{
			StartCoroutine(AnimationCard);
		}	
	}
	
	private void Update()
    {	
        // Example: remaintimesec 90061 is over 86400, so the label shows format 266 with 1 day and
        // 1 hour. With 3700 it shows format 267 with 1 hour and 1 minute.
        if (null != GiftBox_GetChoiceListResult)
        {
            System.TimeSpan timeSpan = new System.TimeSpan(0, 0, GiftBox_GetChoiceListResult.remaintimesec);
            if (GiftBox_GetChoiceListResult.remaintimesec > 86400)
            {
                TimeLabel.text = SSLocalization.Format("mainlobby", 266, timeSpan.Days, timeSpan.Hours);
            }
            else
            {
                TimeLabel.text = SSLocalization.Format("mainlobby", 267, timeSpan.Hours, timeSpan.Minutes);
            }

            tmpTime += Time.deltaTime;
            // Subtracting 1 instead of zeroing keeps the remainder. With 0.3 s frames, the fourth
            // frame reaches 1.2, ticks once and leaves 0.2. The count stops at 0.
            if (tmpTime > 1)
            {
                tmpTime -= 1.0f;
                if (GiftBox_GetChoiceListResult.remaintimesec > 0)
                {
                    --GiftBox_GetChoiceListResult.remaintimesec;
                }
            }
        }
    }

	public void InitPopupEventGiftUI(GiftBox_GetChoiceListResultParameter res)
	{
		GiftBox_GetChoiceListResult = res;
		PopupLabel.text = "[b]" + GiftBox_GetChoiceListResult.title + "[/b]";
		ModelTexture.mainTexture = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_DUNGEON, "UI_Event_Dungeon/GiftBox/" + GiftBox_GetChoiceListResult.prefab, "png") as Texture2D;

		// The caller's fakerewardlist therefore also ends up holding takeinfo.
		showCardList = GiftBox_GetChoiceListResult.fakerewardlist;
		showCardList.Add( GiftBox_GetChoiceListResult.takeinfo );
		
		// Fisher–Yates shuffle. The int overload of Random.Range excludes its upper bound, so each
		// swap partner lies in i..Count-1.
		for (int i = 0; i < showCardList.Count; ++i)
		{
			var temp = showCardList[i];
			int randomIndex = Random.Range(i, showCardList.Count);
			showCardList[i] = showCardList[randomIndex];
			showCardList[randomIndex] = temp;               
        }
		
		// showCardList must have at least as many entries as CardList has children, or the index
		// goes out of range.
		for (int i = 0; i < CardList.transform.childCount; ++i)
		{
			UnityEngine.Transform obj = CardList.transform.GetChild(i).GetChild(0);
			SetGiftCard(obj, showCardList[i], false);
		}		
        
		AnimationCard = DoAnimationCard1();

        // Draws the label once right away, so it is correct before the first Update.
        System.TimeSpan timeSpan = new System.TimeSpan(0, 0, GiftBox_GetChoiceListResult.remaintimesec);
        if (GiftBox_GetChoiceListResult.remaintimesec > 86400)
        {
            TimeLabel.text = SSLocalization.Format("mainlobby", 266, timeSpan.Days, timeSpan.Hours);
        }
        else
        {
            TimeLabel.text = SSLocalization.Format("mainlobby", 267, timeSpan.Hours, timeSpan.Minutes);
        }
	}
	
	public void SelectRewardListBtn()
	{
		// Taps are ignored while a card animation holds input.
		if (true == bHold)
			return;
			
		if (false == bReward)
		{
			RewardList.transform.FindChild("blackpanel").gameObject.SetActive(true);
			bReward = true;
			
			// The coroutine runs on every open. It builds the icons only the first time but resets
			// the scroll position each time.
			StartCoroutine(DoRewardListReposition());
		}		
	}
	
	public void CloseRewardListBtn()
	{		
		if (true == bReward)
		{
			RewardList.transform.FindChild("blackpanel").gameObject.SetActive(false);
			bReward = false;
		}		
	}
	
	public void CloseEventGiftPopup()
	{
		if (true == bHold)
			return;
			
		// With the catalogue open, the close button first closes it and sends OnClick to the
		// RewardInfo button, instead of removing the popup.
		if (true == bReward)
		{
			CloseRewardListBtn();
			RewardList.transform.FindChild("RewardInfo").GetComponent<UIButton>().SendMessage("OnClick");
		}
		else
		{
			GetComponent<Popup>().RemovePop();	
		}
	}
	
	/// <summary>
	/// Sets a card's name, count and icon from the reward type. For table-backed types, v1 is the
	/// table id and v2 the count; for currencies and sweep tickets, v1 is the amount. If a lookup
	/// finds nothing, the name and icon key stay empty.
	/// </summary>
	private void SetGiftCard(UnityEngine.Transform obj, RewardValueDesc reward, bool bRewardList)
	{
		string itemName = string.Empty;
		string itemIndex = string.Empty;
		int num = 0;
		ASSET_TYPE? ASSET_Type = null;

		bool bCharacter = false;
		int itemGrate = 0;
		
		
		switch (reward.type )
		{
			case RewardType.Hero:
            {
                HeroBases heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(reward.v1);
                if (null != heroBase)
                {
                    itemName = heroBase.heroname;
                    itemIndex = heroBase.g_index;
					bCharacter = true;
					itemGrate = heroBase.grade;
                }

                num = reward.v2;
                ASSET_Type = ASSET_TYPE.ASSET_ICON_128;
                break;
            }
			case RewardType.Equip:
			{
				EquipItemAbility item = TableManagerCS.instance.EquipItemTable.FindAbility(reward.v1);
				if (null != item)
				{
					itemName = item.names;
					itemIndex = item.g_index;
					bCharacter = true;
					itemGrate = item.grade;
				}
				
				num = reward.v2;
				ASSET_Type = ASSET_TYPE.ASSET_ICON_ITEM;
				break;
			}
			case RewardType.Gems:
			{
				itemName = SSLocalization.Format("mainlobby", 261);
				itemIndex = "dia_e_i";
				num = reward.v1;
				ASSET_Type = ASSET_TYPE.ASSET_ICON_128;
				break;
			}
			case RewardType.Ruby:
			{
				itemName = SSLocalization.Format("mainlobby", 262);
				itemIndex = "ruby_e_i";
				num = reward.v1;
				ASSET_Type = ASSET_TYPE.ASSET_ICON_128;
				break;
			}
			case RewardType.Gold:
			{
				itemName = SSLocalization.Format("mainlobby", 263);
				itemIndex = "gold_e_i";
				num = reward.v1;	
				ASSET_Type = ASSET_TYPE.ASSET_ICON_128;
				break;
			}
			case RewardType.DPlayPoint:
			{
				itemName = SSLocalization.Format("mainlobby", 264);
				itemIndex = "key_e_i";
				num = reward.v1;
				ASSET_Type = ASSET_TYPE.ASSET_ICON_128;
				break;
			}
			case RewardType.SweepTicket:
			{
				itemName = SSLocalization.Format("Shop", 174);
				itemIndex = "sweep_i";
				num = reward.v1;
				ASSET_Type = ASSET_TYPE.ASSET_ICON_ITEM;
				break;
			}
			case RewardType.RandomCoupon:
			{
				RandomCouponInfo random = TableManagerCS.instance.RandomCouponTable.Find(reward.v1);
				if( random != null )
				{
					itemName = random.names;
					itemIndex = random.g_index;
					if( itemIndex == "weapon2_i" )
						itemIndex = "weapon2_i2";//오지팔찌는 2로 쓰기로 합니다.
						
					num = reward.v2;
				}
				ASSET_Type = ASSET_TYPE.ASSET_ICON_128;
				break;
			}
			case RewardType.OptionalCoupon:
			{
				var coupon = TableManagerCS.instance.OptionalCouponTable.FindCouponGroupDescUseUidx(reward.v1);
				if( coupon != null )
				{
					itemName = coupon.name;
					itemIndex = coupon.g_index;
					num = reward.v2;
				}
				ASSET_Type = ASSET_TYPE.ASSET_ICON_128;
				break;
			}				
			case RewardType.ConsumableItem:
        	case RewardType.HeroMaterial:
		    case RewardType.CraftMaterial:
		    {
				Item item = TableManagerCS.instance.ItemTable.Find(reward.v1);
				if( item != null )
				{
					itemName = item.itmnames;
					itemIndex = item.g_index;
					num = reward.v2;
				}
				ASSET_Type = ASSET_TYPE.ASSET_ICON_ITEM;
				break;
            }
		}

        // A zero count shows an empty label instead of "0".
        if (0 == num)
        {
            obj.FindChild("value").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            obj.FindChild("value").GetComponent<UILabel>().text = num.ToString();
        }

		// On card slots the name, photo and front objects sit under "value"; on catalogue icons
		// they are direct children.
		if( false == bRewardList )
		{
			obj = obj.FindChild("value");
		}
		
		obj.FindChild("name").GetComponent<UILabel>().text = itemName;
		obj.FindChild("photo").GetComponent<UITexture>().mainTexture = ManagerCS.instance.Asset_Datas[(int)ASSET_Type].Load(itemIndex) as Texture2D;
		
		// Only Hero and Equip set bCharacter, so only they show a grade star, using the sprite
		// "<grade>_star".
		if( bCharacter )
		{
			obj.FindChild("photo/star").GetComponent<UISprite>().spriteName = itemGrate + "_star";
			obj.FindChild("photo/star").GetComponent<UISprite>().MakePixelPerfect();
			obj.FindChild("photo/star").gameObject.SetActive( true );
		}

		// The front covers a card slot until it is revealed and is hidden on catalogue icons.
		obj.FindChild("front").gameObject.SetActive( !bRewardList );
		
		// Catalogue icons also get this handler, but their front is inactive.
		EventDelegate.Set( obj.FindChild("front").GetComponent<UIEventTrigger>().onClick, SelectChooseCard );
	}
	
	IEnumerator DoRewardListReposition()
	{
		GameObject grid = RewardList.transform.FindChild("board/Sprite/Scroll View/Grid").gameObject;
		// The icons are built only on the first open, so reopening does not duplicate them.
		if( false == bShownReward )
		{
			RewardList.SetActive( true );
			bShownReward = true;
		
			GameObject res = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_DUNGEON, "UI_Event_Dungeon/GiftBox/GiftIcon", "prefab") as GameObject;
			for (int i = 0; i < GiftBox_GetChoiceListResult.cataloglist.Count; ++i )
			{
				GameObject add = NGUITools.AddChild(grid, res);
				SetGiftCard(add.transform, GiftBox_GetChoiceListResult.cataloglist[i], true);
			}
			
			// Waits one frame so UIGrid sees the newly added children before it repositions.
			yield return null;
			grid.GetComponent<UIGrid>().repositionNow = true;
		}
		
		
		yield return null;
		// The scroll view is the grid's parent. It resets after another frame so it uses the
		// repositioned layout.
		grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	IEnumerator DoAnimationCard1()
	{
		// With default timings, input stays locked for about 3.7 s: five 0.2 s steps plus the 2.7
		// s wait.
		bHold = true;

        StartSound(2104, 0.55f);

        // Starts at 1, so slot child 0 never gets the first effect.
        for (int i = 1; i < 6; ++i)
		{
			yield return new WaitForSeconds(cardEff1Interval);
			CardList.transform.GetChild(i).FindChild("1_card_effect").gameObject.SetActive(true);
		}
		
		yield return new WaitForSeconds(cardEff2Startwait);
		
		for (int i = 0; i < 6; ++i)
		{
			CardList.transform.GetChild(i).FindChild("2_card_effect").gameObject.SetActive(true);
		}
		
		bHold = false;
        yield return null;
    }
	
	/// <summary>
	/// Reveals the tapped card. It runs from SelectChooseCard's click, and StartCoroutine runs the
	/// body up to the first yield immediately. That is why GetCurrentCardPos can still read
	/// UIEventTrigger.current here.
	/// </summary>
	IEnumerator DoAnimationCard2()
	{
		bHold = true;

        StartSound(2105);
		StartCoroutine(DoAnimationCard3());
		
		int pos = GetCurrentCardPos();
		var choosePos = CardList.transform.FindChild(pos.ToString());
		{
			Transform[] trans = choosePos.GetComponentsInChildren<Transform>();
			StartCoroutine(DoAnimationLayer(trans, cardChooseStartLayerTime, (int)GameLayer.Popup3D));//레이어 변경
		}
		
		// The index picks a specific tween by its order among the components on the slot, so
		// reordering components on the prefab changes which tween plays.
		choosePos.GetComponents<TweenScale>()[1].enabled = true;//선택한 카드는 커짐
		choosePos.GetComponents<TweenRotation>()[2].enabled = true;//선택한 카드 회전
		choosePos.FindChild("GiftIcon/value/front").GetComponents<TweenAlpha>()[2].enabled = true;//선택한 카드는 현재 카드밖에 없으니까 알파[미리 선택한 카드의 알파값을 조정함, 아니면 사라짐]
		
		choosePos.FindChild("e_com_ex").gameObject.SetActive(true);//선택한 카드
		choosePos.FindChild("e_com_box_2").gameObject.SetActive(true);//선택한 카드
		
		transform.FindChild("Camera/Anchor/Panel/backpanel").gameObject.SetActive(true);
		transform.FindChild("Camera/Anchor/Panel/Whitepanel").gameObject.SetActive(true);
		
		// The chosen card moves to the front layer only after this wait.
		yield return new WaitForSeconds(cardChooseFlipWait);
		
		{
			Transform[] trans = choosePos.GetComponentsInChildren<Transform>();
			StartCoroutine(DoAnimationLayer(trans, cardChooseStartLayerTime, (int)GameLayer.Popup3DFront));//레이어 변경
		}
		
		transform.FindChild("Camera/Anchor/Panel/resultpanel").gameObject.SetActive(true);//선택한 카드
		EventDelegate.Set(transform.FindChild("Camera/Anchor/Panel/resultpanel/btn").GetComponent<UIButton>().onClick, delegate()
		{
			GetComponent<Popup>().RemovePop();
		});
		
		// pos is 1-based, so child pos-1 is the chosen card and is skipped. The other five animate
		// one every cardFlipOtherInterval, about 1.25 s with defaults, before the final 1.5 s
		// wait.
		for (int i = 0; i < 6; ++i)
		{
			if( pos - 1 == i )
				continue;
				
			var otherPos = CardList.transform.GetChild(i);
			{
				Transform[] trans = otherPos.GetComponentsInChildren<Transform>();
				StartCoroutine(DoAnimationLayer(trans, cardOtherStartLayerTime, (int)GameLayer.Popup3D));//레이어 변경
				// Both layer calls start together. The shorter delay sets Popup3D first, and 0.4 s
				// later popup wins.
				StartCoroutine(DoAnimationLayer(trans, cardOtherWaitLayerTime, (int)GameLayer.popup));//레이어 변경
			}			
			
			otherPos.GetComponents<TweenScale>()[0].enabled = true;//선택 안된 카드는 작아짐
			otherPos.GetComponents<TweenPosition>()[3].enabled = true;//선택 안된 카드는 뒤로 감
			otherPos.GetComponents<TweenRotation>()[1].enabled = true;//선택 안된 카드 회전
			otherPos.FindChild("GiftIcon/value/front").GetComponents<TweenAlpha>()[1].enabled = true;//선택 안된 카드의 알파값을 올림
			
		
			yield return new WaitForSeconds(cardFlipOtherInterval);
		}
		
		yield return new WaitForSeconds(cardAnimationEndIntervalSplit);
		bHold = false;
    }

	/// <summary>
	/// Hides the second effect on all six cards for cardEff2OnOffInterval, 4.5 s by default, then
	/// shows it again.
	/// </summary>
	IEnumerator DoAnimationCard3()
	{
		for (int i = 0; i < 6; ++i)
		{
			CardList.transform.GetChild(i).FindChild("2_card_effect").gameObject.SetActive(false);
		}
		
		yield return new WaitForSeconds(cardEff2OnOffInterval);
		
		for (int i = 0; i < 6; ++i)
		{
			CardList.transform.GetChild(i).FindChild("2_card_effect").gameObject.SetActive(true);
		}
	}
	
	IEnumerator DoAnimationLayer(UnityEngine.Transform[] trans, float time, int layer)
	{
		// Even a zero delay yields at least one frame before the layers change.
		yield return new WaitForSeconds(time);
		
		for (int j = 0; j < trans.Length; ++j)
		{
			trans[j].gameObject.layer = layer;
		}			
	}
	
	/// <summary>
	/// One-shot card tap handler. bOpenCard blocks any later tap, even after the animation ends.
	/// </summary>
	private void SelectChooseCard()
	{
		if ( true == bHold )
			return;
		
		if( false == bOpenCard )
		{
			bOpenCard = true;
			for (int i = 0; i < showCardList.Count; ++i)
			{
				var temp = showCardList[i];
				int randomIndex = Random.Range(i, showCardList.Count);
				showCardList[i] = showCardList[randomIndex];
				showCardList[randomIndex] = temp;               
			}

            // Example: tapping slot "3" gives chooseIndex 2. If takeinfo landed at index 5 after
            // the shuffle, entries 2 and 5 swap, so takeinfo always ends up under the tapped card.
            int takeinfo = showCardList.FindIndex(row => row == GiftBox_GetChoiceListResult.takeinfo);
            int chooseIndex = GetCurrentCardPos() - 1;
            if (chooseIndex != takeinfo)
            {
                var temp = showCardList[chooseIndex];
                showCardList[chooseIndex] = showCardList[takeinfo];
                showCardList[takeinfo] = temp;
            }

            // Refills the faces so they match the new order before the reveal shows them.
            for (int i = 0; i < CardList.transform.childCount; ++i)
			{
				UnityEngine.Transform obj = CardList.transform.GetChild(i).GetChild(0);
				SetGiftCard(obj, showCardList[i], false);
			}
			
			StartCoroutine(DoAnimationCard2());

			// The choice request goes out with an empty parameter list, and NetworkRev waits for
			// its reply.
			gPacket.Clear();
			NetworkCS.instance.Connect(PacketType.GiftBox_ChoiceRequestParameter, gPacket, RevDelegate, false);
			StartCoroutine(NetworkRev(PacketType.GiftBox_ChoiceRequestParameter));
		}
	}
	
	private int GetCurrentCardPos()
	{
		// front → value → GiftIcon → slot. The slot name is parsed as its 1-based position, and
		// int.Parse throws if the name is not numeric.
		return int.Parse(UIEventTrigger.current.transform.parent.parent.parent.name);
	}

    private void StartSound(int soundnum, float delay = 0.0f)
    {
        // Delays the sound without blocking the caller.
        StartCoroutine(PlaySoundCoroutine(soundnum, delay));
    }
    private IEnumerator PlaySoundCoroutine(int soundnum, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundPlay.instance.Play(soundnum, SOUND_TYPE.EFFECT_TYPE);
    }

    /// <summary>
    /// Network callback. It only stores the raw reply for NetworkRev to handle.
    /// </summary>
    private void RevDelegate(ref string param)
    {
        gRevParam = param;
    }

    private IEnumerator NetworkRev(PacketType pType)
    {
        // The do-while waits at least one frame, then keeps waiting until a reply string arrives.
        do
        {
            yield return null;
        }
        while (null == gRevParam);

        // The true branch is the one that deserializes and applies the reply.
        if (true == NetworkCS.CheckNetworkError())
        {
            Debug.Log("pType : " + pType);
            switch (pType)
            {
                case PacketType.GiftBox_ChoiceRequestParameter:
                    {
                        GiftBox_ChoiceResultParameter res = JsonConvert.DeserializeObject<GiftBox_ChoiceResultParameter>(gRevParam);

                        // A reply without a reward shows message 268 and leaves the lobby state
                        // unchanged.
                        if (null == res.reward)//error
                        {
                            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 268), null);
                        }
                        else
                        {
                            // On success, the lobby gets one more new-message count and the
                            // server's GiftBoxState.
                            _uiController.GetEnterLobby.newMsgCnt++;
                            _uiController.GetEnterLobby.GiftBoxState = res.GiftBoxState;
                        }
                    }
                    break;
            }
        }
        else
        {
            int errorCode = NetworkCS.ResultValue;
            // Only result 9001 is handled. It shows message 268 and resets the lobby's event index
            // to 0; other codes do nothing here.
            if (errorCode == 9001)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 268), null);
                _uiController.GetEnterLobby.GiftBoxState.evtidx = 0;
            }
        }

        // Cleared so a later wait starts from null again.
        gRevParam = null;

    }
}
