using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Secondary skills and their options. A skill names up to two options (optionidx,
    /// optionidx2) and its effect option by Skillidx.
    /// </summary>
    public class SkillSecondaryHeroTable
    {
        public List<SkillOptionDesc> optionlist = new List<SkillOptionDesc>();
        public List<SkillDesc> skillList = new List<SkillDesc>();

        /// <summary>
        /// Looks the option up by Skillidx. True only when both rows exist; a missing option
        /// leaves sd null.
        /// </summary>
        public bool Find(int skillid, ref SkillDesc sd, ref SkillOptionDesc optiondesc)
        {
            sd = skillList.Find(row => row.uidx == skillid);
            if (sd == null)
            {
                return false;
            }

            int optionidx = sd.Skillidx;
            optiondesc = optionlist.Find(row => row.idx == optionidx);
            if (optiondesc == null)
            {
                sd = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// True as soon as the skill row exists; either option may be null.
        /// </summary>
        public bool Find(int skillid, ref SkillDesc sd, ref SkillOptionDesc optiondesc, ref SkillOptionDesc optiondesc2)
        {
            sd = skillList.Find(row => row.uidx == skillid);
            if (sd == null)
            {
                return false;
            }

            int optionidx = sd.optionidx;
            optiondesc = optionlist.Find(row => row.idx == optionidx);

            optionidx = sd.optionidx2;
            optiondesc2 = optionlist.Find(row => row.idx == optionidx);

            return true;
        }
    }
}
