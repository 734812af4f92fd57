/*
 * Fills a guide-quest popup for one task in one of two modes. The help mode looks up the task's
 * explanation and reward by `midx` in the guide quest table. It then shows the reward either as a
 * loaded texture with grade colour and stars, or as a plain sprite. The complete mode hides the
 * reward panel and turns the button into a claim button. Both modes store the task, because the
 * button handlers later pass its `midx` to the lobby UI. A setup method must run before any click.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupGuideQuestHelp : MonoBehaviour
{
	/// <summary>
	/// Written by both setup methods and read by the button handlers.
	/// </summary>
	private PerformGuideQuestTask GuideQuestCurrentTask;
	
	public GameObject RewardPop;
	public UITexture Reward_IconTex;
	public UISprite Reward_IconStar;
	public UISprite Reward_IconSp;
	public UISprite Reward_IconBack;
	public UILabel Reward_Explain;

	public UILabel NextQuestInfo;
	public UILabel MainText;
	public UIButton FuncBtn;
	public UILabel FuncBtnText;

	public void SetGuideQuestHelpPopup(PerformGuideQuestTask _currentTask)
	{
		GuideQuestCurrentTask = _currentTask;

		NextQuestInfo.text = TableManagerCS.instance.GuideQuestTable.infoName.Find(row => row.midx == _currentTask.midx).explain;

		GuideQuestTable.RewardInfo rowReward = TableManagerCS.instance.GuideQuestTable.rewardList.Find(row => row.midx == _currentTask.midx);

		// Only the reward type, v1 and v2 come from the table row; the fourth argument is fixed at
		// 0.
		RewardValueDesc rewardValueDesc = new RewardValueDesc(rowReward.rewardtype, rowReward.v1, rowReward.v2, 0);
		// Hero, pet and equip rewards swap to the texture icon and take colour and stars from the
		// looked-up row's grade. Every other type shows a sprite named by FindIconName on the
		// default background colour.
		switch (rewardValueDesc.type) 
		{
		case RewardType.Hero:
			Reward_IconSp.gameObject.SetActive(false);
			Reward_IconTex.gameObject.SetActive(true);
			{
				HeroBases row = TableManagerCS.instance.HeroTable.FindHeroBase(rewardValueDesc.v1);
				Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, row.g_index);
				Reward_IconBack.color = DefineClass.getHeroBackColor(row.grade);
				Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, row.grade);
				Reward_IconStar.MakePixelPerfect();
				Reward_IconStar.transform.localScale = DefineClass.VECTOR_06;
			}
			break;
		case RewardType.Pet:
			Reward_IconSp.gameObject.SetActive(false);
			Reward_IconTex.gameObject.SetActive(true);
			{
				ServerCommon.DataTables.Pets.PetPrime row = TableManagerCS.instance.PetTable.FindPetBase(rewardValueDesc.v1);
				Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, row.g_index);
				Reward_IconBack.color = DefineClass.getPetBackColor(row.grade);
				// Unlike the hero and equip cases, the pet star sprite also depends on the pet's
				// maxLV.
				Reward_IconStar.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, row.maxLV, row.grade);
				Reward_IconStar.MakePixelPerfect();
				Reward_IconStar.transform.localScale = DefineClass.VECTOR_06;
			}
			break;
		case RewardType.Equip:
			Reward_IconSp.gameObject.SetActive(false);
			Reward_IconTex.gameObject.SetActive(true);
			{
				EquipItemAbility row = TableManagerCS.instance.EquipItemTable.FindAbility(rewardValueDesc.v1);
				// Equip icons load from the item icon asset type rather than the 128 icon set that
				// heroes and pets use.
				Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, row.g_index);
				Reward_IconBack.color = DefineClass.getEquipBackColor(row.grade);
				Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, row.grade);
				Reward_IconStar.MakePixelPerfect();
				Reward_IconStar.transform.localScale = DefineClass.VECTOR_06;
			}
			break;
		default:
			Reward_IconTex.gameObject.SetActive(false);
			Reward_IconSp.gameObject.SetActive(true);
			Reward_IconSp.spriteName = TableManagerCS.instance.FindIconName(rewardValueDesc, false);

			Reward_IconBack.color = DefineClass.DEFAULT_BGCOLOR;
			break;
		}
		Reward_Explain.text = ManagerCS.instance.GetRewardExplain(rewardValueDesc);

		MainText.text = SSLocalization.Get("mainlobby", 463);
		FuncBtnText.text = SSLocalization.Get("mainlobby", 452);

		// Clearing first leaves only the current mode's handler on the button. A popup reused in
		// the other mode would otherwise fire both handlers.
		FuncBtn.onClick.Clear();
		FuncBtn.onClick.Add(new EventDelegate(NavigationBtn));
	}

	public void SetGuideQuestHelpCompletePopup(PerformGuideQuestTask _currentTask)
	{		
		GuideQuestCurrentTask = _currentTask;

		// Only this method touches RewardPop.
		RewardPop.SetActive(false);

		MainText.text = SSLocalization.Get("mainlobby", 473);
		FuncBtnText.text = SSLocalization.Get("mainlobby", 254);
		
		FuncBtn.onClick.Clear();
		FuncBtn.onClick.Add(new EventDelegate(TakeRewardBtn));
	}


	public void TakeRewardBtn()
	{
		// Each click looks up the lobby again through the scene object named "UIObject".
		LobbyUI _LobbyUI = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
		_LobbyUI.SelectGuideQuestTakeRewardBtn(GuideQuestCurrentTask.midx);		
	}

	public void NavigationBtn()
	{
		LobbyUI _LobbyUI = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
		// Both this handler and the close handler call CheckOpenGuideQuestSmallPopup before
		// acting.
		_LobbyUI.CheckOpenGuideQuestSmallPopup();
		_LobbyUI.SelectGuideQuestNavigationBtn(GuideQuestCurrentTask.midx);
	}

	public void SelectCloseBtn()
	{
		LobbyUI _LobbyUI = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
		_LobbyUI.CheckOpenGuideQuestSmallPopup();
		GetComponent<Popup>().PressCloseBtn();
	}
}
