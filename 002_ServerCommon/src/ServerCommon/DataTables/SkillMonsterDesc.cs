namespace ServerCommon.DataTables
{
    /// <summary>
    /// One monster skill row, keyed by uidx.
    /// </summary>
    public class SkillMonsterDesc
    {
        public int uidx;
        public int Skillidx;
        public int skillchance;
        public int skilltime;
        public int optionidx;
        public int skillpower;
        public int optionidx2;
        public int skillpower2;
    }
}
