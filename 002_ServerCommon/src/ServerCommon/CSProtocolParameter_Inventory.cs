using ServerCommon.CashProduct;
using System.Collections.Generic;


namespace ServerCommon
{
    //===================================================================
    //continet_master/develop branch merge; 2013-03-05
    #region 장비조합 재료리스트
    public class GetMaterialListRequestParameter : ClientProtocolGenenal
    {
    }

    public class GetMaterialListResultParameter
    {
        /// <summary>
        /// Gives the crafting step that the material list was built for.
        /// </summary>
        public int curStep;
        public List<ItemArticle> materiallist = new List<ItemArticle>();
    }
    #endregion

    #region 장비조합 커밋
    public class CommitEquipCraftingRequestParameter : ClientProtocolGenenal
    {
        public class UseNode
        {
            public ItemCategos category;
            /// <summary>
            /// Only the index is read here, so other fields of the article can stay at their
            /// defaults.
            /// </summary>
            public ItemArticle iainfo = new ItemArticle();//아이템은 인덱스만 있으면 되기 때문에
        }
        public int planNo = 0;
        public int dfevtidx = 0;
        /// <summary>
        /// The flag is sent separately because the event index alone may not tell whether a
        /// discount applies.
        /// </summary>
        public bool bProgressDF = false;//id가 nullable 2로 요청이 올수 있으니 bool로 한번 처리해준다.
        public List<UseNode> useMaterialList = new List<UseNode>();
        public List<EquipItemContext> useEquipItem = new List<EquipItemContext>();
    }

    public class CommitEquipCraftingResultParameter
    {
        /// <summary>
        /// Null unless the server sets it, so check it before use.
        /// </summary>
        public EquipItemContext resultEquip;

        /// <summary>
        /// The crafted equipment's item number (0 when resultEquip is not set).
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int resultEquipIdx { get { return resultEquip != null ? resultEquip.idx : 0; } }

        /// <summary>
        /// When true, the client must resync its inventory rather than apply updateEquipList.
        /// </summary>
        public bool bSync = false;//true면, 갱신할 useEquipItem을 받지 않았다는걸 뜻한다. 유저들의 인벤토리 상태를 확인할수 있는 웹툴을 지원할수 있게됐다. 20130529
        public List<EquipItemContext> updateEquipList = new List<EquipItemContext>();
        public List<ItemArticle> updateMaterialList = new List<ItemArticle>();

        //할인진행상태
        public DiscountFestival dfInfo = null;//진행중인 이벤트가 없다면 null일것이고.

        public FinanceParameter finance = new FinanceParameter();//재정적 부분도 동기화 해준다.

        public List<Numeric32> successMissionList = new List<Numeric32>();//업적에 도달한 녀석들
    }

    #endregion

    //장비합성 재료 판매 20140311
    public class SellMaterialItemRequestParameter : ClientProtocolGenenal
    {
        public long manidx;
        public int cnt;
    }

    public class SellMaterialItemResultParameter
    {
        public int addGold = 0;
        public FinanceParameter finance = new FinanceParameter();
        public ItemArticle updated = new ItemArticle();
    }

}
