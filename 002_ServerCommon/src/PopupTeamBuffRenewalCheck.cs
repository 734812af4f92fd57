/*
 * Shows a confirmation popup for a set of heroes and the team buff they form, then hands the
 * result to a caller-supplied callback when the command button is pressed. Each SetTeamBuffInfo
 * overload follows the same order. It first calls CalcTeamBuffStatus, which asks the team buff
 * table for stat bonuses and stores the matching buff id in ActiveTeamBuffUidx. It then fills the
 * name, hero icons and state-specific text. The third overload and the GetReward state read
 * ActiveTeamBuffUidx, so the calculation must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

// 급여장창 영웅조합배치 체크 팝업
public class PopupTeamBuffRenewalCheck : MonoBehaviour {

	public GameObject[]	HeroIcon;
    public UILabel TeamBuffName;
	public UILabel IncAtkRate;
	public UILabel IncDefRate;
	public UILabel IncMaxHPRate;
	public UILabel AddEffect;
	public UIButton CommandBtn;			// 확인 버튼

	public GameObject AutoEquipText;	// 자동배치 묘사
	public GameObject DeleteText;		// 자동해제 묘사
	public GameObject RegisterText;		// 등록확인 묘사
	public GameObject GetRewardText;	// 보상획득 묘사

	/// <summary>
	/// Id of the buff matched by the last CalcTeamBuffStatus call; 0 means the heroes form no buff.
	/// </summary>
	long ActiveTeamBuffUidx = 0;

	public void SetTeamBuffInfo(ServerCommon.HeroTeamBuff.HeroTeamBuffDesc _teamBuff, TeamBuffCheckPopupState _state, Return_HeroTeamBuffDescDelegate _returnDlg)
	{
		// The name comes from the caller's uidx, not the computed one, so the stat lines and the
		// title can disagree if the two ids differ.
		this.CalcTeamBuffStatus(_teamBuff.heroidxlist);
		this.TeamBuffName.text = _teamBuff.uidx == 0 ? SSLocalization.Get("TeamBuff", 83) : TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffName(_teamBuff.uidx);

		this.SetHeroList(_teamBuff.heroidxlist);
		this.SetState(_state);
		
		// EventDelegate.Set replaces any earlier handler, so reusing the popup does not stack
		// callbacks.
		EventDelegate.Set(CommandBtn.onClick, delegate() 
		{
			_returnDlg(_teamBuff);
			this.GetComponent<Popup>().PressCloseBtn();
		});
	}

	/// <summary>
	/// The callback receives the caller's uidx and list unchanged, whatever buff CalcTeamBuffStatus
	/// finds.
	/// </summary>
	public void SetTeamBuffInfo(TeamBuffInfo _teamBuff, TeamBuffCheckPopupState _state, HeroTeamBuff_RegisterDelegate _regDlg)
	{
		this.CalcTeamBuffStatus(_teamBuff.clist);
		this.TeamBuffName.text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffName(_teamBuff.uidx);
		
		this.SetHeroList(_teamBuff.clist);
		this.SetState(_state);
		
		EventDelegate.Set(CommandBtn.onClick, delegate() 
		                  {
			_regDlg(_teamBuff.uidx, _teamBuff.clist);
			this.GetComponent<Popup>().PressCloseBtn();
		});
	}

	public void SetTeamBuffInfo(List<int> _herolist, TeamBuffCheckPopupState _state, HeroTeamBuff_RegisterDelegate _regDlg)
	{
		this.CalcTeamBuffStatus(_herolist);
		// Relies on ActiveTeamBuffUidx having just been set at the line above.
		this.TeamBuffName.text = ActiveTeamBuffUidx == 0 ? SSLocalization.Get("TeamBuff", 83) : TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffName(ActiveTeamBuffUidx);
		
		this.SetHeroList(_herolist);
		this.SetState(_state);
		
		EventDelegate.Set(CommandBtn.onClick, delegate()
		                  {
			// The field is read when the button is clicked, so it carries the value from the most
			// recent calculation on this popup.
			_regDlg(ActiveTeamBuffUidx, _herolist);
			this.GetComponent<Popup>().PressCloseBtn();
		});
	}
	
    // Called by: SetTeamBuffInfo
    private void SetHeroList(List<int> _heroidxList)
    {
        // Icons beyond the list length are hidden, and list entries beyond the icon count are
        // ignored.
        for (int i = 0; i < HeroIcon.Length; i++)
        {
            if (i < _heroidxList.Count)
            {
                // -1 hides the slot, while 0 keeps it visible as a placeholder with only the
                // "00_none" texture.
                if (_heroidxList[i] == -1)      // 빈 슬롯.
                {
                    HeroIcon[i].gameObject.SetActive(false);
                }
                else if (_heroidxList[i] == 0)   // 비어있음.
                {
                    HeroIcon[i].transform.FindChild("Icon").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "00_none");
                    HeroIcon[i].transform.FindChild("Back").gameObject.SetActive(false);
                    HeroIcon[i].transform.FindChild("Star").gameObject.SetActive(false);
                    HeroIcon[i].transform.FindChild("Synastry").gameObject.SetActive(false);
                }
                else
                {
                    // Any other value is treated as a hero index and looked up in the hero table
                    // for icon, grade and synastry.
                    HeroBases hbase = TableManagerCS.instance.HeroTable.FindHeroBase(_heroidxList[i]);

                    HeroIcon[i].transform.FindChild("Icon").GetComponent<UITexture>().mainTexture 
						= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, hbase.g_index);
                    HeroIcon[i].transform.FindChild("Back").GetComponent<UISprite>().color 
						= DefineClass.getHeroBackColor(hbase.grade);
                    HeroIcon[i].transform.FindChild("Star").GetComponent<UISprite>().spriteName 
						= DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, hbase.grade);
                    HeroIcon[i].transform.FindChild("Star").GetComponent<UISprite>().MakePixelPerfect();
					// The fixed scale is applied after MakePixelPerfect has sized the star sprite.
					HeroIcon[i].transform.FindChild("Star").GetComponent<UISprite>().transform.localScale = DefineClass.VECTOR_05;
					HeroIcon[i].transform.FindChild("Synastry").GetComponent<UISprite>().spriteName  
						= TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(hbase.hero_synastry);
                }
            }
            else
            {
                HeroIcon[i].SetActive(false);
            }
        }
    }

	
	// Called by: SetTeamBuffInfo
	private void	CalcTeamBuffStatus(List<int> _heroidxList)
	{
		// Builds a temporary TeamBuffInfo holding only the hero list. The table fills its rate
		// fields through the ref argument and returns the matched buff id.
		TeamBuffInfo	teambuff = new TeamBuffInfo();
		teambuff.clist = _heroidxList;
		
		// The list object is shared, not copied, so the table sees the caller's list.
		this.ActiveTeamBuffUidx = TableManagerCS.instance.TeamBuffTable.CalcTeamBuffStatus(ref teambuff);

		// Values under 100 are padded to two digits and others use at least three. For example, 5
		// becomes "05" and 150 stays "150".
		this.IncAtkRate.text = SSLocalization.Format("TeamBuff", 46 
		                                  , (teambuff.IncRateAtkPow < 100 ? teambuff.IncRateAtkPow.ToString("00") : teambuff.IncRateAtkPow.ToString("000")));
		this.IncDefRate.text = SSLocalization.Format("TeamBuff", 46 
		                                  , (teambuff.IncRateDefPow < 100 ? teambuff.IncRateDefPow.ToString("00") : teambuff.IncRateDefPow.ToString("000")));
		this.IncMaxHPRate.text = SSLocalization.Format("TeamBuff", 46 
		                                  , (teambuff.IncRateMaxHP < 100 ? teambuff.IncRateMaxHP.ToString("00") : teambuff.IncRateMaxHP.ToString("000")));

		// With no matched buff the effect text falls back to a fixed localized line.
		this.AddEffect.text = ActiveTeamBuffUidx != 0 ? TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines(ActiveTeamBuffUidx) 
								: SSLocalization.Get("TeamBuff", 85);
	}

	// Called by: SetTeamBuffInfo
	private void	SetState(TeamBuffCheckPopupState _state)
	{
		// Each handled state turns on exactly one of the four description objects and relabels the
		// button. Unhandled states leave them as they were.
		switch (_state)
		{
		case TeamBuffCheckPopupState.AutoEquip:
			this.AutoEquipText.gameObject.SetActive(true);
			this.DeleteText.gameObject.SetActive(false);
			this.RegisterText.gameObject.SetActive(false);
			this.GetRewardText.gameObject.SetActive(false);
			
			this.CommandBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("TeamBuff", 86);
			break;
		case TeamBuffCheckPopupState.Delete:
			this.AutoEquipText.gameObject.SetActive(false);
			this.DeleteText.gameObject.SetActive(true);
			this.RegisterText.gameObject.SetActive(false);
			this.GetRewardText.gameObject.SetActive(false);
			
			this.CommandBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("TeamBuff", 87);
			break;
		case TeamBuffCheckPopupState.Register:
			this.AutoEquipText.gameObject.SetActive(false);
			this.DeleteText.gameObject.SetActive(false);
			this.RegisterText.gameObject.SetActive(true);
			this.GetRewardText.gameObject.SetActive(false);
			
			this.CommandBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("TeamBuff", 88);
			break;
		case TeamBuffCheckPopupState.GetReward:
			{
				this.AutoEquipText.gameObject.SetActive(false);
				this.DeleteText.gameObject.SetActive(false);
				this.RegisterText.gameObject.SetActive(false);
				
				// Looks up the reward row by the id found in CalcTeamBuffStatus, so it reflects
				// the computed buff, not a uidx the caller passed.
				TeamBuffInfo info = TableManagerCS.instance.TeamBuffTable.uniqueBuffList.Find(row => row.uidx == this.ActiveTeamBuffUidx);
				// When no row matches, the reward text is hidden instead of showing empty values.
				if (info != null)
				{
					this.GetRewardText.gameObject.SetActive(true);
					// rvd_v1 is inserted into the localized text, and rvd_t is cast to RewardType
					// to choose the icon.
					this.GetRewardText.GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 91, info.rvd_v1);
					this.GetRewardText.transform.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)info.rvd_t);
				}
				else
					this.GetRewardText.gameObject.SetActive(false);
				
				// GetReward reuses the Register button label.
				this.CommandBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("TeamBuff", 88);				
			}
			break;
		}
	}
	

}
