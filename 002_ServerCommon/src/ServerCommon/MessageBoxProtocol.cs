/*
 * Messages for counting, listing and taking items from a player's message box, and the results
 * that report what was granted. Each entry is identified by manidx, which the single-take and
 * coupon requests send and their results echo back. Take results carry a FinanceParameter plus
 * lists of added heroes, equipment, pets, jewels and synced item groups. All of these are created
 * empty, so categories that were not touched stay empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Net.Sockets;


using ServerCommon.WorldArena;
using ServerCommon.TowerRush;
using ServerCommon.Encryption;
using ServerCommon.Runes;
using ServerCommon.Costume;
using ServerCommon.Pets;
using ServerCommon.Jewels;


namespace ServerCommon {
    public class MessageBoxItem {
        public long manidx;
        /// <summary>
        /// A new item has category 10 and an empty custom message unless the builder sets them.
        /// </summary>
        public int category = 10;
        public string custommsg = string.Empty;
        public System.DateTime expiredate;
        public int heroidx;
        public string sender;
        public int rewardtype;
        public int rewardv1;
        public int rewardv2;
        public bool bNew;
    }
    public class GetNewCountOfMessageBoxRequestParameter : ClientProtocolGenenal {
    }
    public class GetNewCountOfMessageBoxResultParameter {
        public int count;
    }
    public class GetMessageBoxContentsRequestParameter : ClientProtocolGenenal {
    }
    public class GetMessageBoxContentsResultParameter {
        public List<MessageBoxItem> list = new List<MessageBoxItem>();
    }
    
    public class TakeItemFromMessageBoxRequestParameter : ClientProtocolGenenal {
        /// <summary>
        /// Identifies the single entry to take; the result returns the same manidx.
        /// </summary>
        public long manidx;
    }
    public class TakeItemFromMessageBoxResultParameter {
        public long manidx;

        public bool bFirstFullLv;
        public RewardValueDesc takedreward = new RewardValueDesc();

        public FinanceParameter finance = new FinanceParameter();

        public List<HeroCompanion> addheroes = new List<HeroCompanion>();
        public List<ItemArticle> updateitems = new List<ItemArticle>();
        public List<EquipItemContext> addequip = new List<EquipItemContext>();

        public List<Numeric32> successMissionList = new List<Numeric32>();

        /// <summary>
        /// A single RuneArticle rather than a list, so one take reports at most one rune. It is
        /// always allocated, so a take that grants no rune still carries a RuneArticle with a
        /// zeroed primeInfo and an empty optionList.
        /// </summary>
        public RuneArticle addrune = new RuneArticle();


        /// <summary>
        /// The sync_ lists group updated items by inventory kind, with costumes and their finance
        /// given in their own fields.
        /// </summary>
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_HeroMaterials = new List<ItemArticle>();
        public List<ItemArticle> sync_Consums = new List<ItemArticle>();
        public List<CostumeArticle> sync_Costumes = new List<CostumeArticle>();
        public CostumeFinance sync_CosFinance = new CostumeFinance();
        public List<ItemArticle> sync_HeroSoul = new List<ItemArticle>();
        public List<PetCompanion> addPets = new List<PetCompanion>();
        public List<JewelPrime> addJewels = new List<JewelPrime>();

    }
    public class TakeAllItemFromMessageBoxRequestParameter : ClientProtocolGenenal {

    }
    public class TakeAllItemFromMessageBoxResultParameter {

        /// <summary>
        /// Per-currency totals are plain integers, given alongside the full FinanceParameter below.
        /// </summary>
        public int addCash;
        public int addGold;
        public int addClover;

        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// Uses Numeric64 wrappers, the 64-bit counterpart of the Numeric32 lists, which fit the
        /// long manidx values.
        /// </summary>
        public List<Numeric64> remmanidxlist = new List<Numeric64>();

        public List<Numeric32> successMissionList = new List<Numeric32>();

    }
    public class MessageBox_TakeOptionalCouponRequestParameter : ClientProtocolGenenal {
        public long manidx;
        /// <summary>
        /// The chosen option for the coupon entry named by manidx, sent as a RewardValueDesc.
        /// </summary>
        public RewardValueDesc chooseInfo = new RewardValueDesc();
    }
    public class MessageBox_TakeOptionalCouponResultParameter {
        public long manidx;
        public RewardValueDesc takedreward = new RewardValueDesc();

        public FinanceParameter finance = new FinanceParameter();

        public List<HeroCompanion> addheroes = new List<HeroCompanion>();
        public List<EquipItemContext> addEquips = new List<EquipItemContext>();
        /// <summary>
        /// Like the single-take result, this holds one always-allocated RuneArticle rather than a
        /// list.
        /// </summary>
        public RuneArticle addrune = new RuneArticle();

        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_HeroMaterials = new List<ItemArticle>();

        public List<Numeric32> successMissionList = new List<Numeric32>();

    }
    public class DataTable_GetOptionalCouponDetailInfoRequestParameter : ClientProtocolGenenal {
        public int uidx;
    }
    public class DataTable_GetOptionalCouponDetailInfoResultParameter {
        /// <summary>
        /// Extends RewardValueDesc with c_uidx, so each listed option carries the full reward
        /// fields plus that index.
        /// </summary>
        public class OptionalCouponRewardDesc : RewardValueDesc {
            public int c_uidx;
        }
        public List<OptionalCouponRewardDesc> contList = new List<OptionalCouponRewardDesc>();
    }
    /// <summary>
    /// The result echoes both the entry manidx and the nickname that was sent.
    /// </summary>
    public class MessageBox_TakeRenameCouponRequestParameter : ClientProtocolGenenal {
        public long manidx;
        public string newnickname;
    }
    public class MessageBox_TakeRenameCouponResultParameter {
        public long manidx;
        public string newnickname;
    }
}
