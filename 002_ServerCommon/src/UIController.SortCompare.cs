/*
 * Sorting comparers and small lobby helpers for UIController. Each hero or pet comparer turns both
 * companions into one weighted number built from state, grade, level, ent step and idx, compares
 * the two numbers, and breaks ties on manidx; bSortDirection or bSortPetDirection flips the order.
 * ReCalcUseHero and ReCalcUsePet rewrite c_state on the lobby lists from team membership, and the
 * comparers read that c_state. The network callbacks PostBoxDlg and MakeNickDlg only parse the
 * response and raise a flag; PostBoxReceive and MakeNickReceive later clear that flag and act on
 * the stored result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C2SModule;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Guild;
using ServerCommon.GuildConquest;
using ServerCommon.Pets;
using UnityEngine;

public partial class UIController : MonoBehaviour
{
	/// <summary>
	/// Carries state for moving into the guild tower UI: which ranked guild or member home to open,
	/// the chosen difficulties, and the fetched ranking and visible-info results.
	/// </summary>
	public class GuildTowerUIMoveInfo
	{
		public bool bOpenRankGuildMemberHomeInGuildTowerUI;

		public int nOpenRankGuildIdxInGuildTowerUI;

		public int nTowerDifficultGuildTowerUI;

		public int nRankDifficultGuildTowerUI;

		public Dictionary<int, GuildRaidRankingDifficulty> grRankList;

		public GetGuildVisibleInfoResultParameter GetGuildVisibleInfoResult;

		public GuildTowerUIMoveInfo()
		{
		}

		/// <summary>
		/// Resets every field to false, zero or null, so a later move starts with no ranked guild,
		/// difficulty or cached result.
		/// </summary>
		public void Init()
		{
			bOpenRankGuildMemberHomeInGuildTowerUI = false;
			nOpenRankGuildIdxInGuildTowerUI = 0;
			nTowerDifficultGuildTowerUI = 0;
			nRankDifficultGuildTowerUI = 0;
			grRankList = null;
			GetGuildVisibleInfoResult = null;
		}
	}

	public class HeroMixMainInfo
	{
		public HeroBases HeroBases = new HeroBases();

		public int CurrentCount;

		public int MaxCount;

		public int IconIdx;

		public List<HeroMixRenewalUI.HeroMixIconInfo> MaterialIdxs;

		public Texture2D Texture;

		public Color BackColor;

		public int MixGrade;

		public HeroMixMainInfo() { }

		/// <summary>
		/// Copies the display data from a HeroMixInfo. The material list is placed in a new List,
		/// so adding or removing entries on the source does not change this copy. The icon texture
		/// is cast to Texture2D, which throws if mainTexture is some other Texture type.
		/// </summary>
		public HeroMixMainInfo(HeroMixInfo _Copy)
		{
			IconIdx = _Copy.IconIdx;
			MaxCount = _Copy.MaxCount;
			CurrentCount = _Copy.CurrentCount;
			Texture = (Texture2D)_Copy.characterIcon.mainTexture;
			MaterialIdxs = new List<HeroMixRenewalUI.HeroMixIconInfo>(_Copy.MaterialIdxs);
			HeroBases = _Copy.HeroBases;
			BackColor = _Copy.heroBackgroundSprite.color;
			MixGrade = _Copy.MixGrade;
		}
	}

	/// <summary>
	/// Hero comparer. In the default mode the key is an in-use weight (1e9) plus grade×1e8,
	/// level×1e6, entStep×HeroTableMaxIdx×100 and idx×100. Example: grade 5, level 30, entStep 0,
	/// idx 1203, not in use gives 500,000,000 + 30,000,000 + 120,300 = 530,120,300.
	/// </summary>
	public int CompareTo(HeroCompanion CompareA, HeroCompanion CompareB)
	{
		long num = 0L;
		long num2 = 0L;
		if (SelectSortHeroGrade == 0)
		{
			// Any c_state other than 0 or 26 adds the in-use weight, except on the power-up,
			// fusion, limit and pet limit-up screens.
			if (CompareA.c_state != 0 && CompareA.c_state != 26 && (State != UIState.PowerUP && State != UIState.Fusion && State != UIState.LimitMenu && State != UIState.PetLimitUp))
			{
				num += 1000000000;
			}
			num += CompareA.c_grade * 100000000;
			num += CompareA.lv * 1000000;
			num += CompareA.entStep * (HeroTableMaxIdx * 100);
			num += CompareA.idx * 100;
			if (CompareB.c_state != 0 && CompareB.c_state != 26 && (State != UIState.PowerUP && State != UIState.Fusion && State != UIState.LimitMenu && State != UIState.PetLimitUp))
			{
				num2 += 1000000000;
			}
			num2 += CompareB.c_grade * 100000000;
			num2 += CompareB.lv * 1000000;
			num2 += CompareB.entStep * (HeroTableMaxIdx * 100);
			num2 += CompareB.idx * 100;
			// idx 10001 and c_state -1 replace the whole sum with a fixed 2,000,000,000. These
			// checks come after the sum, so they override it. Two such entries tie and fall
			// through to manidx.
			if (CompareA.idx == 10001)
			{
				num = 2000000000L;
			}
			if (CompareB.idx == 10001)
			{
				num2 = 2000000000L;
			}
			if (CompareA.c_state == -1)
			{
				num = 2000000000L;
			}
			if (CompareB.c_state == -1)
			{
				num2 = 2000000000L;
			}
		}
		else
		{
			// Grade filter mode. The selected grade is scored as MaxGrade+1, so it groups above
			// every real grade. The in-use weight drops to 1e7 here, so in-use ranks below grade
			// but above level.
			if (CompareA.c_grade == SelectSortHeroGrade)
			{
				num += (DefineClass.MaxGrade + 1) * 100000000;
			}
			else
			{
				num += CompareA.c_grade * 100000000;
			}
			if (CompareB.c_grade == SelectSortHeroGrade)
			{
				num2 += (DefineClass.MaxGrade + 1) * 100000000;
			}
			else
			{
				num2 += CompareB.c_grade * 100000000;
			}
			if (CompareA.c_state != 0 && CompareA.c_state != 26 && (State != UIState.PowerUP && State != UIState.Fusion && State != UIState.LimitMenu && State != UIState.PetLimitUp))
			{
				num += 10000000;
			}
			if (CompareB.c_state != 0 && CompareB.c_state != 26 && (State != UIState.PowerUP && State != UIState.Fusion && State != UIState.LimitMenu && State != UIState.PetLimitUp))
			{
				num2 += 10000000;
			}
			num += CompareA.lv * 1000000;
			num += CompareA.entStep * (HeroTableMaxIdx * 100);
			num += CompareA.idx * 100;
			num2 += CompareB.lv * 1000000;
			num2 += CompareB.entStep * (HeroTableMaxIdx * 100);
			num2 += CompareB.idx * 100;
		}
		// Ascending by key when bSortDirection is true, with manidx breaking ties in descending
		// order. Otherwise both orders are reversed, so the largest key comes first. 0 is returned
		// only when both the key and manidx match.
		if (bSortDirection)
		{
			if (num > num2)
			{
				return 1;
			}
			if (num < num2)
			{
				return -1;
			}
			if (CompareA.manidx < CompareB.manidx)
			{
				return 1;
			}
			if (CompareA.manidx > CompareB.manidx)
			{
				return -1;
			}
			return 0;
		}
		if (num > num2)
		{
			return -1;
		}
		if (num < num2)
		{
			return 1;
		}
		if (CompareA.manidx < CompareB.manidx)
		{
			return -1;
		}
		if (CompareA.manidx > CompareB.manidx)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Pet comparer using int keys. Any nonzero c_state counts as in use, because pets have no 26
	/// exception. entStep is added unweighted in the lowest digits. Example: grade 3, level 10, idx
	/// 205, entStep 2 gives 300,000,000 + 10,000,000 + 20,500 + 2 = 310,020,502.
	/// </summary>
	public int CompareTo(PetCompanion CompareA, PetCompanion CompareB)
	{
		int num = 0;
		int num2 = 0;
		if (CompareA.c_state != 0 && (State != UIState.PowerUP && State != UIState.Fusion && State != UIState.LimitMenu && State != UIState.PetLimitUp))
		{
			num += 1000000000;
		}
		num += CompareA.c_grade * 100000000;
		// The product is computed in long and then cast back to int before it is added.
		num += (int)(CompareA.lv * 1000000L);
		num += (int)(CompareA.idx * 100L);
		num += (int)CompareA.entStep;
		if (CompareB.c_state != 0 && (State != UIState.PowerUP && State != UIState.Fusion && State != UIState.LimitMenu && State != UIState.PetLimitUp))
		{
			num2 += 1000000000;
		}
		num2 += CompareB.c_grade * 100000000;
		num2 += (int)(CompareB.lv * 1000000L);
		num2 += (int)(CompareB.idx * 100L);
		num2 += (int)CompareB.entStep;
		// Pets follow their own direction flag, separate from the hero one.
		if (bSortPetDirection)
		{
			if (num > num2)
			{
				return 1;
			}
			if (num < num2)
			{
				return -1;
			}
			if (CompareA.manidx < CompareB.manidx)
			{
				return 1;
			}
			if (CompareA.manidx > CompareB.manidx)
			{
				return -1;
			}
			return 0;
		}
		if (num > num2)
		{
			return -1;
		}
		if (num < num2)
		{
			return 1;
		}
		if (CompareA.manidx < CompareB.manidx)
		{
			return -1;
		}
		if (CompareA.manidx > CompareB.manidx)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// States 11 to 15 get bonuses that fall in steps of 5e9, from 3e10 down to 1e10, so state 11
	/// sorts first in descending order. Other states get no bonus.
	/// </summary>
	public int CompareToSkewed(HeroCompanion CompareA, HeroCompanion CompareB)
	{
		long num = 0L;
		long num2 = 0L;
		if (CompareA.c_state == 11)
		{
			num += 30000000000L;
		}
		else if (CompareA.c_state == 12)
		{
			num += 25000000000L;
		}
		else if (CompareA.c_state == 13)
		{
			num += 20000000000L;
		}
		else if (CompareA.c_state == 14)
		{
			num += 15000000000L;
		}
		else if (CompareA.c_state == 15)
		{
			num += 10000000000L;
		}
		num += CompareA.c_grade * 100000000;
		num += CompareA.lv * 1000000;
		num += CompareA.entStep * (HeroTableMaxIdx * 100);
		num += CompareA.idx * 100;
		// c_used == 1 subtracts 5e10. Example: a used state-11 hero starts at 3e10 - 5e10 = -2e10
		// before the grade and level terms, well below an unused hero with no state bonus.
		if (CompareA.c_used == 1)
		{
			num -= 50000000000L;
		}
		if (CompareB.c_state == 11)
		{
			num2 += 30000000000L;
		}
		else if (CompareB.c_state == 12)
		{
			num2 += 25000000000L;
		}
		else if (CompareB.c_state == 13)
		{
			num2 += 20000000000L;
		}
		else if (CompareB.c_state == 14)
		{
			num2 += 15000000000L;
		}
		else if (CompareB.c_state == 15)
		{
			num2 += 10000000000L;
		}
		num2 += CompareB.c_grade * 100000000;
		num2 += CompareB.lv * 1000000;
		num2 += CompareB.entStep * (HeroTableMaxIdx * 100);
		num2 += CompareB.idx * 100;
		if (CompareB.c_used == 1)
		{
			num2 -= 50000000000L;
		}
		if (bSortDirection)
		{
			if (num > num2)
			{
				return 1;
			}
			if (num < num2)
			{
				return -1;
			}
			if (CompareA.manidx < CompareB.manidx)
			{
				return 1;
			}
			if (CompareA.manidx > CompareB.manidx)
			{
				return -1;
			}
			return 0;
		}
		if (num > num2)
		{
			return -1;
		}
		if (num < num2)
		{
			return 1;
		}
		if (CompareA.manidx < CompareB.manidx)
		{
			return -1;
		}
		if (CompareA.manidx > CompareB.manidx)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Boss raid hero order. States 17, 18, 19 and 20 get 2e10, 1.8e10, 1.5e10 and 1e10. These
	/// weights dwarf the grade and level terms, so the tier decides first.
	/// </summary>
	public int CompareToBossRaid(HeroCompanion CompareA, HeroCompanion CompareB)
	{
		long num = 0L;
		long num2 = 0L;
		if (CompareA.c_state == 17)
		{
			num += 20000000000L;
		}
		else if (CompareA.c_state == 18)
		{
			num += 18000000000L;
		}
		else if (CompareA.c_state == 19)
		{
			num += 15000000000L;
		}
		else if (CompareA.c_state == 20)
		{
			num += 10000000000L;
		}
		num += CompareA.c_grade * 100000000;
		num += CompareA.lv * 1000000;
		num += CompareA.entStep * (HeroTableMaxIdx * 100);
		num += CompareA.idx * 100;
		if (CompareB.c_state == 17)
		{
			num2 += 20000000000L;
		}
		else if (CompareB.c_state == 18)
		{
			num2 += 18000000000L;
		}
		else if (CompareB.c_state == 19)
		{
			num2 += 15000000000L;
		}
		else if (CompareB.c_state == 20)
		{
			num2 += 10000000000L;
		}
		num2 += CompareB.c_grade * 100000000;
		num2 += CompareB.lv * 1000000;
		num2 += CompareB.entStep * (HeroTableMaxIdx * 100);
		num2 += CompareB.idx * 100;
		if (bSortDirection)
		{
			if (num > num2)
			{
				return 1;
			}
			if (num < num2)
			{
				return -1;
			}
			if (CompareA.manidx < CompareB.manidx)
			{
				return 1;
			}
			if (CompareA.manidx > CompareB.manidx)
			{
				return -1;
			}
			return 0;
		}
		if (num > num2)
		{
			return -1;
		}
		if (num < num2)
		{
			return 1;
		}
		if (CompareA.manidx < CompareB.manidx)
		{
			return -1;
		}
		if (CompareA.manidx > CompareB.manidx)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Boss raid pet order. It uses the same 17 to 20 tiers as heroes, the pet layout for the rest,
	/// and bSortPetDirection.
	/// </summary>
	public int CompareToBossRaid(PetCompanion CompareA, PetCompanion CompareB)
	{
		long num = 0L;
		long num2 = 0L;
		if (CompareA.c_state == 17)
		{
			num += 20000000000L;
		}
		else if (CompareA.c_state == 18)
		{
			num += 18000000000L;
		}
		else if (CompareA.c_state == 19)
		{
			num += 15000000000L;
		}
		else if (CompareA.c_state == 20)
		{
			num += 10000000000L;
		}
		num += CompareA.c_grade * 100000000;
		num += (int)(CompareA.lv * 1000000L);
		num += (int)(CompareA.idx * 100L);
		num += (int)CompareA.entStep;
		if (CompareB.c_state == 17)
		{
			num2 += 20000000000L;
		}
		else if (CompareB.c_state == 18)
		{
			num2 += 18000000000L;
		}
		else if (CompareB.c_state == 19)
		{
			num2 += 15000000000L;
		}
		else if (CompareB.c_state == 20)
		{
			num2 += 10000000000L;
		}
		num2 += CompareB.c_grade * 100000000;
		num2 += (int)(CompareB.lv * 1000000L);
		num2 += (int)(CompareB.idx * 100L);
		num2 += (int)CompareB.entStep;
		if (bSortPetDirection)
		{
			if (num > num2)
			{
				return 1;
			}
			if (num < num2)
			{
				return -1;
			}
			if (CompareA.manidx < CompareB.manidx)
			{
				return 1;
			}
			if (CompareA.manidx > CompareB.manidx)
			{
				return -1;
			}
			return 0;
		}
		if (num > num2)
		{
			return -1;
		}
		if (num < num2)
		{
			return 1;
		}
		if (CompareA.manidx < CompareB.manidx)
		{
			return -1;
		}
		if (CompareA.manidx > CompareB.manidx)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Rebuilds hero c_state from the teams. Heroes in any team slot end as 1, growing heroes not
	/// in a team end as 26, and all others end as 0.
	/// </summary>
	public void ReCalcUseHero()
	{
		List<long> usinglist = new List<long>();
		for (int i = 0; i < GetHeroList.teams.Count; i++)
		{
			for (int j = 0; j < GetHeroList.teams[i].herolist.Count; j++)
			{
				// A zero hsidx means an empty slot. Team hsidx values are matched against hero
				// manidx below.
				if (GetHeroList.teams[i].herolist[j].hsidx != 0L)
				{
					usinglist.Add(GetHeroList.teams[i].herolist[j].hsidx);
				}
			}
		}
		// The reset must come before the marking loop. Otherwise stale 1s would survive, and a
		// growing hero in a team would lose its 1.
		for (int k = 0; k < GetEnterLobby.heroes.Count; k++)
		{
			if (ManagerCS.instance.CheckGrowingHero(GetEnterLobby.heroes[k].manidx))
			{
				GetEnterLobby.heroes[k].c_state = 26;
			}
			else
			{
				GetEnterLobby.heroes[k].c_state = 0;
			}
		}
		for (int l = 0; l < usinglist.Count; l++)
		{
			GetEnterLobby.heroes.Find((HeroCompanion row) => row.manidx == usinglist[l]).c_state = 1;
		}
	}

	/// <summary>
	/// Same as ReCalcUseHero for pets, without a growing state, so pets end as 0 or 1. This matches
	/// the nonzero in-use test in the pet comparer.
	/// </summary>
	public void ReCalcUsePet()
	{
		List<long> usinglist = new List<long>();
		for (int i = 0; i < GetHeroList.teams.Count; i++)
		{
			for (int j = 0; j < GetHeroList.teams[i].petList.Count; j++)
			{
				if (GetHeroList.teams[i].petList[j].hsidx != 0L)
				{
					usinglist.Add(GetHeroList.teams[i].petList[j].hsidx);
				}
			}
		}
		for (int k = 0; k < GetEnterLobby.petList.Count; k++)
		{
			GetEnterLobby.petList[k].c_state = 0;
		}
		for (int l = 0; l < usinglist.Count; l++)
		{
			GetEnterLobby.petList.Find((PetCompanion row) => row.manidx == usinglist[l]).c_state = 1;
		}
	}

	/// <summary>
	/// Returns the cnt of the first consumable whose idx matches, cast to int, or 0 if none
	/// matches.
	/// </summary>
	public int GetFragmentCount(int _uidx)
	{
		int result = 0;
		ItemArticle itemArticle = GetEnterLobby.ConsumeItemCabinetList.Find((ItemArticle row) => row.idx == _uidx);
		if (itemArticle != null)
		{
			result = (int)itemArticle.cnt;
		}
		return result;
	}

	public void SetShopMileageValue(long _point)
	{
		GetEnterLobby.shop_mileagePoint = _point;
	}

	/// <summary>
	/// Formats the remaining sale time. One hour or more uses key 123 with hours and minutes, one
	/// minute or more uses key 124 with minutes and seconds, and under a minute uses key 125 with
	/// seconds. A null timer, zero or a negative value gives an empty string.
	/// </summary>
	public string GetHeroAwakenSkillSaleTimerTextString()
	{
		if (HeroAwakenSkillSaleTimer == null)
		{
			return string.Empty;
		}
		// Example: 3,725 seconds gives 1 h 2 min 5 s, so key 123 with 1 and 2. 59 seconds gives
		// key 125 with 59.
		TimeSpan timeSpan = new TimeSpan(0, 0, HeroAwakenSkillSaleTimer.TotalSeconds);
		string text = string.Empty;
		if (timeSpan.Hours >= 1)
		{
			text = SSLocalization.Format("heroInfo", 123, timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Minutes >= 1)
		{
			text = SSLocalization.Format("heroInfo", 124, timeSpan.Minutes, timeSpan.Seconds);
		}
		else if (timeSpan.TotalSeconds < 60.0 && timeSpan.TotalSeconds > 0.0)
		{
			text = SSLocalization.Format("heroInfo", 125, timeSpan.Seconds);
		}
		else if (timeSpan.TotalSeconds < 1.0)
		{
			text = string.Empty;
		}
		return text;
	}

	/// <summary>
	/// Requests the message box contents. PostBoxDlg receives the reply.
	/// </summary>
	public void GoPostBox()
	{
		NetworkCS.instance.Connect(PacketType.GetMessageBoxContentsRequestParameter, null, PostBoxDlg);
	}

	/// <summary>
	/// Waits one frame per loop until MainLobbyObj exists, then opens the post box. Unity's null
	/// check also treats a destroyed object as null.
	/// </summary>
	private IEnumerator WaitForMainLobbyAndGoPostBox()
	{
		while (MainLobbyObj == null)
		{
			yield return null;
		}
		GoPostBox();
	}

	/// <summary>
	/// Only stores the parsed result and raises the flag. The UI change happens in PostBoxReceive.
	/// </summary>
	private void PostBoxDlg(ref string obj)
	{
		PostBoxMessage = JsonConvert.DeserializeObject<GetMessageBoxContentsResultParameter>(obj);
		bPostBoxReceive = true;
	}

	private void PostBoxReceive()
	{
		// The flag is cleared before the result is checked, so one response is handled only once,
		// even on failure.
		if (bPostBoxReceive)
		{
			bPostBoxReceive = false;
			if (NetworkCS.CheckNetworkError())
			{
				// On success the post box opens on the CLOVER tab with no previous manidx, and the
				// new-message count is zeroed.
				PostBoxState = ePostBoxState.CLOVER;
				PrevPostBoxManidx = 0L;
				ChangeUI(UIState.PostBox);
				GetEnterLobby.newMsgCnt = 0;
			}
		}
	}

	private void MakeNickDlg(ref string p)
	{
		MakeNickNameResult = JsonConvert.DeserializeObject<MakeNickNameResultParameter>(p);
		bMakeNickNameResult = true;
	}

	private void MakeNickReceive()
	{
		// On success the nickname and login state are set before MakeNick_GetUserInfo runs. Result
		// value 125 restarts the game instead.
		if (bMakeNickNameResult)
		{
			bMakeNickNameResult = false;
			if (NetworkCS.CheckNetworkError())
			{
				Debug.Log("MakeNick Success");
				NetworkCS.UserNickName = MakeNickNameResult.nickname;
				ManagerCS.instance.eLoginState = Login_State.Login;
				MakeNick_GetUserInfo();
			}
			else if (NetworkCS.ResultValue == 125)
			{
				ManagerCS.instance.RestartGame(bMakeNickNameChange: false, bChangeVersion_SendBGM: false);
			}
			else
			{
				NetworkCS.CheckNetworkError();
			}
		}
	}

	/// <summary>
	/// Errors are logged and dropped. A response for any api other than ApplicationData.saveC2sApi
	/// is ignored.
	/// </summary>
	private void HiveCallBack(Api api, Parameter arg, global::C2SModule.Error error)
	{
		if (error != null)
		{
			CommonModuleDelegate.Log(error);
			return;
		}
		if (api != ApplicationData.saveC2sApi)
		{
			return;
		}
		if (api == Api.GetProfiles)
		{
			// Expects arg to be a dictionary whose "list" holds at least one profile dictionary.
			// Only the first profile is read.
			List<object> list = ((Dictionary<string, object>)arg)["list"] as List<object>;
			Dictionary<string, object> dictionary = list[0] as Dictionary<string, object>;
			ApplicationData.HiveNickName = (string)dictionary["nickName"];
			ApplicationData.HivePhotoUrl = (string)dictionary["profileImageURL"];
			List<object> list2 = new List<object>();
			list2.Add(true);
			// After the profile is stored, the lobby-entry request is sent with a single true
			// argument, and GetPlayerFinaceDlg takes the reply.
			NetworkConnection.instance.NetCommand(PacketType.EnterLobbyRequestParameter, list2, GetPlayerFinaceDlg);
		}
	}
}
