using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Skills and their options; Find resolves a skill row and the option its optionidx names.
    /// </summary>
    public class SkillPrimaryHeroTable
    {
        public List<SkillOptionDesc> optionlist = new List<SkillOptionDesc>();
        public List<SkillDesc> skillList = new List<SkillDesc>();

        /// <summary>
        /// True only when the skill row and its option row both exist; a missing option leaves
        /// sd null.
        /// </summary>
        public bool Find(int skillid, ref SkillDesc sd, ref SkillOptionDesc optiondesc)
        {
            sd = skillList.Find(row => row.uidx == skillid);
            if (sd == null)
            {
                return false;
            }

            int optionidx = sd.optionidx;
            optiondesc = optionlist.Find(row => row.idx == optionidx);
            if (optiondesc == null)
            {
                sd = null;
                return false;
            }
            return true;
        }
    }
}
