namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// Experience needed to reach a level, one row per exp group (uidx) and level.
    /// </summary>
    public class PetExp
    {
        public int uidx;
        public int level;
        public int needexp;
    }
}
