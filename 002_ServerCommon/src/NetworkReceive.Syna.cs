using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using Newtonsoft.Json;

public partial class NetworkReceive
{
	/// <summary>
	/// Builds the JSON body of the request types of this part (see NetworkConnection.MakeSendPacket).
	/// A type without a case here gets string.Empty, and MakeSendPacket asks the next part.
	/// </summary>
	public string Request_Syna(PacketType type, List<object> data)
	{
		string result = string.Empty;

		switch (type)
		{
			case PacketType.MessageBuyShopHeroRequest:
				result = ReqMessageBuyShopHero(data);
				break;
			case PacketType.MessageBox_TakeRenameCouponRequestParameter:
				result = ReqMessageBox_TakeRenameCoupon(data);
				break;
			case PacketType.HeroTeamBuff_DeleteRequestParameter:
				result = ReqHeroTeamBuff_Delete(data);
				break;
			case PacketType.HeroTeamBuff_ExpandListRequestParameter:
				result = ReqHeroTeamBuff_ExpandList(data);
				break;
			case PacketType.HeroTeamBuff_SaveRequestParameter:
				result = ReqHeroTeamBuff_Save(data);
				break;
			case PacketType.HeroTeamBuff_TakeRewardRequestParameter:
				result = ReqHeroTeamBuff_TakeReward(data);
				break;
			case PacketType.Hero_LockSwitchRequestParameter:
				result = ReqHero_LockSwitch(data);
				break;
			case PacketType.Jewel_CompositionRequestParameter:
				result = ReqJewel_Composition(data);
				break;
			case PacketType.Jewel_EnchantRequestParameter:
				result = ReqJewel_Enchant(data);
				break;
			case PacketType.Jewel_EvolutionRequestParameter:
				result = ReqJewel_Evolution(data);
				break;
			case PacketType.Jewel_ExpandCabinetRequestParameter:
				result = ReqJewel_ExpandCabinet(data);
				break;
			case PacketType.Jewel_RemoveFromSlotRequestParameter:
				result = ReqJewel_RemoveFromSlot(data);
				break;
			case PacketType.Jewel_SellRequestParameter:
				result = ReqJewel_Sell(data);
				break;
			case PacketType.Jewel_SetInSlotRequestParameter:
				result = ReqJewel_SetInSlot(data);
				break;
			case PacketType.ModifyGuildNoticeBoardRequestParameter:
				result = ReqModifyGuildNoticeBoard(data);
				break;
			case PacketType.MonthlyCashProductPackage_ConfirmRequestParameter:
				result = ReqMonthlyCashProductPackage_Confirm(data);
				break;
			case PacketType.MonthlyCashProductPackage_PrepareRequestParameter:
				result = ReqMonthlyCashProductPackage_Prepare(data);
				break;
		}

		return result;
	}

	/// <summary>
	/// Hands a successful reply to the handler of its type. Types without a case are left alone.
	/// </summary>
	public void Receive_Syna(PacketType type, string parse)
	{
		switch (type)
		{
			case PacketType.HeroTeamBuff_ExpandListRequestParameter:
				RevHeroTeamBuff_ExpandList(parse);
				break;
			case PacketType.Jewel_CompositionRequestParameter:
				RevJewel_Composition(parse);
				break;
			case PacketType.Jewel_EnchantRequestParameter:
				RevJewel_Enchant(parse);
				break;
			case PacketType.Jewel_EvolutionRequestParameter:
				RevJewel_Evolution(parse);
				break;
			case PacketType.Jewel_ExpandCabinetRequestParameter:
				RevJewel_ExpandCabinet(parse);
				break;
			case PacketType.Jewel_RemoveFromSlotRequestParameter:
				RevJewel_RemoveFromSlot(parse);
				break;
			case PacketType.Jewel_SellRequestParameter:
				RevJewel_Sell(parse);
				break;
			case PacketType.MonthlyCashProductPackage_ConfirmRequestParameter:
				RevMonthlyCashProductPackage_Confirm(parse);
				break;
		}
	}

