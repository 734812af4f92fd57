namespace ServerCommon.DataTables
{
    /// <summary>
    /// One pet set of the collection dictionary: its catalog row and its pets with the player's
    /// state (got, max level reached, new).
    /// </summary>
    public class PetCommonCollectionCatalog
    {
        public CollectionCatalogInfo cataloginfo = null;

        public System.Collections.Generic.List<PetNode> petlist = new System.Collections.Generic.List<PetNode>();

        public class PetNode
        {
            public int petidx;
            public int grade;
            public byte got;
            public byte maxlv;
            public byte bnew;
            public int arrayNo;
        }
    }
}
