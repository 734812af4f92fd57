using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Third (passive) skills and their explanation rows, both keyed by uidx.
    /// </summary>
    public class SkillThirdTable
    {
        public List<SkillThirdDesc> skillList = new List<SkillThirdDesc>();
        public List<SkillThirdExplainDesc> explain = new List<SkillThirdExplainDesc>();

        /// <summary>
        /// True only when the skill row and its explanation row both exist; a missing explanation
        /// leaves sd null.
        /// </summary>
        public bool Find(int skillid, ref SkillThirdDesc sd, ref SkillThirdExplainDesc explaindesc)
        {
            sd = skillList.Find(row => row.uidx == skillid);
            if (sd == null)
            {
                return false;
            }

            explaindesc = explain.Find(row => row.uidx == skillid);
            if (explaindesc == null)
            {
                sd = null;
                return false;
            }
            return true;
        }
    }
}