	// The request types of this part (H to O). Each builder reads the list its callers pass, by
	// position, and fills the common fields as the builders in NetworkReceive02.cs do; the daily
	// limit flag of the types NetworkConnection.CheckDailyActiveLimitParameter names is the last
	// entry. A reply handler applies only the finance and missions the reply carries; everything
	// else of a reply is read by the caller's own delegate.

	// PacketType has no member HeroAscension_ExtensionPlanLife_Request yet (its callers name it), so the
	// dispatchers above cannot name this builder until ServerCommon adds it.
	// HeroMixUI: no arguments (the list is null).
	private string ReqHeroAscension_ExtensionPlanLife(List<object> _params)
	{
		ServerCommon.HeroAcensions.HeroAscension_ExtensionPlanLife_Request rp = new ServerCommon.HeroAcensions.HeroAscension_ExtensionPlanLife_Request();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevHeroAscension_ExtensionPlanLife(string p)
	{
		ServerCommon.HeroAcensions.HeroAscension_ExtensionPlanLife_Result jp = JsonConvert.DeserializeObject<ServerCommon.HeroAcensions.HeroAscension_ExtensionPlanLife_Result>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PacketType has no member HeroAscension_GetPlanList_Request yet (its callers name it), so the
	// dispatchers above cannot name this builder until ServerCommon adds it.
	// HeroMixUI: no arguments (the list is null).
	private string ReqHeroAscension_GetPlanList(List<object> _params)
	{
		ServerCommon.HeroAcensions.HeroAscension_GetPlanList_Request rp = new ServerCommon.HeroAcensions.HeroAscension_GetPlanList_Request();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	// PacketType has no member HeroAscension_RefreshPlanList_Request yet (its callers name it), so the
	// dispatchers above cannot name this builder until ServerCommon adds it.
	// HeroMixUI: no arguments (an empty list). The type is not among the daily-limit types, so
	// bProtocolDailyActiveLimitOn keeps its default.
	private string ReqHeroAscension_RefreshPlanList(List<object> _params)
	{
		ServerCommon.HeroAcensions.HeroAscension_RefreshPlanList_Request rp = new ServerCommon.HeroAcensions.HeroAscension_RefreshPlanList_Request();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevHeroAscension_RefreshPlanList(string p)
	{
		ServerCommon.HeroAcensions.HeroAscension_RefreshPlanList_Result jp = JsonConvert.DeserializeObject<ServerCommon.HeroAcensions.HeroAscension_RefreshPlanList_Result>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PopupTeamBuffRenewal: the team buff's manidx (long).
	private string ReqHeroTeamBuff_Delete(List<object> _params)
	{
		ServerCommon.HeroTeamBuff.HeroTeamBuff_DeleteRequestParameter rp = new ServerCommon.HeroTeamBuff.HeroTeamBuff_DeleteRequestParameter();
		FillSession(rp);

		rp.manidx = (long)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	// PopupTeamBuffRenewal: no arguments (the list is null).
	private string ReqHeroTeamBuff_ExpandList(List<object> _params)
	{
		ServerCommon.HeroTeamBuff.HeroTeamBuff_ExpandListRequestParameter rp = new ServerCommon.HeroTeamBuff.HeroTeamBuff_ExpandListRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevHeroTeamBuff_ExpandList(string p)
	{
		ServerCommon.HeroTeamBuff.HeroTeamBuff_ExpandListResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.HeroTeamBuff.HeroTeamBuff_ExpandListResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PopupTeamBuffRenewal: the edited buff's manidx (long, 0 for a new one), the buff uidx (long),
	// then the hero idx list (List<int>).
	private string ReqHeroTeamBuff_Save(List<object> _params)
	{
		ServerCommon.HeroTeamBuff.HeroTeamBuff_SaveRequestParameter rp = new ServerCommon.HeroTeamBuff.HeroTeamBuff_SaveRequestParameter();
		FillSession(rp);

		rp.manidx = (long)_params[0];
		rp.uidx = (long)_params[1];
		rp.heroidxlist = (List<int>)_params[2];

		return JsonConvert.SerializeObject(rp);
	}

	// PopupTeamBuffRenewal: the buff uidx (long).
	private string ReqHeroTeamBuff_TakeReward(List<object> _params)
	{
		ServerCommon.HeroTeamBuff.HeroTeamBuff_TakeRewardRequestParameter rp = new ServerCommon.HeroTeamBuff.HeroTeamBuff_TakeRewardRequestParameter();
		FillSession(rp);

		rp.uidx = (long)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	// CharactorDetail, NewCharactorDetail: the hero manidx (long), then the new lock state (short).
	private string ReqHero_LockSwitch(List<object> _params)
	{
		ServerCommon.Hero_LockSwitchRequestParameter rp = new ServerCommon.Hero_LockSwitchRequestParameter();
		FillSession(rp);

		rp.heromanidx = (long)_params[0];
		rp.tlock = (short)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// JewelEnchantUI: one List<Numeric64> of every jewel consumed, the main jewel first.
	private string ReqJewel_Composition(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_CompositionRequestParameter rp = new ServerCommon.Jewels.Jewel_CompositionRequestParameter();
		FillSession(rp);

		rp.consumejewellist = (List<Numeric64>)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevJewel_Composition(string p)
	{
		ServerCommon.Jewels.Jewel_CompositionResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Jewels.Jewel_CompositionResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// JewelEnchantUI: the main jewel manidx (long), then the material ids as a List<long>.
	private string ReqJewel_Enchant(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_EnchantRequestParameter rp = new ServerCommon.Jewels.Jewel_EnchantRequestParameter();
		FillSession(rp);

		rp.targetjewel = (long)_params[0];
		List<long> materials = (List<long>)_params[1];
		for (int i = 0; i < materials.Count; i++)
		{
			rp.consumejewellist.Add(new Numeric64(materials[i]));
		}

		return JsonConvert.SerializeObject(rp);
	}
	private void RevJewel_Enchant(string p)
	{
		ServerCommon.Jewels.Jewel_EnchantResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Jewels.Jewel_EnchantResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// JewelEnchantUI: the main jewel manidx (long), the materials (List<Numeric64>), then the
	// daily-limit flag NetworkConnection appends.
	private string ReqJewel_Evolution(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_EvolutionRequestParameter rp = new ServerCommon.Jewels.Jewel_EvolutionRequestParameter();
		FillSession(rp);

		rp.targetjewel = (long)_params[0];
		rp.consumejewellist = (List<Numeric64>)_params[1];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevJewel_Evolution(string p)
	{
		ServerCommon.Jewels.Jewel_EvolutionResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Jewels.Jewel_EvolutionResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// EquipEXUI: no arguments (the list is null).
	private string ReqJewel_ExpandCabinet(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_ExpandCabinetRequestParameter rp = new ServerCommon.Jewels.Jewel_ExpandCabinetRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevJewel_ExpandCabinet(string p)
	{
		ServerCommon.Jewels.Jewel_ExpandCabinetResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Jewels.Jewel_ExpandCabinetResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PopupJewelEquip: the equipment manidx (long), then the slot number (int).
	private string ReqJewel_RemoveFromSlot(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_RemoveFromSlotRequestParameter rp = new ServerCommon.Jewels.Jewel_RemoveFromSlotRequestParameter();
		FillSession(rp);

		rp.eq_manidx = (long)_params[0];
		rp.slotno = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevJewel_RemoveFromSlot(string p)
	{
		ServerCommon.Jewels.Jewel_RemoveFromSlotResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Jewels.Jewel_RemoveFromSlotResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PopupJewelEquip and EquipEXUI send one jewel id, EquipEXUI's bulk sale one entry per jewel; every
	// entry is a jewel manidx (long).
	private string ReqJewel_Sell(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_SellRequestParameter rp = new ServerCommon.Jewels.Jewel_SellRequestParameter();
		FillSession(rp);

		for (int i = 0; i < _params.Count; i++)
		{
			rp.selljewellist.Add(new Numeric64((long)_params[i]));
		}

		return JsonConvert.SerializeObject(rp);
	}
	private void RevJewel_Sell(string p)
	{
		ServerCommon.Jewels.Jewel_SellResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Jewels.Jewel_SellResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PopupJewelEquip: the jewel manidx (long), the equipment manidx (long), then the slot number (int).
	private string ReqJewel_SetInSlot(List<object> _params)
	{
		ServerCommon.Jewels.Jewel_SetInSlotRequestParameter rp = new ServerCommon.Jewels.Jewel_SetInSlotRequestParameter();
		FillSession(rp);

		rp.jewel_manidx = (long)_params[0];
		rp.eq_manidx = (long)_params[1];
		rp.slotno = (int)_params[2];

		return JsonConvert.SerializeObject(rp);
	}

	// GuildRaidUI, PopupGuildTowerNotice: the guild idx (int), the post's manIdx (long), then the new text.
	private string ReqModifyGuildNoticeBoard(List<object> _params)
	{
		ServerCommon.GuildConquest.ModifyGuildNoticeBoardRequestParameter rp = new ServerCommon.GuildConquest.ModifyGuildNoticeBoardRequestParameter();
		FillSession(rp);

		rp.guildIdx = (int)_params[0];
		rp.cont.manIdx = (long)_params[1];
		rp.cont.bodys = (string)_params[2];

		return JsonConvert.SerializeObject(rp);
	}

	// PopupPackageShop: the prepared purchase sequence, then the store receipt, signature and
	// transaction id (strings). The market decides the receipt block, as in ReqConfirmPurchasePremiumProduct;
	// on norritec the trade number is the second entry.
	private string ReqMonthlyCashProductPackage_Confirm(List<object> _params)
	{
		ServerCommon.MonthlyCashProductPackage_ConfirmRequestParameter rp = new ServerCommon.MonthlyCashProductPackage_ConfirmRequestParameter();
		FillCashDevice(rp);

		rp.pseq = (string)_params[0];
		if (ApplicationData.MarketType == MktType.googleplay_norritec)
		{
			rp.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo();
			rp.norritec_data.tradeno = (string)_params[1];
			rp.norritec_data.memberid = ApplicationData.HiveUid;
		}
		else
		{
			rp.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo();
			rp.google_data.transaction = (string)_params[1];
			rp.google_data.signature = (string)_params[2];
			rp.google_data.orderid = (string)_params[3];
		}

		return JsonConvert.SerializeObject(rp);
	}
	private void RevMonthlyCashProductPackage_Confirm(string p)
	{
		ServerCommon.MonthlyCashProductPackage_ConfirmResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.MonthlyCashProductPackage_ConfirmResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PopupPackageShop: the package's event idx (int).
	private string ReqMonthlyCashProductPackage_Prepare(List<object> _params)
	{
		ServerCommon.MonthlyCashProductPackage_PrepareRequestParameter rp = new ServerCommon.MonthlyCashProductPackage_PrepareRequestParameter();
		FillCashDevice(rp);

		rp.evtidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}

	// RenewalStoreUI: the pick count, the product's pIdx and the shop's bShopDailyBuyLimit.
	private string ReqMessageBuyShopHero(List<object> _params)
	{
		ServerCommon.RenewShop.MessageBuyShopHeroRequest rp = new ServerCommon.RenewShop.MessageBuyShopHeroRequest();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}

	// PostBoxUI (the nickname popup of a rename coupon mail): the mail's manidx (long), then the new nickname.
	private string ReqMessageBox_TakeRenameCoupon(List<object> _params)
	{
		ServerCommon.MessageBox_TakeRenameCouponRequestParameter rp = new ServerCommon.MessageBox_TakeRenameCouponRequestParameter();
		FillSession(rp);

		rp.manidx = (long)_params[0];
		rp.newnickname = (string)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
}
