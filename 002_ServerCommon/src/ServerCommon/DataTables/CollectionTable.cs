/*
 * Builds the collection screen data from flat rows. Tab lists come from the *Collections rows, cut
 * to one row per tabidx. Each ByTab method takes one tab's rows as sets, attaches each set's
 * catalog row through FindCatalog, and gathers its members from herolist, petlist, runelist or
 * equiplist by the set's own group-list number. Hero and pet members also get a grade from the
 * passed table and the player's state from collected. No method changes the table's lists; each
 * call returns new result lists.
 */
using System.Collections.Generic;
using ServerCommon.DataTables.Pets;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// The collection dictionary: heroes, equipment, runes and pets by group, the catalog rows
    /// of the sets, and the tabs (the *Collections lists) that show the sets. A set of a tab is
    /// found by its catalog row's colsubid, which is the tab row's groupno.
    /// </summary>
    public class CollectionTable
    {
        /// <summary>
        /// Hero members of sets; a set takes the rows whose groupno equals its herogrouplistno, in
        /// list order.
        /// </summary>
        public List<HeroRaceCollectionNode> herolist = new List<HeroRaceCollectionNode>();
        /// <summary>
        /// Equipment members, matched by a set's equilistgroupno; a row's itmgroupno is looked up
        /// only for non-jewel sets.
        /// </summary>
        public List<EquipCommonCollectionInfo> equiplist = new List<EquipCommonCollectionInfo>();
        /// <summary>
        /// Rune members, matched by a set's rundgrouplistno.
        /// </summary>
        public List<RuneCommonCollectionInfo> runelist = new List<RuneCommonCollectionInfo>();
        /// <summary>
        /// Pet members, matched by a set's petgrouplistno.
        /// </summary>
        public List<PetCollectionInfo> petlist = new List<PetCollectionInfo>();
        /// <summary>
        /// Catalog rows of the sets; a set's row is the first whose colsubid equals its groupno.
        /// </summary>
        public List<CollectionCatalogInfo> collectionlist = new List<CollectionCatalogInfo>();
        /// <summary>
        /// Set rows of the equipment tabs; several rows share a tabidx, one per set.
        /// </summary>
        public List<EquipCollectionExNode> equipCollections = new List<EquipCollectionExNode>();
        public List<HeroCollectionExNode> heroCollections = new List<HeroCollectionExNode>();
        public List<RuneCollectionExNode> runeCollections = new List<RuneCollectionExNode>();
        public List<PetCollectionExNode> petCollections = new List<PetCollectionExNode>();

        /// <summary>
        /// Returns the first catalog row with colsubid equal to groupno, or null when there is
        /// none; callers store that null in cataloginfo as it is.
        /// </summary>
        CollectionCatalogInfo FindCatalog(int groupno)
        {
            return collectionlist.Find(row => row.colsubid == groupno);
        }

        /// <summary>
        /// The hero tabs, one row per tabidx in order of first appearance.
        /// </summary>
        public List<HeroCollectionExNode> GetHeroCollectionTabList()
        {
            // Keeps the first row of each tabidx: rows with tabidx 1, 1, 2, 1, 3 give rows 0, 2
            // and 4, so a tab's other fields come from its first row.
            List<HeroCollectionExNode> result = new List<HeroCollectionExNode>();
            for (int i = 0; i < heroCollections.Count; i++)
            {
                int tabidx = heroCollections[i].tabidx;
                if (!result.Exists(row => row.tabidx == tabidx))
                {
                    result.Add(heroCollections[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// The pet tabs, one row per tabidx in order of first appearance.
        /// </summary>
        public List<PetCollectionExNode> GetPetCollectionTabList()
        {
            // Same first-row-per-tabidx rule as the hero tabs.
            List<PetCollectionExNode> result = new List<PetCollectionExNode>();
            for (int i = 0; i < petCollections.Count; i++)
            {
                int tabidx = petCollections[i].tabidx;
                if (!result.Exists(row => row.tabidx == tabidx))
                {
                    result.Add(petCollections[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// The hero sets of tab tabidx, each hero with its grade and the player's state taken
        /// from collected.
        /// </summary>
        public List<HeroCommonCollectionCatalog> GetHeroCollectionListByTab(int tabidx, HeroTable herotbl, List<CollectedHeroDesc> collected)
        {
            List<HeroCommonCollectionCatalog> result = new List<HeroCommonCollectionCatalog>();
            // Sets keep their order in heroCollections; an unknown tabidx gives an empty list.
            List<HeroCollectionExNode> sets = heroCollections.FindAll(row => row.tabidx == tabidx);
            for (int i = 0; i < sets.Count; i++)
            {
                HeroCommonCollectionCatalog catalog = new HeroCommonCollectionCatalog();
                // cataloginfo is null when no catalog row has this groupno; the set is still
                // added.
                catalog.cataloginfo = FindCatalog(sets[i].groupno);

                int listno = sets[i].herogrouplistno;
                // Heroes stay in herolist order; arrayNo is copied and not used for sorting here.
                List<HeroRaceCollectionNode> heroes = herolist.FindAll(row => row.groupno == listno);
                for (int j = 0; j < heroes.Count; j++)
                {
                    HeroCommonCollectionCatalog.HeroNode node = new HeroCommonCollectionCatalog.HeroNode();
                    node.heroidx = heroes[j].heroidx;
                    node.arrayNo = heroes[j].arrayNo;
                    // herotbl is used for every hero without a null check, so it must be given
                    // when the tab has heroes.
                    node.grade = herotbl.GetGrade(node.heroidx);

                    // A null collected treats every hero as not collected; if several entries
                    // share an idx, the first one is used.
                    CollectedHeroDesc got = collected == null ? null : collected.Find(row => row.idx == node.heroidx);
                    if (got != null)
                    {
                        // got is set to 1 only for found heroes; the others keep got, maxlv and
                        // bnew as the node was created.
                        node.got = 1;
                        node.maxlv = got.maxlv;
                        node.bnew = got.newflag;
                    }
                    catalog.herolist.Add(node);
                }
                result.Add(catalog);
            }
            return result;
        }

        /// <summary>
        /// The pet sets of tab tabidx, each pet with its grade and the player's state taken from
        /// collected.
        /// </summary>
        public List<PetCommonCollectionCatalog> GetPetCollectionListByTab(int tabidx, PetTable pettbl, List<CollectedHeroDesc> collected)
        {
            List<PetCommonCollectionCatalog> result = new List<PetCommonCollectionCatalog>();
            // Same flow as the hero sets, with petgrouplistno and pettbl in place of the hero
            // fields.
            List<PetCollectionExNode> sets = petCollections.FindAll(row => row.tabidx == tabidx);
            for (int i = 0; i < sets.Count; i++)
            {
                PetCommonCollectionCatalog catalog = new PetCommonCollectionCatalog();
                catalog.cataloginfo = FindCatalog(sets[i].groupno);

                int listno = sets[i].petgrouplistno;
                List<PetCollectionInfo> pets = petlist.FindAll(row => row.groupno == listno);
                for (int j = 0; j < pets.Count; j++)
                {
                    PetCommonCollectionCatalog.PetNode node = new PetCommonCollectionCatalog.PetNode();
                    node.petidx = pets[j].petidx;
                    node.arrayNo = pets[j].arrayNo;

                    // A pet missing from pettbl gets grade 0 instead of failing.
                    PetPrime prime = pettbl.FindPetBase(node.petidx);
                    node.grade = prime == null ? 0 : prime.grade;

                    // Pet state is looked up in the same CollectedHeroDesc type, matched by petidx
                    // against idx.
                    CollectedHeroDesc got = collected == null ? null : collected.Find(row => row.idx == node.petidx);
                    if (got != null)
                    {
                        node.got = 1;
                        node.maxlv = got.maxlv;
                        node.bnew = got.newflag;
                    }
                    catalog.petlist.Add(node);
                }
                result.Add(catalog);
            }
            return result;
        }

        /// <summary>
        /// The rune sets of tab tabidx.
        /// </summary>
        public List<RuneCollectionCatalog> GetRuneCollectionListByTab(int tabidx, RuneTable runetbl)
        {
            List<RuneCollectionCatalog> result = new List<RuneCollectionCatalog>();
            // Rune sets carry no player state; each node only copies fields of its rune row.
            List<RuneCollectionExNode> sets = runeCollections.FindAll(row => row.tabidx == tabidx);
            for (int i = 0; i < sets.Count; i++)
            {
                RuneCollectionCatalog catalog = new RuneCollectionCatalog();
                catalog.cataloginfo = FindCatalog(sets[i].groupno);

                int listno = sets[i].rundgrouplistno;
                List<RuneCommonCollectionInfo> runes = runelist.FindAll(row => row.groupno == listno);
                for (int j = 0; j < runes.Count; j++)
                {
                    RuneCollectionCatalog.RuneNode node = new RuneCollectionCatalog.RuneNode();
                    node.title = runes[j].names;
                    node.icon = runes[j].icon;
                    node.mainAbilityIdx = runes[j].mainAbilityIdx;
                    node.heroIdx = runes[j].limithero;
                    node.arrayNo = runes[j].arrayno;
                    catalog.runelist.Add(node);
                }
                result.Add(catalog);
            }
            return result;
        }

        /// <summary>
        /// The equipment sets of tab tabidx. A jewel set lists its collection rows as they are;
        /// other sets list the item of each row's item group from equipitmtbl.
        /// </summary>
        public List<EquipCollectionCatalog> GetEquipCollectionListByTab(int tabidx, EquipItemTable equipitmtbl, SetItemTable setitemtbl, List<CollectedEquipDesc> collected)
        {
            List<EquipCollectionCatalog> result = new List<EquipCollectionCatalog>();
            List<EquipCollectionExNode> sets = equipCollections.FindAll(row => row.tabidx == tabidx);
            for (int i = 0; i < sets.Count; i++)
            {
                EquipCollectionCatalog catalog = new EquipCollectionCatalog();
                catalog.cataloginfo = FindCatalog(sets[i].groupno);

                int listno = sets[i].equilistgroupno;
                // Only the value 1 marks a jewel set; 0, 2 or any other value takes the
                // item-lookup path.
                bool bJewel = sets[i].bJewel == 1;
                List<EquipCommonCollectionInfo> items = equiplist.FindAll(row => row.groupno == listno);
                for (int j = 0; j < items.Count; j++)
                {
                    EquipCollectionCatalog.EquipNode node = new EquipCollectionCatalog.EquipNode();
                    // Every node of a set gets the set's flag, so one set never mixes jewel and
                    // item nodes.
                    node.bJewel = bJewel;
                    node.arrayNo = items[j].arrayNo;
                    if (bJewel)
                    {
                        // A jewel node gets jewelInfo and leaves basicInfo as created; the other
                        // path does the reverse.
                        node.jewelInfo = items[j];
                    }
                    else
                    {
                        // FindAnyByGroupno is given the row's item group, not an item idx.
                        node.basicInfo = equipitmtbl.FindAnyByGroupno(items[j].itmgroupno);
                    }
                    catalog.equiplist.Add(node);
                }
                result.Add(catalog);
            }
            return result;
        }
    }
}
