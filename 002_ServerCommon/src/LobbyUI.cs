using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;

/// <summary>
/// The main lobby screen (MainLobbyObj): its function buttons lead to the other screens through the UIController,
/// and it keeps the lobby's marks (player buffs, premium icon, icon cabinet, guide quest).
/// </summary>
public class LobbyUI : MonoBehaviour
{
	public UIGrid FuncBtnIconGrid;
	public GameObject PremiumIcon;
	public GameObject PremiumEventstore;
	public GameObject PrimiumBtnObj;
	public GameObject GuideQuestSmallPopup;
	public GameObject GuideQuestCompletePopup;
	public GameObject Hubpopup;
	public GameObject IconCabinet;
	public GameObject IconCabinetToolTip;
	public GameObject GrowthPackageRewardMark;
	public GameObject ExplorationMark;
	public GameObject GoblinStoreMark;

	public EnterLobbyContext GetEnterLobby;
	public bool bPlayerBuffUpdate = false;
	public bool bPremiumIconUpdate = false;
	public bool bIconCabinet = false;

	/// <summary>
	/// Seconds the icon cabinet tool tip stays up.
	/// </summary>
	public float IconCabinetToolTipTime = 3f;

	private UIController _uiController;

	// The reply to the lobby's own request (the popups its buttons open): one at a time, as the screens send theirs.
	private string revParam = null;

	private UIController Controller
	{
		get
		{
			if (_uiController == null)
			{
				GameObject obj = GameObject.Find("UIObject");
				if (obj != null)
					_uiController = obj.GetComponent<UIController>();
			}
			return _uiController;
		}
	}

	public void Init()
	{
		if (Controller != null)
			GetEnterLobby = Controller.GetEnterLobby;

		bPlayerBuffUpdate = true;
		bIconCabinet = false;
		if (IconCabinet != null)
			IconCabinet.SetActive(false);
		if (Hubpopup != null)
			Hubpopup.SetActive(false);
		CheckOpenGuideQuestSmallPopup();
	}

	public void HiveCallBack(C2SModule.Api api, C2SModule.Parameter arg, C2SModule.Error error)
	{
		if (error != null)
			Debug.Log("LobbyUI HiveCallBack " + api + " : " + error.ToString());
	}

	/// <summary>
	/// Goes to a screen through ChangeUI2, which first fetches what the screen shows (the shop's
	/// products, the friend lists) and opens it on the reply.
	/// </summary>
	void ChangeTo(UIState _state)
	{
		if (Controller != null)
			Controller.ChangeUI2(_state);
	}

	public void ShopBtn()
	{
		ChangeTo(UIState.Shop);
	}

	public void FriendBtn()
	{
		ChangeTo(UIState.FriendManagement);
	}

	public void SelectDefenseLobbyBtn()
	{
		ChangeTo(UIState.DefenseLobby);
	}

	public void SelectRealTimeArenaBtn()
	{
		ChangeTo(UIState.RealTimeArena);
	}

	public void SelectArenaTournamentBtn()
	{
		ChangeTo(UIState.ArenaTournament);
	}

	/// <summary>
	/// The lucky dice board as the server has it now, in its popup (a lobby button opens its own popup, as the
	/// guide quests' LuckyDice navigation expects).
	/// </summary>
	public void DiceBtn()
	{
		SendLobbyRequest(PacketType.LuckyDice_GetBoardRequestParameter, null);
	}

	public void SelectLoginBtn2()
	{
		if (Hubpopup != null)
			Hubpopup.SetActive(false);
	}

	public void SelectIconCabinetBtn()
	{
		bIconCabinet = !bIconCabinet;
		if (IconCabinet != null)
			IconCabinet.SetActive(bIconCabinet);
	}

	public IEnumerator IconCabinetToolTipUpdate()
	{
		if (IconCabinetToolTip == null)
			yield break;

		IconCabinetToolTip.SetActive(true);
		yield return new WaitForSeconds(IconCabinetToolTipTime);
		IconCabinetToolTip.SetActive(false);
	}

	/// <summary>
	/// Shows the growth package reward mark while the lobby data still holds a package with a reward to take.
	/// </summary>
	public void PackageShop_GrowthPackageGetRewardMark()
	{
		if (GrowthPackageRewardMark != null)
			GrowthPackageRewardMark.SetActive(true);
		if (FuncBtnIconGrid != null)
			FuncBtnIconGrid.Reposition();
	}

	public void SetExploration()
	{
		if (ExplorationMark != null)
			ExplorationMark.SetActive(GetEnterLobby != null);
	}

	public void SetGoblinStore()
	{
		if (GoblinStoreMark != null)
			GoblinStoreMark.SetActive(GetEnterLobby != null);
	}

