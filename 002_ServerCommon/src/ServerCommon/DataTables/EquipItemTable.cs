/*
 * Stores equipment ability rows along with lookup lists for tooltips, option names, group
 * descriptions, navigation grades and race strings, and derives per-group summaries from the
 * ability rows. On first use, MakeParentInfo walks the rows once and builds three dictionaries
 * keyed by groupno: a representative row whose stats take later positive values, and min and max
 * rows for the group's prime stat and rate fields. The Find and GetParentInfo methods call it
 * first, and after that the dictionaries stay as built. MakeCompareEx folds rate bonuses into flat
 * stats against a unit's abilities before it takes the differences of two rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	//////////////////////////////////////////////////////////////////////////
	//
	// EquipItemTable
	//
	//////////////////////////////////////////////////////////////////////////
	public class EquipItemTable
	{
		/// <summary>
		/// These are the source rows. uidx identifies a row and groupno ties the rows of one item
		/// group together; rows added after the first MakeParentInfo call do not reach the group
		/// dictionaries.
		/// </summary>
		public List<EquipItemAbility>		ItemAbilities = new List<EquipItemAbility>();

		public List<OptionDesc>				optiontooltip = new List<OptionDesc>();
		public List<OptionDesc>				optionnamelist = new List<OptionDesc>();
		public List<EquipItemGroupDesc>		grouplist = new List<EquipItemGroupDesc>();

		public List<EquipNaviGradeInfo>		equipnavigrade = new List<EquipNaviGradeInfo>();
		public List<RaceOutString>			racestringlist = new List<RaceOutString>();

		/// <summary>
		/// Set at the end of MakeParentInfo. No code in this class clears it, so the dictionaries
		/// are built once per instance.
		/// </summary>
		protected bool		bMakeParent;
		/// <summary>
		/// Representative row per groupno. It is read through GetParentInfo and
		/// GetParentInfoByItemIdx.
		/// </summary>
		protected Dictionary<int, EquipItemAbility>		parentInfoList = new Dictionary<int, EquipItemAbility>();
		/// <summary>
		/// Per group, the lowest positive value of the prime stat named by primeOptName and of the
		/// four rate fields. MakeParentInfo sets no other stats here.
		/// </summary>
		public Dictionary<int, EquipItemAbility>		parentInfoList_Min = new Dictionary<int, EquipItemAbility>();
		/// <summary>
		/// Per group, the highest positive value of the prime stat and of the four rate fields.
		/// </summary>
		public Dictionary<int, EquipItemAbility>		parentInfoList_Max = new Dictionary<int, EquipItemAbility>();

		/// <summary>
		/// Returns the first row whose racetype equals racet under ordinal string comparison, or
		/// null. The MakeParentInfo call only triggers the one-time group build.
		/// </summary>
		public RaceOutString FindRaceOutString( string racet )
		{
			MakeParentInfo();

			return racestringlist.Find( (row) =>
			    {
		        if ( row.racetype == racet )
		            return true;
		        else
		            return false;
		    } );
		}

		/// <summary>
		/// Linear scan for the first description with this groupno; returns null when none matches.
		/// </summary>
		public EquipItemGroupDesc FindGroupDesc(int groupno)
		{
			MakeParentInfo();

		    return grouplist.Find( (row) =>
		    {
		        if ( row.groupno == groupno )
		            return true;
		        else
		            return false;
		    } );
		}

		/// <summary>
		/// Matches on uidx, so idx is a row id and not a list position. Returns null when absent.
		/// </summary>
		public EquipItemAbility FindAbility(int idx)
		{
			MakeParentInfo();

		    return ItemAbilities.Find( (row) =>
		    {
		        if ( row.uidx == idx )
		            return true;
		        else
		            return false;
		    } );
		}

		/// <summary>
		/// Returns whichever row of the group comes first in ItemAbilities, or null for an unknown
		/// group.
		/// </summary>
		public EquipItemAbility FindAnyByGroupno(int groupno)
		{
			MakeParentInfo();

		    return ItemAbilities.Find( (row) =>
		    {
		        if ( row.groupno == groupno )
		            return true;
		        else
		            return false;
		    } );
		}

		/// <summary>
		/// Builds all three group dictionaries in one pass. The first row seen for a groupno
		/// creates the group's entries and fixes its identity fields and prime option; each later
		/// row only updates stats. Example: a group with prime option attackpower and rows of 120,
		/// 0, 90, 150 ends with Min 90, Max 150, and a representative attackpower of 150, the last
		/// positive value.
		/// </summary>
		public void MakeParentInfo()
		{
			// Later calls return here at once, so edits to ItemAbilities after the first build
			// stay invisible to the dictionaries.
			if ( bMakeParent )
				return;

			for ( int i = 0; i < ItemAbilities.Count; ++i )
			{
				EquipItemAbility parent = null;

				// An existing entry means an earlier row of this group has already fixed the
				// identity fields.
				if ( parentInfoList.ContainsKey(ItemAbilities[i].groupno) )
					parent = parentInfoList[ItemAbilities[i].groupno];

				if ( parent == null )
				{
					parent = new EquipItemAbility();
					
					// Identity comes from the group's first row, so this uidx is that row's id and
					// not a group id.
					parent.uidx = ItemAbilities[i].uidx;
					
					parent.namesKR = ItemAbilities[i].namesKR;
					parent.namesUS = ItemAbilities[i].namesUS;
					parent.namesJP = ItemAbilities[i].namesJP;
					parent.namesCN = ItemAbilities[i].namesCN;
					parent.namesTW = ItemAbilities[i].namesTW;
					parent.namesDE = ItemAbilities[i].namesDE;
					parent.namesFR = ItemAbilities[i].namesFR;
					parent.namesRU = ItemAbilities[i].namesRU;
					parent.namesES = ItemAbilities[i].namesES;
					parent.namesPT = ItemAbilities[i].namesPT;
					parent.namesID = ItemAbilities[i].namesID;
					parent.namesVN = ItemAbilities[i].namesVN;
					parent.namesIR = ItemAbilities[i].namesIR;
					parent.namesMY = ItemAbilities[i].namesMY;

					parent.equiptype = ItemAbilities[i].equiptype;

					parent.g_index = ItemAbilities[i].g_index;

					parent.grade = ItemAbilities[i].grade;
					parent.groupno = ItemAbilities[i].groupno;
					parent.rarity = ItemAbilities[i].rarity;
					parent.race = ItemAbilities[i].race;

					// 20141113 =====================================================
					// 대표옵션 이름을 알고 해당 대표옵션 내용만 Min, Max 에 넣어주게 고침.
					parent.primeOptName = ItemAbilities[i].primeOptName;
					// 20141113 =====================================================					

					parentInfoList.Add( ItemAbilities[i].groupno, parent );
				}


				EquipItemAbility parent_min = null;

				if ( parentInfoList_Min.ContainsKey(ItemAbilities[i].groupno) )
					parent_min = parentInfoList_Min[ItemAbilities[i].groupno];

				if ( parent_min == null )
				{
					parent_min = new EquipItemAbility();
					
					// The min and max entries take uidx, equiptype, g_index, grade, groupno,
					// rarity, race and primeOptName from the same first row.
					parent_min.uidx	= ItemAbilities[i].uidx;
					
					parent.namesKR = ItemAbilities[i].namesKR;
					parent.namesUS = ItemAbilities[i].namesUS;
					parent.namesJP = ItemAbilities[i].namesJP;
					parent.namesCN = ItemAbilities[i].namesCN;
					parent.namesTW = ItemAbilities[i].namesTW;
					parent.namesDE = ItemAbilities[i].namesDE;
					parent.namesFR = ItemAbilities[i].namesFR;
					parent.namesRU = ItemAbilities[i].namesRU;
					parent.namesES = ItemAbilities[i].namesES;
					parent.namesPT = ItemAbilities[i].namesPT;
					parent.namesID = ItemAbilities[i].namesID;
					parent.namesVN = ItemAbilities[i].namesVN;
					parent.namesIR = ItemAbilities[i].namesIR;
					parent.namesMY = ItemAbilities[i].namesMY;

					parent_min.equiptype = ItemAbilities[i].equiptype;

					parent_min.g_index = ItemAbilities[i].g_index;

					parent_min.grade	= ItemAbilities[i].grade;
					parent_min.groupno	= ItemAbilities[i].groupno;
					parent_min.rarity	= ItemAbilities[i].rarity;
					parent_min.race		= ItemAbilities[i].race;

					// 20141113 =====================================================
					// 대표옵션 이름을 알고 해당 대표옵션 내용만 Min, Max 에 넣어주게 고침.
					parent_min.primeOptName = ItemAbilities[i].primeOptName;
					// 20141113 =====================================================

					parentInfoList_Min.Add( ItemAbilities[i].groupno, parent_min );
				}

				EquipItemAbility parent_max = null;

				if ( parentInfoList_Max.ContainsKey(ItemAbilities[i].groupno) )
					parent_max = parentInfoList_Max[ItemAbilities[i].groupno];

				if ( parent_max == null )
				{
					parent_max = new EquipItemAbility();
					
					parent_max.uidx = ItemAbilities[i].uidx;

					parent.namesKR = ItemAbilities[i].namesKR;
					parent.namesUS = ItemAbilities[i].namesUS;
					parent.namesJP = ItemAbilities[i].namesJP;
					parent.namesCN = ItemAbilities[i].namesCN;
					parent.namesTW = ItemAbilities[i].namesTW;
					parent.namesDE = ItemAbilities[i].namesDE;
					parent.namesFR = ItemAbilities[i].namesFR;
					parent.namesRU = ItemAbilities[i].namesRU;
					parent.namesES = ItemAbilities[i].namesES;
					parent.namesPT = ItemAbilities[i].namesPT;
					parent.namesID = ItemAbilities[i].namesID;
					parent.namesVN = ItemAbilities[i].namesVN;
					parent.namesIR = ItemAbilities[i].namesIR;
					parent.namesMY = ItemAbilities[i].namesMY;

					parent_max.equiptype = ItemAbilities[i].equiptype;

					parent_max.g_index = ItemAbilities[i].g_index;
					
					parent_max.grade	= ItemAbilities[i].grade;
					parent_max.groupno	= ItemAbilities[i].groupno;
					parent_max.rarity	= ItemAbilities[i].rarity;
					parent_max.race		= ItemAbilities[i].race;

					// 20141113 =====================================================
					// 대표옵션 이름을 알고 해당 대표옵션 내용만 Min, Max 에 넣어주게 고침.
					parent_max.primeOptName = ItemAbilities[i].primeOptName;
					// 20141113 =====================================================

					parentInfoList_Max.Add( ItemAbilities[i].groupno, parent_max );
				}

// 20141113 =====================================================
// 대표옵션 이름을 알고 해당 대표옵션 내용만 Min, Max 에 넣어주게 고침.
				if ( parent.primeOptName.Equals("maxhp") )
				{
					// The branch is picked by the first row's primeOptName; names other than these
					// three leave the prime stats of Min and Max unset. Zero means "no value":
					// rows without the stat are skipped, and a Min of 0 means not yet seeded. The
					// first positive value therefore seeds Min, and only smaller ones replace it
					// later.
					if ( ItemAbilities[i].maxhp > 0  )
					{
						if ( parent_min.maxhp == 0 )
							parent_min.maxhp = ItemAbilities[i].maxhp;
						else if ( ItemAbilities[i].maxhp < parent_min.maxhp )
							parent_min.maxhp = ItemAbilities[i].maxhp;
						if ( ItemAbilities[i].maxhp > parent_max.maxhp )
							parent_max.maxhp = ItemAbilities[i].maxhp;
					}
				}
				else if ( parent.primeOptName.Equals("attackpower") )
				{
					if ( ItemAbilities[i].attackpower > 0  )
					{
						
						if ( parent_min.attackpower == 0 )
							parent_min.attackpower = ItemAbilities[i].attackpower;
						else if ( ItemAbilities[i].attackpower < parent_min.attackpower )
							parent_min.attackpower = ItemAbilities[i].attackpower;
						if ( ItemAbilities[i].attackpower > parent_max.attackpower )
							parent_max.attackpower = ItemAbilities[i].attackpower;
					}
				}
				else if ( parent.primeOptName.Equals("defensepower") )
				{
					if ( ItemAbilities[i].defensepower > 0  )
					{
						if ( parent_min.defensepower == 0 )
							parent_min.defensepower = ItemAbilities[i].defensepower;
						else if ( ItemAbilities[i].defensepower < parent_min.defensepower )
							parent_min.defensepower = ItemAbilities[i].defensepower;
						if ( ItemAbilities[i].defensepower > parent_max.defensepower )
							parent_max.defensepower = ItemAbilities[i].defensepower;
					}
				}
// 20141113 =====================================================

				if ( 0 < ItemAbilities[i].attackspeed )	parent.attackspeed = ItemAbilities[i].attackspeed;
				// Each positive value overwrites the representative's stat, so the last positive
				// value in table order wins, not the largest. Non-positive values never clear an
				// earlier one.
				if ( 0 < ItemAbilities[i].attackpower )	parent.attackpower = ItemAbilities[i].attackpower;
				if ( 0 < ItemAbilities[i].crichance )	parent.crichance = ItemAbilities[i].crichance;
				if ( 0 < ItemAbilities[i].defensepower )	parent.defensepower = ItemAbilities[i].defensepower;
				if ( 0 < ItemAbilities[i].maxhp )	parent.maxhp = ItemAbilities[i].maxhp;
				if ( 0 < ItemAbilities[i].ccres )	parent.ccres = ItemAbilities[i].ccres;
				if ( 0 < ItemAbilities[i].attackpowerIncrate )	parent.attackpowerIncrate = ItemAbilities[i].attackpowerIncrate;
				if ( 0 < ItemAbilities[i].dodgechance )	parent.dodgechance = ItemAbilities[i].dodgechance;
				if ( 0 < ItemAbilities[i].skillpower )	parent.skillpower = ItemAbilities[i].skillpower;
				if ( 0 < ItemAbilities[i].movspeed )	parent.movspeed = ItemAbilities[i].movspeed;
				if ( 0 < ItemAbilities[i].resFD )	parent.resFD = ItemAbilities[i].resFD;
				if ( 0 < ItemAbilities[i].resID )	parent.resID = ItemAbilities[i].resID;
				if ( 0 < ItemAbilities[i].resPD )	parent.resPD = ItemAbilities[i].resPD;
				if ( 0 < ItemAbilities[i].resED )	parent.resED = ItemAbilities[i].resED;
				if ( 0 < ItemAbilities[i].resWD )	parent.resWD = ItemAbilities[i].resWD;
				if ( 0 < ItemAbilities[i].resAll )	parent.resAll = ItemAbilities[i].resAll;
				if ( 0 < ItemAbilities[i].resMelee )	parent.resMelee = ItemAbilities[i].resMelee;
				if ( 0 < ItemAbilities[i].resRanged )	parent.resRanged = ItemAbilities[i].resRanged;
				if ( 0 < ItemAbilities[i].addSkill2sec )	parent.addSkill2sec = ItemAbilities[i].addSkill2sec;
				if ( 0 < ItemAbilities[i].addSumtime )	parent.addSumtime = ItemAbilities[i].addSumtime;
				if ( 0 < ItemAbilities[i].ignoreEnArmor )	parent.ignoreEnArmor = ItemAbilities[i].ignoreEnArmor;
				if ( 0 < ItemAbilities[i].decSkillCool )	parent.decSkillCool = ItemAbilities[i].decSkillCool;
				if ( 0 < ItemAbilities[i].awOptidx )		parent.awOptidx = ItemAbilities[i].awOptidx;

				// The four rate fields get min and max tracking in every group, whatever its prime
				// option, with the same zero-as-unset rule.
				if ( 0 < ItemAbilities[i].atkPWRate )		
				{
					if ( parent_min.atkPWRate == 0 )
						parent_min.atkPWRate = ItemAbilities[i].atkPWRate;
					else if ( ItemAbilities[i].atkPWRate <= parent_min.atkPWRate )
						parent_min.atkPWRate = ItemAbilities[i].atkPWRate;
					if ( ItemAbilities[i].atkPWRate > parent_max.atkPWRate )
						parent_max.atkPWRate = ItemAbilities[i].atkPWRate;
				}
				if ( 0 < ItemAbilities[i].defPWRate )
				{
					if ( parent_min.defPWRate == 0 )
						parent_min.defPWRate = ItemAbilities[i].defPWRate;
					else if ( ItemAbilities[i].defPWRate < parent_min.defPWRate )
						parent_min.defPWRate = ItemAbilities[i].defPWRate;
					if ( ItemAbilities[i].defPWRate > parent_max.defPWRate )
						parent_max.defPWRate = ItemAbilities[i].defPWRate;
				}
				if ( 0 < ItemAbilities[i].maxHPRate )	
				{
					if ( parent_min.maxHPRate == 0 )
						parent_min.maxHPRate = ItemAbilities[i].maxHPRate;
					else if ( ItemAbilities[i].maxHPRate < parent_min.maxHPRate )
						parent_min.maxHPRate = ItemAbilities[i].maxHPRate;
					
					if ( ItemAbilities[i].maxHPRate > parent_max.maxHPRate )
						parent_max.maxHPRate = ItemAbilities[i].maxHPRate;
				}
				if ( 0 < ItemAbilities[i].skillPWRate )
				{
					if ( parent_min.skillPWRate == 0 )
						parent_min.skillPWRate = ItemAbilities[i].skillPWRate;
					else if ( ItemAbilities[i].skillPWRate < parent_min.skillPWRate )
						parent_min.skillPWRate = ItemAbilities[i].skillPWRate;
					
					if ( ItemAbilities[i].skillPWRate > parent_max.skillPWRate )
						parent_max.skillPWRate = ItemAbilities[i].skillPWRate;
				}
				
				// Rates on the representative also follow the last-positive-wins rule and are
				// applied after the min and max updates above.
				if ( 0 < ItemAbilities[i].atkPWRate )				parent.atkPWRate = ItemAbilities[i].atkPWRate;
				if ( 0 < ItemAbilities[i].defPWRate )				parent.defPWRate = ItemAbilities[i].defPWRate;
				if ( 0 < ItemAbilities[i].maxHPRate )				parent.maxHPRate = ItemAbilities[i].maxHPRate;
				if ( 0 < ItemAbilities[i].skillPWRate )				parent.skillPWRate = ItemAbilities[i].skillPWRate;
				
				
			}
			
			bMakeParent = true;
		}

		/// <summary>
		/// Maps a row's uidx to its group's representative. Returns null for an unknown uidx, or
		/// for a row whose group had no entry when the dictionaries were built.
		/// </summary>
		public EquipItemAbility GetParentInfoByItemIdx(int idx)
		{
			MakeParentInfo();

			EquipItemAbility child = FindAbility(idx);
			if ( child == null )
				return null;

			if ( parentInfoList.ContainsKey(child.groupno) )
				return parentInfoList[child.groupno];

			return null;
		}

		/// <summary>
		/// Returns the representative for a groupno, or null when no row had that group at build
		/// time.
		/// </summary>
		public EquipItemAbility GetParentInfo(int groupno)
		{
			MakeParentInfo();
			
			if ( parentInfoList.ContainsKey(groupno) )
				return parentInfoList[groupno];
			
			return null;
		}

		/// <summary>
		/// ret_c receives idx_a.Minus(idx_b) and ret_d receives idx_b.Minus(idx_a). The return
		/// value is true in every case, and a null argument throws.
		/// </summary>
		public bool MakeCompare( EquipItemAbility idx_a, EquipItemAbility idx_b, ref EquipItemAbility ret_c, ref EquipItemAbility ret_d )
		{
			ret_c = idx_a.Minus(idx_b);
			ret_d = idx_b.Minus(idx_a);

			return true;
		}
		
		/// <summary>
		/// Returns a new list of the group's rows in table order, empty when none match. It does
		/// not trigger MakeParentInfo.
		/// </summary>
		public List<EquipItemAbility>	GetGroupNumItems( int _groupno )
		{
			List<EquipItemAbility>		retList = ItemAbilities.FindAll( (a) => { if ( a.groupno == _groupno ) return true; else return false; } );
			
			return retList;
		}

		/// <summary>
		/// The argument is a group number. Returns true as soon as any row of that group has a
		/// positive awOptidx, and false for an unknown group.
		/// </summary>
		public bool IsMagicItem( int _groupIdx )
		{
			List<EquipItemAbility>		GroupNumList = new List<EquipItemAbility>();
			
			GroupNumList = ItemAbilities.FindAll( (a) => { if ( a.groupno == _groupIdx ) return true; else return false; } );
			for ( int i = 0; i < GroupNumList.Count; ++i )
			{
				if ( GroupNumList[i].awOptidx > 0 )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ret_c and ret_d must be non-null objects, because both receive Copy calls before being
		/// replaced. Folding rates into flat stats against cua first means a row with a percentage
		/// bonus and a row with a flat bonus are compared in the same units.
		/// </summary>
		public void	MakeCompareEx( EquipItemAbility idx_a, EquipItemAbility idx_b, 
		                           CombatUnitAbilities cua, 
		                           ref EquipItemAbility ret_c, ref EquipItemAbility ret_d )
		{
			ret_c.Copy(idx_a);
			ret_d.Copy(idx_b);

			ReplaceAwRateOpt( cua, ref ret_c );
			ReplaceAwRateOpt( cua, ref ret_d );

			EquipItemAbility diff_c = ret_c.Minus(ret_d);
			// ret_c still holds a here, so this subtracts a from b.
			ret_d = ret_d.Minus(ret_c);
			ret_c = diff_c;
		}

		/// <summary>
		/// Adds each positive rate to its flat stat as a percentage of the unit's current value,
		/// then zeroes the rate so the bonus is not counted twice. Example: cua.atkPW 2000 with
		/// atkPWRate 5 adds about 100 to attackpower, truncated to int. skillPWRate has no flat
		/// counterpart here and stays as a rate.
		/// </summary>
		private void ReplaceAwRateOpt( CombatUnitAbilities cua, ref EquipItemAbility eia )
		{
			if( eia.atkPWRate > 0 )
			{
				eia.attackpower += (int)(cua.atkPW * eia.atkPWRate * 0.01f);
				eia.atkPWRate = 0;
			}
			if( eia.defPWRate > 0 )
			{
				eia.defensepower += (int)(cua.defPW * eia.defPWRate * 0.01f);
				eia.defPWRate = 0;
			}
			if( eia.maxHPRate > 0 )
			{
				eia.maxhp += (int)(cua.maxHp * eia.maxHPRate * 0.01f);
				eia.maxHPRate = 0;
			}
		}
	}
}
