/*
 * Fills a guide-quest popup from a server journal result. SetPopupGuideQuest stores the result,
 * picks the first unfinished task and the first grade whose reward is not taken, and fills the
 * quest, detail and reward tabs only when both lookups succeed. The tab methods read the three
 * stored fields, so they depend on that setup having run first. The two button handlers pass the
 * current task's midx to the lobby UI found under the "UIObject" object.
 */
using UnityEngine;
using ServerCommon.DataTables;
using ServerCommon;
using System.Collections.Generic;
using DataTables = ServerCommon.DataTables;

public class PopupGuideQuest : MonoBehaviour
{

	/// <summary>
	/// The whole server result; its list count is also the number of grades used by the detail
	/// gauge and the reward list.
	/// </summary>
	ServerCommon.GuideQuest_GetJournalListResultParameter GuideQuestData;
	/// <summary>
	/// First task with bDone == 0; SetQuestInfoTab may clamp its prgCur.
	/// </summary>
	ServerCommon.PerformGuideQuestTask GuideQuestCurrentTask;
	/// <summary>
	/// First grade whose bTake is false; grades below it are shown as cleared.
	/// </summary>
	ServerCommon.GuideQuestGradeRewardsInfo GuideQuestGradeInfo;
    public UILabel QuestTitle;
    public UILabel QuestDetail;
    public UISprite QuestRewardIconSp;
    public UITexture QuestRewardIconTx;
    public UILabel QuestRewardName;
    public UIProgressBar QuestGaugeBar;
    public UILabel QuestGaugeValue;

    public UIButton AcceptBtn;
    public UIButton NaviBtn;


    public UIProgressBar DetailGradeGaugeBar;


    public GameObject RewardListItemGrid;

	public void SetPopupGuideQuest(ServerCommon.GuideQuest_GetJournalListResultParameter _data)
	{

		GuideQuestData = _data;

		if( GuideQuestData == null )
		{
			Debug.LogError("GuideQuestData is Null");
			return;
		}

		// Each failed lookup logs and returns before any tab is filled, so the popup keeps
		// whatever its widgets showed before.
		GuideQuestCurrentTask = find_Task_GuideQuest (_data.guideQuestList );
		if(GuideQuestCurrentTask == null)
		{
			Debug.LogError("GuideQuestCurrentTask is Null");
			return;
		}
		GuideQuestGradeInfo = find_GradeReward_GuideQuest(_data.list);
		if(GuideQuestGradeInfo == null )
		{
			Debug.LogError("GuideQuestGradeInfo is Null");
			return;	
		}


		SetQuestInfoTab();
		SetDetailTab();
		SetRewardInfoTab();

	}


	void SetQuestInfoTab()
	{
		GuideQuestTable.InfoName info = TableManagerCS.instance.GuideQuestTable.infoName.Find(row => row.midx == GuideQuestCurrentTask.midx);
        QuestTitle.text = "[b]"+ info.title +"[/b]";
        QuestDetail.text = info.explain;
		
		
		// The reward row with the same midx; its rewardtype, v1 and v2 form the RewardValueDesc
		// used for the sprite name and the reward text.
		GuideQuestTable.RewardInfo rewardinfo = TableManagerCS.instance.GuideQuestTable.rewardList.Find(row => row.midx == GuideQuestCurrentTask.midx );
		RewardValueDesc desc = new RewardValueDesc(rewardinfo.rewardtype, rewardinfo.v1, rewardinfo.v2 );

        // Hero, pet and equip rewards show a texture loaded by the g_index of the row found with
        // v1, while any other type shows an atlas sprite; only one of the two icon objects is left
        // active.
        switch ((RewardType)rewardinfo.rewardtype)
        {
            case RewardType.Hero:
                QuestRewardIconSp.gameObject.SetActive(false);
                QuestRewardIconTx.gameObject.SetActive(true);

                DataTables.HeroBases heroBasesAsset = TableManagerCS.instance.HeroTable.FindHeroBase(rewardinfo.v1);
                QuestRewardIconTx.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroBasesAsset.g_index);
                break;

            case RewardType.Pet:
                QuestRewardIconSp.gameObject.SetActive(false);
                QuestRewardIconTx.gameObject.SetActive(true);

                DataTables.Pets.PetPrime petPrimeAsset = TableManagerCS.instance.PetTable.FindPetBase(rewardinfo.v1);
                QuestRewardIconTx.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, petPrimeAsset.g_index);

                break;

            case RewardType.Equip:
                QuestRewardIconSp.gameObject.SetActive(false);
                QuestRewardIconTx.gameObject.SetActive(true);

