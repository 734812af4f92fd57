using System.Collections.Generic;

using ServerCommon.TowerRush;

namespace ServerCommon.Tutorials
{
    /// <summary>
    /// Progress of one tutorial; idx is the key that the Update and Done requests refer to.
    /// </summary>
    public class TutorialStatusDesc
    {
        #region Data Definition

        /// <summary>
        /// 인덱스
        /// </summary>
        public int idx;

        /// <summary>
        /// 진행도
        /// </summary>
        public int progress;

        /// <summary>
        /// 완료 체크
        /// </summary>
        public bool bDone;

        #endregion
    }

    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class GetTutorialStatusRequestParameter : ClientProtocolGenenal
    {
    }

    /// <summary>
    /// Returns one entry per tutorial; an empty list means no status is recorded yet.
    /// </summary>
    public class GetTutorialStatusResultParameter
    {
        /// <summary>
        /// 튜토리얼 리스트 
        /// </summary>
        public List<TutorialStatusDesc> tutoriallist = new List<TutorialStatusDesc>();
    }

    /// <summary>
    /// The client sends the whole status record, and the server echoes the stored record in its
    /// result.
    /// </summary>
    public class UpdateTutorialProgressRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// 업데이트 할 인덱스 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();
    }

    public class UpdateTutorialProgressResultParameter
    {
        /// <summary>
        /// 업데이트 할 인덱스 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();
    }

    /// <summary>
    /// Only the index is sent; the server fills in the final status and the rewards in its result.
    /// </summary>
    public class DoneTutorialRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// 완료할 튜토리얼 인덱스
        /// </summary>
        public int idx;
    }

    public class DoneTutorialResultParameter
    {
        /// <summary>
        /// 업데이트 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// 보상 정보
        /// </summary>
        public List<RewardValueDesc> rewards = new List<RewardValueDesc>();
    }

    /// <summary>
    /// Starting a common tutorial resets its progress, and the result carries the reset status.
    /// </summary>
    public class StartCommonTutorialsRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 튜토리얼 일런번호
        /// </summary>
        public int tuto_idx;

        #endregion
    }

    public class StartCommonTutorialsResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 초기화 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        #endregion
    }

    /// <summary>
    /// Unlike Start, this request returns the tutorial status without a reset.
    /// </summary>
    public class GuideCommonTutorialsRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 튜토리얼 일런번호
        /// </summary>
        public int tuto_idx;

        #endregion
    }

    public class GuideCommonTutorialsResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        #endregion
    }

    /// <summary>
    /// tuto_idx defaults to 1; each Start request class defaults to its own fixed tutorial number,
    /// so the number is normally left as it stands.
    /// </summary>
    public class StartInGameBasicPlayTutorialRequestParameter : ClientProtocolGenenal
    {
        #region Definition
        
        /// <summary>
        /// 튜토리얼 일련번호
        /// </summary>
        public int tuto_idx = 1;

        #endregion
    }

    /// <summary>
    /// combatdata has no initializer and stays null unless the server fills it.
    /// </summary>
    public class StartInGameBasicPlayTutorialResultParameter
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// 게임 시작 데이터
        /// </summary>
        public StartDungeonResultParameter combatdata;

        #endregion
    }

    /// <summary>
    /// Defaults to tutorial 7.
    /// </summary>
    public class StartEquipTutorialRequestParameter : ClientProtocolGenenal
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 일련번호
        /// </summary>
        public int tuto_idx = 7;

        #endregion
    }

    public class StartEquipTutorialResultParameter
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// 추가된 장비 아이템 정보 리스트
        /// </summary>
        public List<EquipItemContext> addEquipItemList = new List<EquipItemContext>();

        #endregion
    }

    /// <summary>
    /// Defaults to tutorial 8; heroidx picks the hero that will be added.
    /// </summary>
    public class StartEnchantingHeroTutorialRequestParameter : ClientProtocolGenenal
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 일련번호
        /// </summary>
        public int tuto_idx = 8;

        /// <summary>
        /// 추가할 영웅번호
        /// </summary>
        public int heroidx;

        #endregion
    }

    public class StartEnchantingHeroTutorialResultParameter
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// 재화 정보
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// 추가된 영웅 정보 리스트
        /// </summary>
        public List<HeroCompanion> addRawHeros = new List<HeroCompanion>();

        #endregion
    }

    /// <summary>
    /// Defaults to tutorial 9.
    /// </summary>
    public class StartCompositionHeroTutorialRequestParameter : ClientProtocolGenenal
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 일련번호
        /// </summary>
        public int tuto_idx = 9;

        #endregion
    }

    public class StartCompositionHeroTutorialResultParameter
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// 재화 정보
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// 추가 되는 Hero 정보 리스트
        /// </summary>
        public List<HeroCompanion> addRawHeros = new List<HeroCompanion>();

        #endregion
    }

    /// <summary>
    /// Defaults to tutorial 10.
    /// </summary>
    public class StartEquipCraftingTutorialRequestParameter : ClientProtocolGenenal
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 일련번호
        /// </summary>
        public int tuto_idx = 10;

        #endregion
    }

    /// <summary>
    /// Equipment here is sent as ItemArticle, whereas StartEquipTutorial sends EquipItemContext.
    /// </summary>
    public class StartEquipCraftingTutorialResultParameter
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// 재화 정보
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// 추가되는 장비 아이템 정보 리스트
        /// </summary>
        public List<ItemArticle> addEquipItemList = new List<ItemArticle>();

        /// <summary>
        /// 추가되는 제련 소모 재료 아이템 정보 리스트
        /// </summary>
        public List<ItemArticle> addCraftMaterialList = new List<ItemArticle>();

        #endregion
    }

    /// <summary>
    /// Defaults to tutorial 12.
    /// </summary>
    public class StartPickRandomHeroByGemTutorialRequestParameter : ClientProtocolGenenal
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 일련번호
        /// </summary>
        public int tuto_idx = 12;

        #endregion
    }

    public class StartPickRandomHeroByGemTutorialResultParameter
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// 재화 정보
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// 캐시
        /// </summary>
        public int giftDia;

        #endregion
    }

    /// <summary>
    /// Defaults to tutorial 11 and wraps a full ReadyTowerRushCombat request, so tutorial and
    /// combat start in one call.
    /// </summary>
    public class StartTowerRushFirstTutorialRequestParameter : ClientProtocolGenenal
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 일련번호
        /// </summary>
        public int tuto_idx = 11;

        /// <summary>
        /// ReadyTowerRushCombat 전투준비 요청 파라미터
        /// </summary>
        public ReadyTowerRushCombatRequestParameter param = new ReadyTowerRushCombatRequestParameter();

        #endregion
    }

    /// <summary>
    /// combatdata holds the same ReadyTowerRushCombat result that a normal combat start returns.
    /// </summary>
    public class StartTowerRushFirstTutorialResultParameter
    {
        #region Definition

        /// <summary>
        /// 튜토리얼 정보
        /// </summary>
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();

        /// <summary>
        /// ReadyTowerRushCombat 전투준비 응답 파라미터
        /// </summary>
        public ReadyTowerRushCombatResultParameter combatdata = new ReadyTowerRushCombatResultParameter();

        #endregion
    }
}
