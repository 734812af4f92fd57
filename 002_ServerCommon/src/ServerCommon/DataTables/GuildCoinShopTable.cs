namespace ServerCommon.DataTables
{
    using System.Collections.Generic;

    //=====================================
    /*! 
     @brief Guild Point Shop table
     */
    public class GuildCoinShopTable
    {
        //=====================================
        /*! 
         @brief  Information of Guild Point 
         */
        public class ChargeInfo
        {
            /// <summary>
            /// Charge entry for guild points, with shop order in orderId.
            /// </summary>
            public int pidx;        //!< idx of quest
            public int spendpoint;  //!< consume amount
            public int maxcharge;   //!< max chargement
            public int orderId;     //!< sequence
        }

        /// <summary>
        /// Point charge options listed by the guild shop.
        /// </summary>
        public List<ChargeInfo> chargeinfo = new List<ChargeInfo>();

        //=====================================
        /*! 
         @brief  Guild Point Shop information
         */
        public class ShopListInfo
        {
            public int pidx;        //!< idx of quest
            public int rwdtype;     //!< reward type
            public int v1;          //!< reward value 1
            public int v2;          //!< reward value 2
            public int v3;          //!< reward value 3
            public int spendcoin;   //!< consume amount
            public int orderId;     //!< sequence
            public string imgname;  //!< image
            public int csv_value;   //!< used for explain


            //========================
            /*!
             @brief public method to reward type
             */
            public RewardType RewardType
            { 
                // Unchecked cast, so an unknown rwdtype becomes an unnamed enum value instead of
                // failing.
                get { return (RewardType)this.rwdtype; } 
            }
        }

        //=====================================
        //! Guild Point Shop information List
        public List<ShopListInfo> shoplist = new List<ShopListInfo>();
    }
}
