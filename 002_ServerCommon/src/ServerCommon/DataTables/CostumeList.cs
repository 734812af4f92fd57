using System.Collections.Generic;
using ServerCommon.Costume;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Costumes (skinlist) and the heroes of each costume group (grouplist).
    /// </summary>
    public class CostumeList
    {
        public List<SkinList> skinlist = new List<SkinList>();
        public List<GroupList> grouplist = new List<GroupList>();

        public SkinList FindSkinList(int cosidx)
        {
            return skinlist.Find(row => row.cosidx == cosidx);
        }

        public List<SkinList> GetCostumeList()
        {
            return skinlist;
        }

        public List<SkinList> GetCostumeList(int group_idx)
        {
            return skinlist.FindAll(row => row.group_idx == group_idx);
        }

        /// <summary>
        /// The heroes of costume group group_idx.
        /// </summary>
        public List<GroupList> GetCoustumGroup(int group_idx)
        {
            return grouplist.FindAll(row => row.group_idx == group_idx);
        }

        /// <summary>
        /// The costume group of hero heroidx; 0 when the hero has none.
        /// </summary>
        public int GetCostumeGroupIdx(int heroidx)
        {
            GroupList group = grouplist.Find(row => row.hero_index == heroidx);
            return group == null ? 0 : group.group_idx;
        }

        /// <summary>
        /// The newest (highest cosidx) costume of the group; 0 when it has none.
        /// </summary>
        public int GetRepresentationCostumeIdx(int group_idx)
        {
            int result = 0;
            for (int i = 0; i < skinlist.Count; i++)
            {
                if (skinlist[i].group_idx == group_idx && skinlist[i].cosidx > result)
                {
                    result = skinlist[i].cosidx;
                }
            }
            return result;
        }

        /// <summary>
        /// The representative (first listed) hero of the group; 0 when it has none.
        /// </summary>
        public int GetRepresentationHero(int group_idx)
        {
            GroupList group = grouplist.Find(row => row.group_idx == group_idx);
            return group == null ? 0 : group.hero_index;
        }

        /// <summary>
        /// The representative heroes of the groups of the listed costumes, in list order, each
        /// group once.
        /// </summary>
        public List<int> GetRepresentationHeroList(List<Costume_EnterShopResultParameter.SkinNode> list)
        {
            List<int> result = new List<int>();
            List<int> groups = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                SkinList skin = FindSkinList(list[i].cosidx);
                if (skin == null || groups.Contains(skin.group_idx))
                {
                    continue;
                }
                groups.Add(skin.group_idx);

                int heroidx = GetRepresentationHero(skin.group_idx);
                if (heroidx != 0)
                {
                    result.Add(heroidx);
                }
            }
            return result;
        }

        public string GetCostumeHeroIcon(int cosidx)
        {
            SkinList skin = FindSkinList(cosidx);
            return skin == null ? string.Empty : skin.hero_icon;
        }

        public string GetCostumeAniName(int cosidx)
        {
            SkinList skin = FindSkinList(cosidx);
            return skin == null ? string.Empty : skin.ani_name;
        }
    }
}