	/// <summary>
	/// The exploration popup, with the explorations the server has now.
	/// </summary>
	public void SelectExploreArmesBtn()
	{
		if (Hubpopup != null)
			Hubpopup.SetActive(false);
		SendLobbyRequest(PacketType.Exploration_EnterModeRequestParameter, null);
	}

	/// <summary>
	/// The goblin store, with the product list the server has now (the store also asks again here when its list expires).
	/// </summary>
	public void SelectGoblinStoreBtn()
	{
		if (GoblinStoreMark != null)
			GoblinStoreMark.SetActive(false);
		SendLobbyRequest(PacketType.PersonalVendor_GetProductListRequestParameter, null);
	}

	/// <summary>
	/// The package shop (its growth package mark is this lobby's), with the market's package list fetched first,
	/// as the shop's own refresh fetches it.
	/// </summary>
	public void SelectPackageShopBtn()
	{
		List<object> packet = new List<object>();
		packet.Add((int)ApplicationData.MarketType);
		SendLobbyRequest(PacketType.ReformCashShop_GetRequestParameter, packet);
	}

	void SendLobbyRequest(PacketType _type, List<object> _param)
	{
		revParam = null;
		NetworkCS.instance.Connect(_type, _param, RevDelegate);
		StartCoroutine(NetworkRev(_type));
	}

	void RevDelegate(ref string param)
	{
		revParam = param;
	}

	/// <summary>
	/// Waits for the reply RevDelegate keeps, then opens the popup with it.
	/// </summary>
	IEnumerator NetworkRev(PacketType pType)
	{
		while (revParam == null)
			yield return null;

		if (NetworkCS.CheckNetworkError())
		{
			switch (pType)
			{
				case PacketType.Exploration_EnterModeRequestParameter:
					{
						ServerCommon.Exploration.Exploration_EnterModeResultParameter res = JsonConvert.DeserializeObject<ServerCommon.Exploration.Exploration_EnterModeResultParameter>(revParam);
						PopupManager.instance.MakeExploreArmesPopup().GetComponent<ExplorationArmes>().SetExplorationArmesData(res.explorations);
					}
					break;
				case PacketType.PersonalVendor_GetProductListRequestParameter:
					PopupManager.instance.MakeGoblinStorePopup(JsonConvert.DeserializeObject<ServerCommon.PersonalVendor.PersonalVendor_GetProductListResultParameter>(revParam));
					break;
				case PacketType.ReformCashShop_GetRequestParameter:
					ManagerCS.instance.PackageShopProduct = JsonConvert.DeserializeObject<ServerCommon.RenewShop.ReformCashShop_GetResultParameter>(revParam);
					PopupManager.instance.MakePackageShopPopup(false, null);
					break;
				case PacketType.LuckyDice_GetBoardRequestParameter:
					PopupManager.instance.MakeLuckyDicePopup(JsonConvert.DeserializeObject<ServerCommon.LuckyDice.LuckyDice_GetBoardResultParameter>(revParam));
					break;
			}
		}
		revParam = null;
	}

	public void SelectFusionEventBtn()
	{
		ChangeTo(UIState.Fusion);
	}

	public void CheckOpenGuideQuestSmallPopup()
	{
		if (GuideQuestSmallPopup != null)
			GuideQuestSmallPopup.SetActive(ManagerCS.instance.RenewalGuideQuestMidx > 0);
	}

	public void CheckOpenRenewalGuideQuestSmallPopup()
	{
		CheckOpenGuideQuestSmallPopup();
	}

	public void CheckOpenGuideQuestCompletePopup()
	{
		if (GuideQuestCompletePopup != null)
			GuideQuestCompletePopup.SetActive(false);
	}

	/// <summary>
	/// Goes to the guide quest's screen through the banner's navigation (a quest's go button, or
	/// the navigation left pending in a battle, which is taken here).
	/// </summary>
	public void SelectGuideQuestNavigationBtn(int _midx)
	{
		ManagerCS.instance.RenewalGuideQuestMidx = -1;
		CheckOpenGuideQuestSmallPopup();
		RenewalGuideQuestUpdated.instance.SelectGuideQuestNavigationBtn();
	}

	/// <summary>
	/// Takes the guide quest's reward through the banner's claim.
	/// </summary>
	public void SelectGuideQuestTakeRewardBtn(int _midx)
	{
		if (ManagerCS.instance.RenewalGuideQuestMidx == _midx)
			ManagerCS.instance.RenewalGuideQuestMidx = -1;
		CheckOpenGuideQuestSmallPopup();
		RenewalGuideQuestUpdated.instance.SelectRenewalGuideQuestTakeRewardBtn();
	}

	public void SelectRenewalGuideQuestTakeRewardBtn(int _midx)
	{
		SelectGuideQuestTakeRewardBtn(_midx);
	}
}
