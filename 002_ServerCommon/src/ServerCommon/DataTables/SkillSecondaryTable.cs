/*
 * Looks up a skill row by uidx and then its option rows by index, handing results back through ref
 * parameters; List.Find returns the first match when ids repeat.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class SkillSecondaryTable
	{
		public List<SkillOptionDesc> optionlist = new List<SkillOptionDesc>();
		public List<SkillDesc> skillList = new List<SkillDesc>();

		/// <summary>
		/// Joins on sd.Skillidx; if no option row matches, sd is reset to null so a false result
		/// leaves no matched skill behind.
		/// </summary>
		public bool Find(int skillid, ref SkillDesc sd, ref SkillOptionDesc optiondesc)
		{
			sd = skillList.Find(row => { return row.uidx == skillid; });
			if (sd == null)
			{
				return false;
			}
			int optionidx = sd.Skillidx;
			optiondesc = optionlist.Find(row => { return row.idx == optionidx; });
			if(optiondesc == null)
			{
				sd = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true once the skill is found, even when optionidx or optionidx2 match no row and
		/// the option results are null.
		/// </summary>
		public bool Find(int skillid, ref SkillDesc sd, ref SkillOptionDesc optiondesc, ref SkillOptionDesc optiondesc2)
		{
			sd = skillList.Find(row => { return row.uidx == skillid; });
			if (sd == null)
			{
				return false;
			}

			int optionidx = sd.optionidx;
		    optiondesc = optionlist.Find(row => { return row.idx == optionidx; });
			
			optionidx = sd.optionidx2;
			optiondesc2 = optionlist.Find(row => { return row.idx == optionidx; });
			
			return true;
		}
	}
}
