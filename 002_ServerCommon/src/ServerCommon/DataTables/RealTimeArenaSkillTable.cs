/*
 * Holds two lists of real-time arena skill rows: skill_info with display data per sidx, and
 * make_skill with option rows giving values, chance and time. Both row types carry a midx field,
 * and the table does no lookups itself.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RealTimeArenaSkillTable
    {
        public class SkillInfo
        {
            public int sidx;
            public int midx;
            public string icon;
            public int titlecsv;
            public int explaincsv;
        }
        public class SkillOpt
        {
            public int midx; 
            public int opt; 
            public int v1;
            public int v2;
            public int v3;
            public int chance;
            public int time;
        }
        public List<SkillInfo> skill_info = new List<SkillInfo>();
        public List<SkillOpt> make_skill = new List<SkillOpt>();
    }
}
