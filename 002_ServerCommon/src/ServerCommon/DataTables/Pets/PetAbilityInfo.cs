namespace ServerCommon.DataTables.Pets
{
    /// <summary>
    /// One pet skill, keyed by uidx: the ability (pidx) it uses and its four values (chance,
    /// power, time, extra value).
    /// </summary>
    public class PetAbilityInfo
    {
        public int uidx;
        public int pidx;
        public int a1;
        public int a2;
        public int a3;
        public int a4;
    }
}
