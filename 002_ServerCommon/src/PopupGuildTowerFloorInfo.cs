/*
 * Lists guild raid members with portrait, floor, level, name, score and country flag, highest
 * score first. setUI builds one row per member and queues each row's flag. Update then starts the
 * flag loads as coroutines on a later frame and clears the flag, so they start once per setUI
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using ServerCommon.Guild;
using Newtonsoft.Json;

public class PopupGuildTowerFloorInfo : MonoBehaviour 
{
	public UIScrollView 		MemberScrollView;
	public UIGrid 				MemberGrid;
	
	GameObject					tGuildTowerFloorInfoMemberList			= null;
	
	Popup						popup									= null;
	UIController				_uiController							= null;

	/// <summary>
	/// Pairs a member's country code with that row's flag texture until Update loads it.
	/// </summary>
	class CountryInfo
	{
		public string countryCode;
		public UITexture texture;

	}

	bool bCountryFlag = false;
	List<CountryInfo> CountryList = new List<CountryInfo>();

	//정렬하는 함수. 이 클래스 전용
	int sortAscMemberByNumber(Transform a, Transform b)
	{
		int sortIndex1 = int.Parse(a.name);
		int sortIndex2 = int.Parse(b.name);
		
		if(sortIndex1 > sortIndex2)
			return 1;
		else if(sortIndex1 < sortIndex2)
			return -1;
		return 0;
	}

	/// <summary>
	/// Puts higher numbers first, so rows "1500" and "900" give "1500" first; equal names return 0.
	/// </summary>
	int sortDesMemberByNumber(Transform a, Transform b)
	{
		int sortIndex1 = int.Parse(a.name);
		int sortIndex2 = int.Parse(b.name);
		
		if(sortIndex1 > sortIndex2)
			return -1;
		else if(sortIndex1 < sortIndex2)
			return 1;
		return 0;
	}

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	void Update()
	{
		if (bCountryFlag)
		{
			bCountryFlag = false;

			//Country Flag
			for (int i = 0; i < CountryList.Count; i++)
			{
				StartCoroutine(ManagerCS.instance.GetCountryFlag(CountryList[i].countryCode, CountryList[i].texture));
			}
		}
	}

	public void Init(Popup _popup, List<GuildRaidMemberInfo> _memberList)
	{
		popup = _popup;
		setUI(_memberList);
	}

	void setUI(List<GuildRaidMemberInfo> _memberList)
	{
		//멤버 목록
		if(tGuildTowerFloorInfoMemberList == null)
		{
			tGuildTowerFloorInfoMemberList = Resmanager.Load("UI/ListItem/GuildTowerFloorInfoMemberList", "prefab") as GameObject;
		}

		CountryList.Clear();

		HeroBases tempHero = null;

		for (int i = 0; i < _memberList.Count; i++)
		{
			Transform t_obj = NGUITools.AddChild(MemberGrid.gameObject , tGuildTowerFloorInfoMemberList).transform;

			// The score is stored as the row name so that the custom sort can parse it back.
			t_obj.name = string.Format("{0}", _memberList[i].scores);

			//캐릭터 이미지
			string iconResourceName = ManagerCS.instance.GetHeroCostumeIcon(_memberList[i].avatarIdx, _memberList[i].leaderHero_cosidx, 0);

			tempHero = TableManagerCS.instance.HeroTable.FindHeroBase(_memberList[i].avatarIdx);
			// If the avatar has no hero-table entry, the row keeps the prefab's texts and image,
			// but its flag is still queued.
			if(tempHero != null)
			{
				t_obj.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconResourceName);
				t_obj.FindChild("photo").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(tempHero.grade);
				
				//층
				t_obj.FindChild("floor/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI",  79, _memberList[i].floor);
				
				//레벨
				t_obj.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI",  33, _memberList[i].userLv); 
				
				//길드유저 명
				t_obj.FindChild("name").GetComponent<UILabel>().text = _memberList[i].name;
				
				//스코어 

				t_obj.FindChild("score/Label").GetComponent<UILabel>().text = _memberList[i].scores.ToString("#,##0");
			}

			//Country Flag
			CountryInfo countryInfo = new CountryInfo();
			countryInfo.countryCode = _memberList[i].contrycode;
			countryInfo.texture		= t_obj.FindChild("flag").GetComponent<UITexture>();
			CountryList.Add(countryInfo);
		}

		bCountryFlag = true;

		// The custom sort with the descending comparer puts the highest score on top.
		MemberGrid.sorting = UIGrid.Sorting.Custom;
		MemberGrid.onCustomSort = (System.Comparison<Transform>) sortDesMemberByNumber;
		MemberGrid.Reposition();
	}
	
	//팝업
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
