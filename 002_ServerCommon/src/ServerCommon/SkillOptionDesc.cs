/*
 * Plain table row: an int idx and two strings, g_index and processorname.
 */
namespace ServerCommon.DataTables
{
    public class SkillOptionDesc
    {
        public int idx;
        public string g_index;
        public string processorname;
    }
}
