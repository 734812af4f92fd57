/*
 * Resolves item ids to set-bonus data held in flat lists. needitem maps an item id (itemidx) to
 * its set (uidx) and an ability group (groupno), and seteffect holds a set's effect rows keyed by
 * set and piece count. MatchSetItem counts how many of the given ids fall into each set, and
 * FindSetItemEffect uses that set and count to pick one effect row. Find and FindList start from a
 * single item id, collect ability uidx values for every group in its set through an
 * EquipItemTable, and return the set's effects. Every lookup is a linear scan that takes the first
 * matching row.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.DataTables
{
    public class SetItemTable
    {
        public List<SetItemSetInfo> setinfo = new List<SetItemSetInfo>();
        public List<NeedItem> needitem = new List<NeedItem>();
        public List<SetItemEffect> seteffect = new List<SetItemEffect>();

        /// <summary>
        /// Returns {set uidx, piece count} for the first set, in order of matched ids, that has two
        /// or more of the ids, or {0, 0} when no set does. Each id maps to the first needitem row
        /// with that itemidx, ids with no row are skipped, and a repeated id counts twice. Example:
        /// ids 101, 102, 205 mapping to sets 7, 7, 9 give match [7, 7, 9], and 7 occurs twice, so
        /// the result is {7, 2}.
        /// </summary>
        public int[] MatchSetItem(ref List<int> itemids)
        {
            List<int> match = new List<int>();
            for(int i=0; i<itemids.Count;i++)
            {
                NeedItem temp = null;
                for (int j = 0; j < needitem.Count; j++)
                {
                    if(needitem[j].itemidx == itemids[i])
                    {
                        temp = needitem[j];
                        break;
                    }
                }

                if (temp != null)
                    match.Add(temp.uidx);
            }

            for (int i = 0; i < match.Count; i++)
            {
                // Counts every occurrence of this set in match, so the loop grows quadratically
                // with the number of matched ids.
                int temp = match.Where(x => x == match[i]).Count();
                if (temp >= 2)
                {
                    int[] result = { match[i], temp };
                    return result;
                }
            }

            int[] result2 = new int[2];
            return result2;
        }        
        /// <summary>
        /// Needs an effect row for exactly the matched count, so a set matched with 3 pieces but
        /// only a count-2 row gives null. It also gives null when MatchSetItem found no set.
        /// </summary>
        public SetItemEffect FindSetItemEffect(ref List<int> itemids)
        {
            int[] si = MatchSetItem(ref itemids);
            if (si[0] == 0) return null;

            var result = seteffect.Find(row => row.uidx == si[0] && row.count == si[1]);
            return result;
        }

        /// <summary>
        /// When itemid belongs to no set, asetinfo and effectinfo keep whatever the caller passed
        /// in. Otherwise asetinfo is replaced by a new list, so the caller's original list object
        /// is not changed.
        /// </summary>
        public void Find(int itemid, ref List<int> asetinfo, ref SetItemEffect effectinfo, EquipItemTable equipItemTable)
        {
            NeedItem ni = needitem.Find(row => row.itemidx == itemid);

            if (ni != null)
            {
                asetinfo = new List<int>();
                List<NeedItem> nilist = needitem.FindAll(row => row.uidx == ni.uidx);
                for (int i = 0; i < nilist.Count; i++)
                {
                    //EquipItemAbility.Find
                    int aa = equipItemTable.ItemAbilities.Find(row => row.groupno == nilist[i].groupno).uidx;
                    if (asetinfo.Contains(aa) == false)
                        asetinfo.Add(aa);
                }

                //SetItemEffect.Find

                effectinfo = seteffect.Find(row => row.uidx == ni.uidx && row.count == 3);
            }
        }

        public void FindList(int itemid, ref List<int> asetinfo, ref List<SetItemEffect> effectinfoList, EquipItemTable equipItemTable)
        {
            NeedItem ni = needitem.Find(row => row.itemidx == itemid);

            if (ni != null)
            {
                asetinfo = new List<int>();
                List<NeedItem> nilist = needitem.FindAll(row => row.uidx == ni.uidx);
                for (int i = 0; i < nilist.Count; i++)
                {
                    //EquipItemAbility.Find
                    int aa = equipItemTable.ItemAbilities.Find(row => row.groupno == nilist[i].groupno).uidx;
                    if (asetinfo.Contains(aa) == false)
                        asetinfo.Add(aa);
                }

                //SetItemEffect.Find

                effectinfoList = seteffect.FindAll(row => row.uidx == ni.uidx );
            }
        }

        public bool IsSetItem(int _itemidx)
        {
            if (needitem.Find(row => row.itemidx == _itemidx) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Returns 0 for an item that is in no set.
        /// </summary>
        public int SetItemIdx(int _itemidx)
        {
            if (needitem.Find(row => row.itemidx == _itemidx) != null)
                return needitem.Find(row => row.itemidx == _itemidx).uidx;

            return 0;
        }
    }
}
