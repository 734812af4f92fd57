/*
 * Row types for set-item data: NeedItem ties an item index to a group number, and SetItemEffect
 * holds one set bonus as plain int stat columns. SetItemEffect reads those columns by field name
 * through reflection to build tooltip lines from an EquipItemTable, and AddAbilities adds them
 * onto a CombatUnitAbilities total. Because of this, the field names act as keys that the tooltip
 * data refers to.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class NeedItem
	{
		public int uidx;
		public int itemidx;
		public int groupno;
	}

	public class SetItemEffect
	{
		public int uidx;
		public int count;		// 필요한 갯수 

		public int hp;
		public int dodgechance;
		public int attackpower;
		public int defensepower;
		public int crichance;
		public int cridmgmin;
		public int cridmgmax;
		public int attackspeed;
		public int ccres; // cc 저항력 
		public int skillpower;		// 스킬파워 추가
		public int resFD;	//냉동저항 
		public int resID;	//화상저항 
		public int resED;	//감전저항
		public int resPD;	//중독저항 
		public int resMelee;	//근접저항
		public int resRanged;	//원거리저항
		public int addSkill2sec;    // 궁 시전시 2초 추가
		public int addSumtime;      // 소환수 지속시간 1초 추가
		public int ignoreEnArmor;   // 적 방어구에 영향을 받지 않는다. 
		public int decSkillCool;
		public int movespeed;   // 이동속도 

		public int skillPWRate;		// 주력스킬 스킬파워 보정
		public int resAll;			// 전 저항 추가 

		public List<string> GetTooltipLines(EquipItemTable equipitemtable)
		{
			var rst = new List<string>();
			var t = typeof(SetItemEffect);

			for (int i = 0; i < equipitemtable.optiontooltip.Count; i++)
			{
				// Each tooltip row names a public field of this class. A name with no matching
				// field is skipped, so renaming a field silently drops its tooltip line.
				var info = t.GetField(equipitemtable.optiontooltip[i].names);
				if (info == null) continue;

				int val = (int)info.GetValue(this);
				// Only positive values produce a line. For example, attackpower 15 with a template
				// "ATK +{0}" yields "ATK +15", while a value of 0 adds nothing.
				if (val > 0)
				{
					rst.Add(string.Format(equipitemtable.optiontooltip[i].tooltips, val));
				}
			}
			return rst;
		}

		/// <summary>
		/// Adds this bonus onto the running totals already held in itemstat. Note that addSumtime
		/// feeds summontime and movespeed feeds movSPD.
		/// </summary>
		public void AddAbilities(CombatUnitAbilities itemstat)
		{
			var oe = this;
			itemstat.atkPW += oe.attackpower;
			itemstat.criC += oe.crichance;
			itemstat.maxCriD += oe.cridmgmax;
			itemstat.minCriD += oe.cridmgmin;
			itemstat.defPW += oe.defensepower;
			itemstat.dodgeC += oe.dodgechance;
			itemstat.maxHp += oe.hp;
			itemstat.atkSPD += oe.attackspeed;
			itemstat.ccres += oe.ccres;
			itemstat.skillpower += oe.skillpower;
			itemstat.resED += oe.resED;
			itemstat.resFD += oe.resFD;
			itemstat.resID += oe.resID;
			itemstat.resMelee += oe.resMelee;
			itemstat.resPD += oe.resPD;

			itemstat.addSkill2sec += oe.addSkill2sec;
			itemstat.summontime += oe.addSumtime;
			itemstat.ignoreEnArmor += oe.ignoreEnArmor;
			itemstat.decSkillCool += oe.decSkillCool;
			itemstat.movSPD += oe.movespeed;
		}
	}
}
