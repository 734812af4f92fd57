/*
 * Fills one reusable icon cell for a hero or a pet. SetHero, SetPet and SetHeroSkewed take a
 * companion record and look up its base row in the TableManagerCS tables. They then set the name,
 * grade stars, background color, enhancement text, level, max-level and month markers, and the
 * portrait. The record's c_state picks the ribbon through SetState, its lock flag drives SetLock,
 * and two selection flags drive the sell markers. UpdateData is the scroll view's entry point: it
 * stores the cell index and routes the data without resetting the cell first.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Pets;
using ServerCommon.DataTables.Pets;
using System;

public class NewIconManage : UIReuseScrollViewCell
{
	public enum eIconMode
	{
		Hero = 0,
		Pet,
	}

	public enum eIconState
	{
		None = 0,
		Skewed,
		BossRaid,
	}

	public UILabel Name;
	public UISprite Grade;
	public UILabel Power;
	public UILabel Level;
	public UISprite heroType; 		// 이동 속성표시하기

	public GameObject MaxLevel;		// 최대 레벨 표시

	public IconLoad IconPicture;
	public UISprite IconBack;
	public UIButton ManageBtn;

	public UISprite StateSprite;
	public UILabel StateLabel;

	/// <summary>
	/// Management index of the shown hero; InitData sets it to 0.
	/// </summary>
	public long heroManidx;
	public long petManidx;

	public HeroCompanion m_heroCompanionData;

	public ServerCommon.HeroCompanion heroCompanionData
	{
		get
		{
			return m_heroCompanionData;
		}
		set
		{
			m_heroCompanionData = value;
		}
	}

	public int m_Index;
	/// <summary>
	/// Overrides the base cell index; UpdateData sets it from the cell data on every refresh.
	/// </summary>
	public override int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}

	public PetCompanion petCompanionData;
	public HeroBases heroBaseData;
	public PetPrime petBaseData;
	/// <summary>
	/// The ribbon state now shown. SetState compares against it and returns early when the
	/// requested state is the same.
	/// </summary>
	public IconState _State;

	/// <summary>
	/// Changed only through SetLock, which leaves it as it was when LockObj is missing.
	/// </summary>
	[HideInInspector] public bool bLocked;
	public GameObject LockObj;

	/// <summary>
	/// Set by SetSellSelect and cleared by AllSetSellRelease. Both leave it as it was unless
	/// OnSelectObj and OffSelectObj are assigned.
	/// </summary>
	[HideInInspector] public bool bSellSelected;
	public GameObject OnSelectObj;
	public GameObject OffSelectObj;

	public GameObject monthLine;

	public UISprite SynastryImg;

	public UILabel SpecialEntLevel;	// 스페셜 승급 단계

	/// <summary>
	/// Resets _State to None along with the data references, so SetState's equality check will not
	/// skip the next non-None state.
	/// </summary>
	public void InitData()
	{
		heroManidx = 0;
		heroCompanionData = null;
		heroBaseData = null;
		petManidx = 0;
		petCompanionData = null;
		petBaseData = null;
		_State = IconState.None;
	}

	public void InitUI()
	{
		if (heroType != null)
			heroType.gameObject.SetActive(false);
		if (MaxLevel != null)
			MaxLevel.SetActive(false);
	}

	/// <summary>
	/// bInitSkip keeps the previous data and UI state. bRibonSkip skips the ribbon and lock update.
	/// bLockSkip forces the lock hidden. _bSynastryOpen allows the synastry icon.
	/// </summary>
	public void SetHero(HeroCompanion data, float _starsize = 0, bool bInitSkip = false, bool bRibonSkip = false, bool bLockSkip = false, bool _bSynastryOpen = false)
	{
		if(bInitSkip == false)
		{
			InitData();
			InitUI();
		}

		if(bRibonSkip == false)
		{
			// Maps c_state to a ribbon: 1 ScenarioTeam, 8 PowerUP, 23 LimitMenu, 24 LimitPet, 26
			// GrowthRoom_Growing. Codes 16 to 20 are cast directly to IconState, and any other
			// code clears the ribbon. Passing bRibonSkip true stops SetState from writing the
			// state back into the record it came from.
			if (data.c_state == 1)
				SetState(IconState.ScenarioTeam, bRibonSkip : true);
			else if (data.c_state == 8)
				SetState(IconState.PowerUP, bRibonSkip: true);
			else if (data.c_state == 23)
				SetState(IconState.LimitMenu, bRibonSkip: true);
			else if (data.c_state == 24)
				SetState(IconState.LimitPet, bRibonSkip: true);
			else if (data.c_state == 16 || data.c_state == 20 || data.c_state == 17 || data.c_state == 18 || data.c_state == 19)
			{
				SetState((IconState)data.c_state, bRibonSkip : true);
			}
			else if (data.c_state == 26)
				SetState(IconState.GrowthRoom_Growing, bRibonSkip: true);
			else
				SetState(IconState.None, bRibonSkip: true);

			if(bLockSkip)
			{
				SetLock(false);
			}
			else if (data.c_lock == 1)
			{
				SetLock(true);
			}
			else
			{
				SetLock(false);
			}
		}

		// sprt1 equal to 1 turns the sell markers on, and sprt2 then picks selected or unselected;
		// otherwise AllSetSellRelease hides both markers.
		if (data.sprt1 == 1)
		{
			if (data.sprt2 == 1)
				SetSellSelect(true);
			else
				SetSellSelect(false);
		}
		else
		{
			this.AllSetSellRelease();
		}			


		heroManidx = data.manidx;

		heroCompanionData = data;

		// Finds the base row whose uidx matches the record's idx; with no match the result is
		// null.
		heroBaseData = TableManagerCS.instance.HeroTable.bases.Find(
			row => row.uidx == data.idx
		);

		if (Name != null)
			Name.text = heroBaseData.heroname;


		if (Grade != null)
		{
			Grade.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero,
			heroCompanionData.maxlv, heroBaseData.grade);

			Grade.MakePixelPerfect();
			// A star size of 0 means the default scale DefineClass.VECTOR_06. Any other value
			// scales uniformly, so 0.8 gives (0.8, 0.8, 0.8).
			Grade.transform.localScale = _starsize == 0 ? DefineClass.VECTOR_06 : Vector3.one * _starsize;
		}

		if (IconBack != null)
			IconBack.color = DefineClass.getHeroBackColor(heroBaseData.grade);

		if (data.specialStep > 0) // 스페셜 승급 단계 표시정보
		{
			if (Power != null)
				Power.gameObject.SetActive(false);
			if (SpecialEntLevel != null)
			{
				SpecialEntLevel.gameObject.SetActive(true);
				// Example: entStep 5 with specialStep 2 shows "7" here while Power stays hidden.
				SpecialEntLevel.text = (data.entStep + data.specialStep).ToString();
			}
		}
		else
		{
			if (Power != null)
			{
				Power.gameObject.SetActive(true);
				// entStep 0 leaves Power blank; entStep 3 shows "+3".
				Power.text = data.entStep == 0 ? string.Empty : string.Format("+{0}", data.entStep);
			}
			if (SpecialEntLevel != null)
				SpecialEntLevel.gameObject.SetActive(false);
		}

		if (Level != null)
		{
			// Level 0 hides the label instead of showing a zero level.
			if (data.lv == 0)
			{
				Level.gameObject.SetActive(false);
			}
			else
			{
				Level.gameObject.SetActive(true);
				Level.text = SSLocalization.Format("mainlobby", 2, data.lv);
			}
		}

		if (heroType != null)
		{
			heroType.spriteName = TableManagerCS.instance.FindIconType(heroBaseData.HEROTYPE);
			heroType.gameObject.SetActive(true);
		}

		if (MaxLevel != null)
		{
			if (heroCompanionData.c_max == 1)
			{
				this.MaxLevel.SetActive(true);
			}
			else
			{
				this.MaxLevel.SetActive(false);
			}
		}
		
		if (monthLine != null)
		{
			if (heroCompanionData.c_month == 1)
			{
				this.monthLine.SetActive(true);
			}
			else
			{
				this.monthLine.SetActive(false);
			}
		}

		if (IconPicture != null)
		{
			string _sprt = ManagerCS.instance.GetHeroCostumeIcon(data.idx, data.costidx, data.cosmanidx);
			IconPicture.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _sprt);
		}

		if (SynastryImg != null)
		{
			SynastryImg.gameObject.SetActive(false);
			
			// The synastry icon, hidden above, is shown only when the caller allows it and the
			// base row has a positive hero_synastry id.
			if(_bSynastryOpen && heroBaseData.hero_synastry > 0)
			{
				var synastryData = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(heroBaseData.hero_synastry);
				SynastryImg.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastryData.synastry_type);
				SynastryImg.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Pet version of SetHero. Most widgets here are used without null checks, so a pet cell needs
	/// Name, Grade, IconBack, Power, Level, MaxLevel, IconPicture and heroType assigned.
	/// </summary>
	public void SetPet(PetCompanion _data, float _starsize = 0, bool bInitSkip = false, bool bRibonSkip = false)
	{
		if(bInitSkip == false)
		{
			InitData();
			InitUI();
		}

		if(bRibonSkip == false)
		{
			if (_data.c_state == 1)
				SetState(IconState.ScenarioTeam, bRibonSkip: true);
			else if (_data.c_state == 8)
				SetState(IconState.PowerUP, bRibonSkip: true);
			else if (_data.c_state == 23)
				SetState(IconState.LimitMenu, bRibonSkip: true);
			else if (_data.c_state == 24)
				SetState(IconState.LimitPet, bRibonSkip: true);
			else if (_data.c_state == 16 || _data.c_state == 20 || _data.c_state == 17 || _data.c_state == 18 || _data.c_state == 19)
				SetState((IconState)_data.c_state, bRibonSkip: true);
			else
				SetState(IconState.None, bRibonSkip: true);

			// A locked pet whose c_state is 11 to 15 gets no SetLock call, so the lock marker
			// keeps its earlier display.
			if (_data.c_lock == 1)
			{
				if (_data.c_state != 11
					&& _data.c_state != 12
					&& _data.c_state != 13
					&& _data.c_state != 14
					&& _data.c_state != 15)
					SetLock(true);
			}
			else
				SetLock(false);
		}

		if (_data.c_allsel1 == 1)
		{
			if (_data.c_allsel2 == 1)
				SetSellSelect(true);
			else
				SetSellSelect(false);
		}
		else
		{
			this.AllSetSellRelease();
		}			

		// The hero movement-type sprite is always hidden for pets.
		heroType.gameObject.SetActive(false);

		petManidx = _data.manidx;

		petCompanionData = _data;

		petBaseData = TableManagerCS.instance.PetTable.FindPetBase(petCompanionData.idx);

		this.Name.text = this.petBaseData.name;

		string _sprt = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet,
			petCompanionData.maxlv, petBaseData.grade);

		Grade.spriteName = _sprt;
		Grade.MakePixelPerfect();
		Grade.transform.localScale = _starsize == 0 ? DefineClass.VECTOR_06 : Vector3.one * _starsize;
		
		IconBack.color = DefineClass.getPetBackColor(petBaseData.grade);

		// 진화 처리
		string _prt = string.Empty;
		// Evolution text is "+N" only for a positive entStep, for example "+2"; otherwise it is
		// empty.
		if (petCompanionData.entStep > 0)
		{
			_prt = string.Format("+{0}", petCompanionData.entStep);
		}
		this.Power.gameObject.SetActive(true);
		this.Power.text = _prt;
		if (SpecialEntLevel != null)
			SpecialEntLevel.gameObject.SetActive(false);
		if (monthLine != null)
			monthLine.SetActive(false);
		this.Level.gameObject.SetActive(true);
		this.Level.text = SSLocalization.Format("mainlobby", 2, petCompanionData.lv);

		if (petCompanionData.c_max == 1)
		{
			this.MaxLevel.SetActive(true);
		}
		else
		{
			this.MaxLevel.SetActive(false);
		}
		this.IconPicture.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, this.petBaseData.g_index);
	}

	/// <summary>
	/// Unless bRibonSkip is set, the new state is also written into c_state of each attached
	/// companion record, hero and pet alike.
	/// </summary>
	public void SetState(IconState _s, bool bArena = false, bool bRibonSkip = false)
	{
		if (_s == _State)
			return;

		_State = _s;

		if(bRibonSkip == false)
		{
			if(heroCompanionData != null)
				heroCompanionData.c_state = (int)_s;
			if(petCompanionData != null)
				petCompanionData.c_state = (int)_s;
		}

		
		// 모든 상태에 대해 빨간 리본으로 통합한다.
		StateSprite.color = DefineClass.getColor("94,1E,0A");
		StateLabel.color = DefineClass.getColor("FF,83,3A");

		// States with no case below change only the ribbon colors and leave its visibility as it
		// was.
		switch (_State)
		{
		case IconState.ScenarioTeam:
		case IconState.TeamBuff:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("Hero_Equip", 16);
			break;
		case IconState.PowerUP:
		case IconState.LimitMenu:
		case IconState.LimitPet:
		case IconState.GrowthRoom_Select:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("Hero_Equip", 59);
			break;

		case IconState.TwistTeam1:
		case IconState.TwistTeam2:
		case IconState.TwistTeam3:
			StateSprite.gameObject.SetActive(true);
			// The key comes from the offset from TwistTeam1, so TwistTeam1 reads key 162 and the
			// next enum value reads 163.
			StateLabel.text = SSLocalization.Format("specialDungeon", 162 + ((int)_State - (int)IconState.TwistTeam1));
			break;
		case IconState.TwistTeam4:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("specialDungeon", 281);
			break;
		case IconState.TwistTeam5:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("specialDungeon", 282);
			break;

		case IconState.BossRaidLeader:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("BossRaidUI", 83);
			break;
		case IconState.BossRaidTeam1:
		case IconState.BossRaidTeam2:
		case IconState.BossRaidTeam3:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("specialDungeon", 162 + ((int)_State - (int)IconState.BossRaidTeam1));
			break;

		case IconState.BossRaidSupporters:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("BossRaidUI", 106);
			break;

		case IconState.GrowthRoom_Growing:
			StateSprite.gameObject.SetActive(true);
			StateLabel.text = SSLocalization.Format("mainlobby", 586);
			// Growing overrides the shared red colors, which is why those colors are set before
			// the switch.
			StateSprite.color = DefineClass.getColor("DF,EF,6A");
			StateLabel.color = DefineClass.getColor("10,3C,05");
			break;

		case IconState.None:
			StateSprite.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// With no LockObj assigned it returns before bLocked is touched.
	/// </summary>
	public void SetLock(bool onoff)
	{
		if (LockObj == null)
			return;

		bLocked = onoff;

		if (bLocked)
		{
			LockObj.SetActive(true);
		}
		else
		{
			LockObj.SetActive(false);
		}
	}
	public void SetSellSelect(bool onoff)
	{
		if (OnSelectObj == null)
			return;
		if (OffSelectObj == null)
			return;
		bSellSelected = onoff;

		if (bSellSelected)
		{
			OnSelectObj.SetActive(true);
			OffSelectObj.SetActive(false);
		}
		else
		{
			OnSelectObj.SetActive(false);
			OffSelectObj.SetActive(true);
		}
	}
	/// <summary>
	/// Hides both markers, unlike SetSellSelect(false), which shows the off marker.
	/// </summary>
	public void AllSetSellRelease()
	{
		if (OnSelectObj == null)
			return;
		if (OffSelectObj == null)
			return;
		bSellSelected = false;
		OnSelectObj.SetActive(false);
		OffSelectObj.SetActive(false);	
	}

	public void OffSoundBtn()
	{

		if (transform.GetComponent<SoundBtn>() != null)
		{
			// Destroy on a component removes only that SoundBtn component, not the GameObject.
			Destroy(transform.GetComponent<SoundBtn>());
		}
	}

	/// <summary>
	/// Both modes hide the level label.
	/// </summary>
	public void SetStorePickMode(eIconMode _state)
	{
		switch (_state)
		{
			case eIconMode.Hero:
				this.Level.gameObject.SetActive(false);
				break;

			case eIconMode.Pet:
				this.Level.gameObject.SetActive(false);
				break;

		}
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		Index = CellData.Index;

		// uiState 1 uses the skewed layout and skips a cell without hero data. Any other uiState
		// shows the pet when heroCompanionData is null and the hero otherwise. bInitSkip true
		// means _State keeps the previous cell's value for SetState's comparison.
		if (CellData.uiState == 1)
		{
			if (CellData.heroCompanionData != null)
			{
				this.SetHeroSkewed(CellData.heroCompanionData);
			}
		}
		else
		{
			if(CellData.heroCompanionData == null)
			{
				this.SetPet(CellData.petCompanionData, bInitSkip : true, bRibonSkip : false);
			}
			else
			{
				this.SetHero(CellData.heroCompanionData, bInitSkip : true, bRibonSkip : false);
			}
		}
	}

	/// <summary>
	/// Hero display for the skewed layout. c_state 11 to 15 become ribbons by direct cast. LockObj
	/// reflects c_used and is set directly, without going through SetLock or bLocked. It never
	/// resets data first and does not touch the sell markers.
	/// </summary>
	public void SetHeroSkewed(HeroCompanion data, float _starsize = 0, bool bInitSkip = false, bool bRibonSkip = false, bool _bSynastryOpen = false)
	{
		if (bRibonSkip == false)
		{
			if (data.c_state == 11 || data.c_state == 12 || data.c_state == 13 || data.c_state == 14 || data.c_state == 15)
				SetState((IconState)data.c_state, bRibonSkip: true);
			else
				SetState(IconState.None, bRibonSkip: true);

			if(data.c_used == 1)
			{
				LockObj.SetActive(true);
			}
			else
				LockObj.SetActive(false);
		}

		heroManidx = data.manidx;

		heroCompanionData = data;

		heroBaseData = TableManagerCS.instance.HeroTable.bases.Find(
			row => row.uidx == data.idx
		);

		Name.text = heroBaseData.heroname;

		string _sprt = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero,
			heroCompanionData.maxlv, heroBaseData.grade);

		Grade.spriteName = _sprt;
		Grade.MakePixelPerfect();
		Grade.transform.localScale = _starsize == 0 ? DefineClass.VECTOR_06 : Vector3.one * _starsize;

		IconBack.color = DefineClass.getHeroBackColor(heroBaseData.grade);

		if (data.specialStep > 0) // 스페셜 승급 단계 표시정보
		{
			if (Power != null)
				Power.gameObject.SetActive(false);
			if (SpecialEntLevel != null)
			{
				SpecialEntLevel.gameObject.SetActive(true);
				SpecialEntLevel.text = (data.entStep + data.specialStep).ToString();
			}
		}
		else
		{
			if (Power != null)
			{
				Power.gameObject.SetActive(true);
				Power.text = data.entStep == 0 ? string.Empty : string.Format("+{0}", data.entStep);
			}
			if (SpecialEntLevel != null)
				SpecialEntLevel.gameObject.SetActive(false);
		}

		if (data.lv == 0)
		{
			Level.gameObject.SetActive(false);
		}
		else
		{
			Level.gameObject.SetActive(true);
			_sprt = SSLocalization.Format("mainlobby", 2, data.lv);
			Level.text = _sprt;
		}

		heroType.spriteName = TableManagerCS.instance.FindIconType(heroBaseData.HEROTYPE);
		heroType.gameObject.SetActive(true);

		if (heroCompanionData.c_max == 1)
		{
			this.MaxLevel.SetActive(true);
		}
		else
		{
			this.MaxLevel.SetActive(false);
		}

		if (monthLine != null)
		{
			if (heroCompanionData.c_month == 1)
			{
				this.monthLine.SetActive(true);
			}
			else
			{
				this.monthLine.SetActive(false);
			}
		}

		_sprt = ManagerCS.instance.GetHeroCostumeIcon(data.idx, data.costidx, data.cosmanidx);
		IconPicture.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _sprt);
		
		if (SynastryImg != null)
		{
			SynastryImg.gameObject.SetActive(false);
			
			if(_bSynastryOpen && heroBaseData.hero_synastry > 0)
			{
				var synastryData = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(heroBaseData.hero_synastry);
				SynastryImg.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastryData.synastry_type);
				SynastryImg.gameObject.SetActive(true);
			}
		}
	}




}