                DataTables.EquipItemAbility equipBasesAsset = TableManagerCS.instance.EquipItemTable.FindAbility(rewardinfo.v1);
                QuestRewardIconTx.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, equipBasesAsset.g_index);
                break;

            default:
                QuestRewardIconTx.gameObject.SetActive(false);
                QuestRewardIconSp.gameObject.SetActive(true);

                QuestRewardIconSp.spriteName = TableManagerCS.instance.FindIconName(desc);
                break;
        }
		
		QuestRewardName.text = ManagerCS.instance.GetRewardExplain(desc);

        // Once progress reaches the maximum, prgCur is clamped, so 7 of 5 shows as 5/5 with a full
        // bar, and the accept button replaces the navigation button.
        if (GuideQuestCurrentTask.prgCur >= GuideQuestCurrentTask.prgMax)
        {
            GuideQuestCurrentTask.prgCur = GuideQuestCurrentTask.prgMax;
            AcceptBtn.gameObject.SetActive(true);
            NaviBtn.gameObject.SetActive(false);
        }
        else
        {
            AcceptBtn.gameObject.SetActive(false);
            NaviBtn.gameObject.SetActive(true);
        }


        QuestGaugeValue.text = SSLocalization.Format("popupCS", 44, GuideQuestCurrentTask.prgCur, GuideQuestCurrentTask.prgMax );
		// Both values are cast to float so the ratio is fractional, e.g. 3 of 5 gives 0.6 rather
		// than 0.
		QuestGaugeBar.value = (float)GuideQuestCurrentTask.prgCur /(float)GuideQuestCurrentTask.prgMax;
    }


	public void TakeRewardBtn()
	{
        // The lobby is looked up on each click rather than cached.
        LobbyUI lobby =	GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
        lobby.SelectGuideQuestTakeRewardBtn(GuideQuestCurrentTask.midx);
    }

	public void NavigationBtn()
	{
        LobbyUI lobby =	GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
        lobby.SelectGuideQuestNavigationBtn(GuideQuestCurrentTask.midx);
    }

	private void SetDetailTab()
	{

		// Completed grades give (grade-1)/count, and progress is read as a percent scaled by a
		// fixed 0.25; with 4 grades, grade 2 and progress 50 this gives 0.25 + 0.125 = 0.375.
		DetailGradeGaugeBar.value = ((float)GuideQuestGradeInfo.grade-1 ) / GuideQuestData.list.Count + ((float)(GuideQuestGradeInfo.progress * 0.01f) * 0.25f);
	}







	private void SetRewardInfoTab()
	{

		// The prefab is loaded once and instantiated under the grid for each grade.
		GameObject obj = Resmanager.Load("UI/ListItem/" + "New_GuideQuestRewardList" ,"prefab" ) as GameObject;
		GameObject item = null;
		for( int i =0; i < GuideQuestData.list.Count; i ++ )
		{
			item = NGUITools.AddChild(RewardListItemGrid, obj);
			item.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Get("mainlobby", TableManagerCS.instance.GuideQuestTable.GetGradeExplainIdx( GuideQuestData.list[i].grade )  );
			item.transform.FindChild("title/icon").GetComponent<UISprite>().spriteName = GetBoxIconName((eGuideQuestGrade)GuideQuestData.list[i].grade);	
			// Reward j goes to the child named j+1 and its "reward" label, so the prefab needs a
			// numbered child for each reward of a grade.
			for( int j =0; j < GuideQuestData.list[i].rewards.Count ; j ++ )
			{
				item.transform.FindChild( (j+1).ToString() ).GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(GuideQuestData.list[i].rewards[j]);
				item.transform.FindChild( (j+1).ToString()+"/reward" ).GetComponent<UILabel>().text = ManagerCS.instance.GetRewardExplain( GuideQuestData.list[i].rewards[j] );
			} 
			// The "0_" or "1_" prefix drives the alphabetic sort below: grades below the current
			// untaken grade get "1_" and the "clear" mark, so they are placed after the grades
			// still to earn.
			item.name = "0_" + GuideQuestData.list[i].grade;

			if( GuideQuestData.list[i].grade < GuideQuestGradeInfo.grade )
			{	
				item.name = "1_" + GuideQuestData.list[i].grade;
				item.transform.FindChild("clear").gameObject.SetActive(true);
			}
			
		}

	    RewardListItemGrid.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
		RewardListItemGrid.GetComponent<UIGrid>().Reposition();
		
	}



	/// <summary>
	/// Any grade outside the four named values falls back to the beginner box sprite.
	/// </summary>
	private string GetBoxIconName(eGuideQuestGrade _type)
	{
		string spritename = string.Empty;
		switch(_type)
		{
		case eGuideQuestGrade.BEGINER:
			spritename = "rewardbox_a";
			break;
		case eGuideQuestGrade.INTERMEDIATER:
			spritename = "rewardbox_c";
			break;
		case eGuideQuestGrade.HIGHER:
			spritename = "rewardbox_sss";
			break;
		case eGuideQuestGrade.MASTER:
			spritename = "rewardbox_master";
			break;
		default:
			spritename = "rewardbox_a";
			break;
		}
		return spritename;
	}




	//
	// find_Task_GuideQuest
	// 퀘스트 리스트 중 아직 완료되지 않은 첫번째 퀘스트 정보 반환
	//
	private ServerCommon.PerformGuideQuestTask find_Task_GuideQuest( List<ServerCommon.PerformGuideQuestTask> _questlist )
	{
		// Null entries are skipped; the result stays null when the list is empty or every task is
		// done, which the caller logs as an error.
		ServerCommon.PerformGuideQuestTask _quest = null;
		
		for( int i =0; i <_questlist.Count; i++)
		{
			if( _questlist[i] != null )
			if( _questlist[i].bDone == 0)
			{
				_quest = _questlist[i];
				break;
			}
		}
		return _quest;
	}
	//
	// find_GradeReward_GuideQuest
	// 아직 수령하지 않은 단계의 보상 정보 반환.
	//
	private ServerCommon.GuideQuestGradeRewardsInfo find_GradeReward_GuideQuest( List<ServerCommon.GuideQuestGradeRewardsInfo> _rewardlist )
	{
		// Returns null when the list is empty or every grade's reward has been taken.
		ServerCommon.GuideQuestGradeRewardsInfo _grade = null;
		
		for( int i =0; i <_rewardlist.Count; i++)
		{
			if( _rewardlist[i].bTake == false )
			{
				_grade = _rewardlist[i];
				break;
			}
		}
		return _grade;
	}

}
