/*
 * Holds the loaded buff rows and buff potion rows in two separate lists, and looks up each kind by
 * its no value.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class PlayerBuffTable
    {        
        public List<PlayerBuffInfo> playerbuffproducts = new List<PlayerBuffInfo>();
        public List<PlayerBuffPotionInfo> buffpotioninfo = new List<PlayerBuffPotionInfo>();
        /// <summary>
        /// Returns the first row whose no matches, or null when none does.
        /// </summary>
        public PlayerBuffInfo GetBuffInfo(int no)
        {
            return playerbuffproducts.Find(row => row.no == no);
        }

        public PlayerBuffPotionInfo GetBuffPotionInfo(int no)
        {
            return buffpotioninfo.Find(row => row.no == no);
        }
    }
}
