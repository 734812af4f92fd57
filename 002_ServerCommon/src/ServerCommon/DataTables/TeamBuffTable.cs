/*
 * Computes a team's stat bonuses from a list of hero indices, using three tables of rows loaded
 * into the public lists. CalcTeamBuffStatus adds, in order, one role-type bonus per hero, one
 * synastry bonus per synastry group whose head count matches a row exactly, and then the first
 * unique set buff whose required heroes are all on the team; it returns that set's uidx, or 0 if
 * none match. MakeUniqueBuffCList must run after loading, because it builds each set's requirement
 * list and puts the strictest sets first, and both set searches take the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace ServerCommon.DataTables
{
	public class TeamBuffTable
	{
		#region Table Init
		/// <summary>
		/// Holds unique set buffs; MakeUniqueBuffCList replaces this list with a newly sorted one,
		/// so any reference taken to the old list keeps the old order.
		/// </summary>
		public List<TeamBuffInfo> uniqueBuffList = new List<TeamBuffInfo>();
		public List<RoleTypeBuffInfo> roletypeBuffList = new List<RoleTypeBuffInfo>();
		public List<SynastryBuffInfo> synastryBuffList = new List<SynastryBuffInfo>();
		public List<TeamBuffExpandCost> expandcost = new List<TeamBuffExpandCost>();
		#endregion

		/// <summary>
		/// Rebuilds each set's clist from c1..c5 and drops slots holding -1, so a set with only c1
		/// and c2 filled needs exactly two heroes.
		/// </summary>
		public void MakeUniqueBuffCList()
		{
			for (int i = 0; i < uniqueBuffList.Count; ++i)
			{
				uniqueBuffList[i].clist.Clear();

				if (uniqueBuffList[i].c1 != -1) { uniqueBuffList[i].clist.Add(uniqueBuffList[i].c1); }
				if (uniqueBuffList[i].c2 != -1) { uniqueBuffList[i].clist.Add(uniqueBuffList[i].c2); }
				if (uniqueBuffList[i].c3 != -1) { uniqueBuffList[i].clist.Add(uniqueBuffList[i].c3); }
				if (uniqueBuffList[i].c4 != -1) { uniqueBuffList[i].clist.Add(uniqueBuffList[i].c4); }
				if (uniqueBuffList[i].c5 != -1) { uniqueBuffList[i].clist.Add(uniqueBuffList[i].c5); }
			}
	
			// 조건이 타이트한 것 부터 검색하기 위해 정렬
			uniqueBuffList = uniqueBuffList.OrderByDescending(row => row.clist.Count).ToList();
		}

		#region Invoke Function
		/// <summary>
		/// Copies fields from right onto left and returns left; clist is assigned by reference, so
		/// both objects then share one list.
		/// </summary>
		public TeamBuffInfo CopyFrom(TeamBuffInfo left, TeamBuffInfo right)
		{
			left.AddAtkPow = right.AddAtkPow;
			left.AddAtkSpd = right.AddAtkSpd;
			left.AddCCRes = right.AddCCRes;
			left.AddCriChance = right.AddCriChance;
			left.AdddecSkillCool = right.AdddecSkillCool;
			left.AddDefPow = right.AddDefPow;
			left.AddDodge = right.AddDodge;
			left.AddIgnoreEnArmor = right.AddIgnoreEnArmor;
			left.AddMaxLife = right.AddMaxLife;
			left.AddMovSpd = right.AddMovSpd;
			left.AddResAll = right.AddResAll;
			left.AddResED = right.AddResED;
			left.AddResFD = right.AddResFD;
			left.AddResID = right.AddResID;
			left.AddResPD = right.AddResPD;
			left.AddResRanged = right.AddResRanged;
			left.AddRresMelee = right.AddRresMelee;
			left.AddSkill2sec = right.AddSkill2sec;
			left.AddSkillPow = right.AddSkillPow;
			left.AddSumtime = right.AddSumtime;
			left.c1 = right.c1;
			left.c2 = right.c2;
			left.c3 = right.c3;
			left.c4 = right.c4;
			left.c5 = right.c5;
			left.clist = right.clist;
			left.IncRateAtkPow = right.IncRateAtkPow;
			left.IncRateDefPow = right.IncRateDefPow;
			left.IncRateMaxHP = right.IncRateMaxHP;
			left.setnameCN = right.setnameCN;
			left.setnameDE = right.setnameDE;
			left.setnameFR = right.setnameFR;
			left.setnameJP = right.setnameJP;
			left.setnameKR = right.setnameKR;
			left.setnameRU = right.setnameRU;
			left.setnameTW = right.setnameTW;
			left.setnameUS = right.setnameUS;
			left.setnameES = right.setnameES;
			left.setnamePT = right.setnamePT;
			left.uidx = right.uidx;
			return left;
		}

		/// <summary>
		/// Returns the first row only; an empty expandcost list makes the indexer throw.
		/// </summary>
		public TeamBuffExpandCost GetTeamBuffListExpandCost()
		{
			return expandcost[0];
		}

		public string GetHeroTeamBuffName(long _uidx)
		{
			var data = uniqueBuffList.Find(row => row.uidx == _uidx);
			// Uses the first row with a matching uidx and returns an empty string when no row
			// matches.
			return data != null ? data.setname : string.Empty;
		}

		public string GetHeroTeamBuffTooltipLines(long _idx)
		{
			TeamBuffInfo data = uniqueBuffList.Find(row => row.uidx == _idx);

			if (data == null)
			{
				return string.Empty;
			}

			// Because && binds tighter than ||, this keeps tooltips with optidx 25 to 47, or
			// exactly 604, in the order they appear in optiontooltip; the indices used below count
			// positions in that filtered list.
			List<string> olist = new List<string>();
			for (int i = 0; i < TableManagerCS.instance.EquipItemTable.optiontooltip.Count; ++i)
			{
				if (TableManagerCS.instance.EquipItemTable.optiontooltip[i].optidx >= 25 && TableManagerCS.instance.EquipItemTable.optiontooltip[i].optidx <= 47
					|| TableManagerCS.instance.EquipItemTable.optiontooltip[i].optidx == 604)
				{
					// Removes the square bullet character so the text can be joined inline.
					string buff = TableManagerCS.instance.EquipItemTable.optiontooltip[i].tooltips.Replace("■", string.Empty);
					olist.Add(buff);
				}
			}

			string result = string.Empty;

			// Adds only stats greater than zero; each one is followed by a space, so any non-empty
			// result ends with a trailing space.
			if (0 < data.AddAtkPow) { result += string.Format(olist[0], data.AddAtkPow); ; result += " "; }
			if (0 < data.AddDefPow) { result += string.Format(olist[1], data.AddDefPow); ; result += " "; }
			if (0 < data.AddMaxLife) { result += string.Format(olist[2], data.AddMaxLife); ; result += " "; }
			if (0 < data.AddCriChance) { result += string.Format(olist[3], data.AddCriChance); ; result += " "; }
			if (0 < data.AddDodge) { result += string.Format(olist[4], data.AddDodge); ; result += " "; }
			if (0 < data.AddCCRes) { result += string.Format(olist[5], data.AddCCRes); ; result += " "; }
			if (0 < data.AddAtkSpd) { result += string.Format(olist[6], data.AddAtkSpd); ; result += " "; }
			if (0 < data.AddMovSpd) { result += string.Format(olist[7], data.AddMovSpd); ; result += " "; }
			if (0 < data.AddSkillPow) { result += string.Format(olist[11], data.AddSkillPow); ; result += " "; }

			if (0 < data.AddResFD) { result += string.Format(olist[12], data.AddResFD); ; result += " "; }
			if (0 < data.AddResID) { result += string.Format(olist[13], data.AddResID); ; result += " "; }
			if (0 < data.AddResPD) { result += string.Format(olist[14], data.AddResPD); ; result += " "; }
			if (0 < data.AddResED) { result += string.Format(olist[15], data.AddResED); ; result += " "; }
			if (0 < data.AddResAll) { result += string.Format(olist[16], data.AddResAll); ; result += " "; }
			if (0 < data.AddRresMelee) { result += string.Format(olist[17], data.AddRresMelee); ; result += " "; }
			if (0 < data.AddResRanged) { result += string.Format(olist[18], data.AddResRanged); ; result += " "; }

			if (0 < data.AddSkill2sec) { result += string.Format(olist[19], data.AddSkill2sec); ; result += " "; }
			if (0 < data.AddSumtime) { result += string.Format(olist[20], data.AddSumtime); ; result += " "; }
			if (0 < data.AddIgnoreEnArmor) { result += string.Format(olist[21], data.AddIgnoreEnArmor); ; result += " "; }
			if (0 < data.AdddecSkillCool) { result += string.Format(olist[22], data.AdddecSkillCool); ; result += " "; }
			if (0 < data.SkillPowIncRate) { result += string.Format(olist[23], data.SkillPowIncRate); ; result += " "; }

			return result;
		}
		#endregion

		#region Calc Function
		/// <summary>
		/// The order matters only for the return value. The first two steps always add to the
		/// stats, while the last step adds at most one set buff and reports its uidx.
		/// </summary>
		public long CalcTeamBuffStatus(ref TeamBuffInfo _buffInfo)
		{
			AddRoleTypeBuffStatus(ref _buffInfo);
			AddSynastryBuffStatus(ref _buffInfo);

			return AddAchieveTeamBuffStatus(ref _buffInfo);
		}

		public TeamBuffInfo CalcTeamBuffInfo(List<int> _heroidxList)
		{
			TeamBuffInfo curBuffInfo = new TeamBuffInfo();
			// The caller's list becomes clist itself, not a copy.
			curBuffInfo.clist = _heroidxList;
			CalcTeamBuffStatus(ref curBuffInfo);

			return curBuffInfo;
		}

		private void AddRoleTypeBuffStatus(ref TeamBuffInfo _buffInfo)
		{
			HeroBases heroInfo = null;
			for (int i = 0; i < _buffInfo.clist.Count; ++i)
			{
				heroInfo = TableManagerCS.instance.HeroTable.FindHeroBase(_buffInfo.clist[i]);
				if (heroInfo == null)
				{
					continue;
				}

				// Takes the first row whose type and grade match this hero and adds it once per
				// hero, so two heroes with the same type and grade add it twice. Heroes not found
				// in HeroTable are skipped.
				var searchRole = roletypeBuffList.Find(row => row.RoleType == heroInfo.HEROTYPE && row.needGrade == heroInfo.grade);
				if (searchRole != null)
				{
					AddStatus_RightToLeft(ref _buffInfo, searchRole);
				}
			}
		}

		private void AddSynastryBuffStatus(ref TeamBuffInfo _buffInfo)
		{
			// Counts heroes per hero_synastry value; a hero index listed twice counts twice.
			Dictionary<int, int> synastryDic = new Dictionary<int, int>();
			HeroBases heroInfo = null;

			for (int i = 0; i < _buffInfo.clist.Count; ++i)
			{
				heroInfo = TableManagerCS.instance.HeroTable.FindHeroBase(_buffInfo.clist[i]);
				if (heroInfo == null)
				{
					continue;
				}

				if (synastryDic.ContainsKey(heroInfo.hero_synastry))
				{
					synastryDic[heroInfo.hero_synastry] += 1;
				}
				else
				{
					synastryDic.Add(heroInfo.hero_synastry, 1);
				}
			}

			SynastryBuffInfo searchSynastry = null;

			foreach (var _data in synastryDic)
			{
				// Needs an exact count: three heroes of one synastry match only a row with
				// synastrycnt 3, not a row with 2.
				searchSynastry = synastryBuffList.Find(row => row.synastryType == _data.Key && row.synastrycnt == _data.Value);
				if (searchSynastry != null)
				{
					AddStatus_RightToLeft(ref _buffInfo, searchSynastry);
				}
			}
		}

		private long AddAchieveTeamBuffStatus(ref TeamBuffInfo _buffInfo)
		{
			// Because the list is sorted by requirement size, when a 3-hero set and a 2-hero
			// subset of it both match a team, only the 3-hero set's stats are added.
			for (int i = 0; i < uniqueBuffList.Count; ++i)
			{
				if (CheckAchieveTeamBuff(uniqueBuffList[i], _buffInfo.clist) == true)
				{
					AddStatus_RightToLeft(ref _buffInfo, uniqueBuffList[i]);
					return uniqueBuffList[i].uidx;
				}
			}

			return 0;
		}

		/// <summary>
		/// Adds the stat fields only; c1..c5, clist, the names and uidx of _left are left
		/// unchanged.
		/// </summary>
		private void AddStatus_RightToLeft(ref TeamBuffInfo _left, TeamBuffInfo _right)
		{
			_left.AddAtkPow				+= _right.AddAtkPow;
			_left.AddDefPow				+= _right.AddDefPow;
			_left.AddMaxLife			+= _right.AddMaxLife;
			_left.AddCriChance			+= _right.AddCriChance;
			_left.AddDodge				+= _right.AddDodge;
			_left.AddCCRes				+= _right.AddCCRes;
			_left.AddAtkSpd				+= _right.AddAtkSpd;
			_left.AddMovSpd				+= _right.AddMovSpd;
			_left.AddSkillPow			+= _right.AddSkillPow;
			_left.AddResFD				+= _right.AddResFD;
			_left.AddResID				+= _right.AddResID;
			_left.AddResPD				+= _right.AddResPD;
			_left.AddResED				+= _right.AddResED;
			_left.AddResAll				+= _right.AddResAll;
			_left.AddRresMelee			+= _right.AddRresMelee;
			_left.AddSkill2sec			+= _right.AddSkill2sec;
			_left.AddSumtime			+= _right.AddSumtime;
			_left.AddIgnoreEnArmor		+= _right.AddIgnoreEnArmor;
			_left.AdddecSkillCool		+= _right.AdddecSkillCool;
			_left.IncRateAtkPow			+= _right.IncRateAtkPow;
			_left.IncRateDefPow			+= _right.IncRateDefPow;
			_left.IncRateMaxHP			+= _right.IncRateMaxHP;
			_left.SkillPowIncRate		+= _right.SkillPowIncRate;
			_left.AddResWD				+= _right.AddResWD;
		}
		#endregion

		#region Find Function
		/// <summary>
		/// Runs the same first-match search as AddAchieveTeamBuffStatus but adds no stats.
		/// </summary>
		public long FindAchieveTeamBuffUidx(List<int> _list)
		{
			for (int i = 0; i < uniqueBuffList.Count; ++i)
			{
				if (CheckAchieveTeamBuff(uniqueBuffList[i], _list) == true)
				{
					return uniqueBuffList[i].uidx;
				}
			}

			return 0;
		}
		#endregion

		/// <summary>
		/// True when every required hero is in _list, in any order; extra team members are allowed,
		/// and an empty clist matches any team.
		/// </summary>
		private bool CheckAchieveTeamBuff(TeamBuffInfo _buff, List<int> _list)
		{
			for (int i = 0; i < _buff.clist.Count; ++i)
			{
				if (_list.Contains(_buff.clist[i]) == false)
				{
					return false;
				}
			}

			return true;
		}
	}
}
