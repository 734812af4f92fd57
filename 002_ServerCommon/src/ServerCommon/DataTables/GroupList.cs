namespace ServerCommon.DataTables
{
    /// <summary>
    /// A hero (hero_index) that wears the costumes of group group_idx. The group's first row is
    /// its representative hero.
    /// </summary>
    public class GroupList
    {
        public int group_idx;
        public int hero_index;
    }
}
