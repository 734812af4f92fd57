/*
 * Declares request and result message shapes for guild operations: notice and join-type edits,
 * gold deposits, level and buff upgrades, buff activation, missions, member points, elder
 * promotion and demotion, admiration, the coin shop, master change and treasure hunting. Each
 * request type derives from ClientProtocolGenenal and holds only the inputs of one operation,
 * while its paired result type is a plain class holding what comes back. No type here has methods.
 * Every list and most nested objects are created by field initializers, so a new result exposes
 * empty lists rather than null, whereas fields with no initializer, such as targetmemberinfo or
 * dfInfo, stay null until assigned.
 */
namespace ServerCommon.Guild
{
	public class ModifyGuildPublicNoticeRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// Starts as an empty string, not null; the result type below declares the same single
		/// field with the same default.
		/// </summary>
		public string edittext = string.Empty;
	}
	
	public class ModifyGuildPublicNoticeResultParameter
	{
		public string edittext = string.Empty;
	}
	
	public class SetGuildJoinTypeRequestParameter : ClientProtocolGenenal
	{
		public GuildJoinType jointype;
	}
	
	public class SetGuildJoinTypeResultParameter
	{
		public GuildJoinType jointype;
	}
	
	/// <summary>
	/// The amount is a plain int, and nothing in this type limits its range or rejects zero or
	/// negative values.
	/// </summary>
	public class DepositGuildGoldRequestParameter : ClientProtocolGenenal
	{
		public int gold;
	}
	
	public class DepositGuildGoldResultParameter
	{
		/// <summary>
		/// Returns both a FinanceParameter and a GuildFinance, so one reply carries the player's
		/// and the guild's balances.
		/// </summary>
		public FinanceParameter finance = new FinanceParameter();
		public GuildFinance guildfinance = new GuildFinance();
	}
	
	/// <summary>
	/// Has no fields of its own; anything it carries beyond its type comes from
	/// ClientProtocolGenenal, as with the other empty requests in this file.
	/// </summary>
	public class UpgradeGuildLevelRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class UpgradeGuildLevelResultParameter
	{
		public GuildDesc guildPrimeInfo = new GuildDesc();
		public GuildFinance guildfinance = new GuildFinance();
	}
	
	public class UpgradeGuildBuffRequestParameter : ClientProtocolGenenal
	{
		public int buffidx;
	}
	
	public class UpgradeGuildBuffResultParameter
	{
		/// <summary>
		/// spendBuffPoint and maxBuffPoint appear together in the upgrade, initiate and buff-list
		/// results, so each of these replies carries both counters.
		/// </summary>
		public int spendBuffPoint;
		public int maxBuffPoint;
		public GuildBuffPrimeDesc buffinfo = new GuildBuffPrimeDesc();
	}
	
	public class InitiateGuildBuffRequestParameter : ClientProtocolGenenal
	{
		public int buffidx;
	}
	
	public class InitiateGuildBuffResultParameter
	{
		public int spendBuffPoint;
		public int maxBuffPoint;
		/// <summary>
		/// Unlike the upgrade result, the initiate result also carries a FinanceParameter next to
		/// the buff counters.
		/// </summary>
		public FinanceParameter finance = new FinanceParameter();
		public GuildBuffPrimeDesc buffinfo = new GuildBuffPrimeDesc();
	}
	
	public class ActivateGuildBuffRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// Activation and deactivation send a whole GuildBuffPrimeDesc rather than the int buffidx
		/// used by upgrade and initiate.
		/// </summary>
		public GuildBuffPrimeDesc buffinfo = new GuildBuffPrimeDesc();
	}
	
	public class ActivateGuildBuffResultParameter
	{
		public GuildBuffPrimeDesc buffinfo = new GuildBuffPrimeDesc();
		/// <summary>
		/// Both activate and deactivate results return the changed buff plus the complete
		/// activatedList, not only the entry that changed.
		/// </summary>
		public System.Collections.Generic.List<GuildBuffPrimeDesc> activatedList =
			new System.Collections.Generic.List<GuildBuffPrimeDesc>();
	}
	
	public class DeactivateGuildBuffRequestParameter : ClientProtocolGenenal
	{
		public GuildBuffPrimeDesc buffinfo = new GuildBuffPrimeDesc();
	}
	
	public class DeactivateGuildBuffResultParameter
	{
		public GuildBuffPrimeDesc buffinfo = new GuildBuffPrimeDesc();
		public System.Collections.Generic.List<GuildBuffPrimeDesc> activatedList =
			new System.Collections.Generic.List<GuildBuffPrimeDesc>();
	}
	
	public class GetGuildBuffListInfoRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class GetGuildBuffListInfoResultParameter
	{
		public int spendBuffPoint;
		public int maxBuffPoint;
		/// <summary>
		/// Owned buffs and activated buffs are kept in two separate lists of the same element type.
		/// </summary>
		public System.Collections.Generic.List<GuildBuffPrimeDesc> ownList =
			new System.Collections.Generic.List<GuildBuffPrimeDesc>();
		public System.Collections.Generic.List<GuildBuffPrimeDesc> activatedList =
			new System.Collections.Generic.List<GuildBuffPrimeDesc>();
	}
	
	public class ReleaseAllGuildBuffRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class ReleaseAllGuildBuffResultParameter
	{
		public System.Collections.Generic.List<GuildBuffPrimeDesc> activatedList =
			new System.Collections.Generic.List<GuildBuffPrimeDesc>();
	}
	
	public class GetGuildMissionListRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class GetGuildMissionListResultParameter
	{
		public int remainsecond;
		public System.Collections.Generic.List<GuildMissionTask> guildmissionlist =
			new System.Collections.Generic.List<GuildMissionTask>();
	}
	
	public class GetGuildMemberPointListRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class GetGuildMemberPointListResultParameter
	{
		public System.Collections.Generic.List<GuildMemberPointInfo> guildmemberpointlist =
			new System.Collections.Generic.List<GuildMemberPointInfo>();
	}
	
	public class PromotionToElderGuildMembershipRequestParameter : ClientProtocolGenenal
	{
		public long targetaccidx;
	}
	
	public class PromotionToElderGuildMembershipResultParameter
	{
		public long targetaccidx;
		/// <summary>
		/// Has no initializer, so it is null until assigned; targetaccidx is a value type and
		/// defaults to 0.
		/// </summary>
		public GuildMemberFullInfo targetmemberinfo;
	}
	
	public class DemotionToNormalGuildMembershipRequestParameter : ClientProtocolGenenal
	{
		public long targetaccidx;
	}
	
	public class DemotionToNormalGuildMembershipResultParameter
	{
		public long targetaccidx;
		public GuildMemberFullInfo targetmemberinfo;
	}
	
	
	public class GuildAdmiration_GetJournalListRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class GuildAdmiration_GetJournalListResultParameter
	{
		public int remainCnt;
		public int remainTimesec;
		public System.Collections.Generic.List<Numeric64> admirationList =
			new System.Collections.Generic.List<Numeric64>();
	}
	
	public class GuildAdmiration_PerformRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// bcost, dfevtidx and bProgressDF are independent fields; this type does not tie one to
		/// another.
		/// </summary>
		public bool bcost;
		public long targetaccidx;

		public int dfevtidx;
		public bool bProgressDF;
	}
	
	public class GuildAdmiration_PerformResultParameter
	{
		public int remainTimesec;
		public bool bSync;
		/// <summary>
		/// dfInfo is the only reference field here without an initializer, so it is null unless
		/// set, while the other three objects always start created.
		/// </summary>
		public DiscountFestival dfInfo;

		public FinanceParameter syncfinance = new FinanceParameter();
		/// <summary>
		/// The ticket counts use GuildRaidFinance from the GuildConquest namespace, declared with
		/// curTicket and maxTicket in the conquest protocol.
		/// </summary>
		public ServerCommon.GuildConquest.GuildRaidFinance grFinance = new ServerCommon.GuildConquest.GuildRaidFinance();
		public System.Collections.Generic.List<Numeric32> successMissionList = new System.Collections.Generic.List<Numeric32>();
	}
	
	/// <summary>
	/// The same pidx/remainCnt pair is used for the shop listing, the charge result and the buy
	/// result.
	/// </summary>
	public class GuildCoinShopDesc
	{
		public int pidx;
		public int remainCnt;
	}
	
	public class GetGuildCoinShopRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class GetGuildCoinShopResultParameter
	{
		public long remainCoin;
		public System.Collections.Generic.List<GuildCoinShopDesc> shoplist =
			new System.Collections.Generic.List<GuildCoinShopDesc>();
	}
	
	public class GuildCoinShopChargeInfo
	{
		public int pidx;
		public int chargeCount;
	}
	
	public class GuildCoinShopChargeProductRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// A single charge request can list several products, each with its own chargeCount; this
		/// type does not prevent repeated pidx values.
		/// </summary>
		public System.Collections.Generic.List<GuildCoinShopChargeInfo> chargelist =
			new System.Collections.Generic.List<GuildCoinShopChargeInfo>();
	}
	
	public class GuildCoinShopChargeProductResultParameter
	{
		public GuildFinance guildfinance = new GuildFinance();
		public System.Collections.Generic.List<GuildCoinShopDesc> chargelist =
			new System.Collections.Generic.List<GuildCoinShopDesc>();
	}
	
	public class GuildCoinShopBuyProductRequestParameter : ClientProtocolGenenal
	{
		public int pidx;
	}
	
	public class GuildCoinShopBuyProductResultParameter
	{
		/// <summary>
		/// The buy result adds brefresh and the remaining coin balance beside the full shop list.
		/// </summary>
		public bool brefresh;
		public long remainCoin;
		public System.Collections.Generic.List<GuildCoinShopDesc> shoplist =
			new System.Collections.Generic.List<GuildCoinShopDesc>();
	}
	
	public class ChangeGuildMasterRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class ChangeGuildMasterResultParameter
	{
		public string nickname;
	}
	
	public class GuildTreasureHunter_EnterModeRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class GuildTreasureHunter_EnterModeResultParameter
	{
		/// <summary>
		/// Free find and free registration timings are sent as DateTime values, while helpcnt and
		/// regcnt are plain counts.
		/// </summary>
		public System.DateTime remainfreefindDate;
		public int helpcnt;
		public int regcnt;
		public System.DateTime remainfreeregDate;
		public System.Collections.Generic.List<Numeric32> findlist =
			new System.Collections.Generic.List<Numeric32>();
		public System.Collections.Generic.List<GuildTreasureRegDesc> myreglist =
			new System.Collections.Generic.List<GuildTreasureRegDesc>();
		public System.Collections.Generic.List<GuildTreasureRegDesc> guildreglist =
			new System.Collections.Generic.List<GuildTreasureRegDesc>();
	}
	
	public class GuildTreasureHunter_FindRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// bUseFree is sent in the find and registration requests and repeated in their results.
		/// </summary>
		public bool bUseFree;
	}
	
	public class GuildTreasureHunter_FindResultParameter
	{
		public bool bUseFree;
		public System.DateTime remainfreefindDate;  
		public FinanceParameter sync_fin = new FinanceParameter();
		public System.Collections.Generic.List<Numeric32> findlist =
			new System.Collections.Generic.List<Numeric32>();
	}
	
	public class GuildTreasureHunter_RegRequestParameter : ClientProtocolGenenal
	{
		public int tidx;
		public bool bUseFree;
	}
	
	public class GuildTreasureHunter_RegResultParameter
	{
		public bool bUseFree;
		public int regcnt;
		public System.DateTime nextfreeregDate;
		public FinanceParameter sync_fin = new FinanceParameter();
		public System.Collections.Generic.List<GuildTreasureRegDesc> myreglist =
			new System.Collections.Generic.List<GuildTreasureRegDesc>();
		/// <summary>
		/// successMissionList, a list of Numeric32, also appears in the help result and the
		/// admiration result.
		/// </summary>
		public System.Collections.Generic.List<Numeric32> successMissionList = new System.Collections.Generic.List<Numeric32>();
	}
	
	public class GuildTreasureHunter_HelpRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// manidx is a long and appears in the help, take-reward and chat requests; the take-reward
		/// and chat results return it too.
		/// </summary>
		public long manidx;
	}
	
	public class GuildTreasureHunter_HelpResultParameter
	{
		public int helpcnt;
		public System.Collections.Generic.List<GuildTreasureRegDesc> guildreglist =
			new System.Collections.Generic.List<GuildTreasureRegDesc>();
		public System.Collections.Generic.List<Numeric32> successMissionList = new System.Collections.Generic.List<Numeric32>();
	}
	
	public class GuildTreasureHunter_TakeRewardRequestParameter : ClientProtocolGenenal
	{
		public long manidx;
	}
	
	public class GuildTreasureHunter_TakeRewardResultParameter
	{
		public long manidx;
		public System.Collections.Generic.List<GuildTreasureRegDesc> myreglist =
			new System.Collections.Generic.List<GuildTreasureRegDesc>();
	}
	
	public class GuildTreasureHunter_UesGuildChatRequestParameter : ClientProtocolGenenal
	{
		public long manidx;
		/// <summary>
		/// The chat text defaults to an empty string; the result returns manidx with nextchatDate.
		/// </summary>
		public string chatmsg = string.Empty;
	}
	
	public class GuildTreasureHunter_UesGuildChatResultParameter
	{
		public long manidx;
		public System.DateTime nextchatDate;
	}
}
