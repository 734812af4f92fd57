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
	public string Request_Edgar(PacketType type, List<object> data)
	{
		string result = string.Empty;

		switch (type)
		{
			case PacketType.Pet_BuyRandomPetByGems_Request:
				result = ReqPet_BuyRandomPetByGems(data);
				break;
			case PacketType.Pet_Enchant_Request:
				result = ReqPet_Enchant(data);
				break;
			case PacketType.Pet_Evolution_Request:
				result = ReqPet_Evolution(data);
				break;
			case PacketType.Pet_ExpandCabinet_Request:
				result = ReqPet_ExpandCabinet(data);
				break;
			case PacketType.Pet_Fusion_Request:
				result = ReqPet_Fusion(data);
				break;
			case PacketType.Pet_HeroExpPotion_Use_Request:
				result = ReqPet_HeroExpPotion_Use(data);
				break;
			case PacketType.Pet_LimitBreake_RequestParameter:
				result = ReqPet_LimitBreake(data);
				break;
			case PacketType.Pet_LockSwitch_Request:
				result = ReqPet_LockSwitch(data);
				break;
			case PacketType.Pet_PassiveSkill_ConfirmImbueRequestParameter:
				result = ReqPet_PassiveSkill_ConfirmImbue(data);
				break;
			case PacketType.Pet_PassiveSkill_ImbueRequestParameter:
				result = ReqPet_PassiveSkill_Imbue(data);
				break;
			case PacketType.Pet_Sell_Request:
				result = ReqPet_Sell(data);
				break;
			case PacketType.PickLuckyBoxRequestParameter:
				result = ReqPickLuckyBox(data);
				break;
			case PacketType.PickRandomHeroBestByGemsRequestParameter:
				result = ReqPickRandomHeroBestByGems(data);
				break;
			case PacketType.PickRandomHeroByGemRequestParameter:
				result = ReqPickRandomHeroByGem(data);
				break;
			case PacketType.PickRandomHeroByGoldRequestParameter:
				result = ReqPickRandomHeroByGold(data);
				break;
			case PacketType.PickRandomHeroContinueByGemsRequestParameter:
				result = ReqPickRandomHeroContinueByGems(data);
				break;
			case PacketType.PickRandomJewelRequestParameter:
				result = ReqPickRandomJewel(data);
				break;
			case PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
				result = ReqPickRandomMidRangeHeroByGold(data);
				break;
			case PacketType.PickShopRuneRequestParameter:
				result = ReqPickShopRune(data);
				break;
			case PacketType.PieceExchange_SellPieceRequestParameter:
				result = ReqPieceExchange_SellPiece(data);
				break;
			case PacketType.PostGuildNoticeBoardRequestParameter:
				result = ReqPostGuildNoticeBoard(data);
				break;
			case PacketType.ProtocolDailyActiveLimitRequestParameter:
				result = ReqProtocolDailyActiveLimit(data);
				break;
			case PacketType.PurchaseAccumulationEventRequestParameter:
				result = ReqPurchaseAccumulationEvent(data);
				break;
		}

		return result;
	}

	/// <summary>
	/// Hands a successful reply to the handler of its type. Types without a case are left alone.
	/// </summary>
	public void Receive_Edgar(PacketType type, string parse)
	{
		switch (type)
		{
			case PacketType.Pet_Enchant_Request:
				RevPet_Enchant(parse);
				break;
			case PacketType.Pet_Evolution_Request:
				RevPet_Evolution(parse);
				break;
			case PacketType.Pet_ExpandCabinet_Request:
				RevPet_ExpandCabinet(parse);
				break;
			case PacketType.Pet_Fusion_Request:
				RevPet_Fusion(parse);
				break;
			case PacketType.Pet_HeroExpPotion_Use_Request:
				RevPet_HeroExpPotion_Use(parse);
				break;
			case PacketType.Pet_LimitBreake_RequestParameter:
				RevPet_LimitBreake(parse);
				break;
			case PacketType.Pet_PassiveSkill_ImbueRequestParameter:
				RevPet_PassiveSkill_Imbue(parse);
				break;
			case PacketType.Pet_Sell_Request:
				RevPet_Sell(parse);
				break;
			case PacketType.PickLuckyBoxRequestParameter:
				RevPickLuckyBox(parse);
				break;
			case PacketType.PickRandomHeroBestByGemsRequestParameter:
				RevPickRandomHeroBestByGems(parse);
				break;
			case PacketType.PickRandomHeroByGemRequestParameter:
				RevPickRandomHeroByGem(parse);
				break;
			case PacketType.PickRandomHeroByGoldRequestParameter:
				RevPickRandomHeroByGold(parse);
				break;
			case PacketType.PickRandomHeroContinueByGemsRequestParameter:
				RevPickRandomHeroContinueByGems(parse);
				break;
			case PacketType.PickRandomJewelRequestParameter:
				RevPickRandomJewel(parse);
				break;
			case PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
				RevPickRandomMidRangeHeroByGold(parse);
				break;
			case PacketType.PickShopRuneRequestParameter:
				RevPickShopRune(parse);
				break;
			case PacketType.PieceExchange_SellPieceRequestParameter:
				RevPieceExchange_SellPiece(parse);
				break;
		}
	}

	// The request types of this part (P). Each builder reads the list its callers pass, by
	// position, and fills the common fields as the builders in NetworkReceive02.cs do; the daily
	// limit flag of the types NetworkConnection.CheckDailyActiveLimitParameter names is the last
	// entry. A reply handler applies only the finance and missions the reply carries; everything
	// else of a reply is read by the caller's own delegate.

	// NewPetPowerUPUI: the target pet manidx (long), bSetTeam (bool), the teams or null, the active
	// team idx (int), then one entry per consumed pet manidx (long).
	// bSetTeam says whether the team layout changed; settings is then the lobby's teams, else null.
	private string ReqPet_Enchant(List<object> _params)
	{
		ServerCommon.Pets.Pet_Enchant_Request rp = new ServerCommon.Pets.Pet_Enchant_Request();
		FillSession(rp);

		rp.dest_manidx = (long)_params[0];
		rp.bSetTeam = (bool)_params[1];
		rp.settings = (List<TeamSquadParameter>)_params[2];
		rp.lastteamidx = (int)_params[3];
		for (int i = 4; i < _params.Count; i++)
		{
			rp.consumedPetManidxList.Add((long)_params[i]);
		}
		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_Enchant(string p)
	{
		ServerCommon.Pets.Pet_Enchant_Result jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_Enchant_Result>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// PetFusionUI: the base pet manidx (long), the material pets (List<long>), bSetTeam (bool), the
	// active team idx (int), then the teams or null.
	private string ReqPet_Evolution(List<object> _params)
	{
		ServerCommon.Pets.Pet_Evolution_Request rp = new ServerCommon.Pets.Pet_Evolution_Request();
		FillSession(rp);

		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();
		rp.basePetManidx = (long)_params[0];
		rp.materialPetManidxList = (List<long>)_params[1];
		rp.bSetTeam = (bool)_params[2];
		rp.lastteamidx = (int)_params[3];
		rp.settings = (List<TeamSquadParameter>)_params[4];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_Evolution(string p)
	{
		ServerCommon.Pets.Pet_Evolution_Result jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_Evolution_Result>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// PetFusionUI: the pets fused (List<long>: the chosen pet, then the material), bSetTeam (bool),
	// the active team idx (int), then the teams or null.
	private string ReqPet_Fusion(List<object> _params)
	{
		ServerCommon.Pets.Pet_Fusion_Request rp = new ServerCommon.Pets.Pet_Fusion_Request();
		FillSession(rp);

		rp.petmanidxlist = (List<long>)_params[0];
		rp.bSetTeam = (bool)_params[1];
		rp.lastteamidx = (int)_params[2];
		rp.settings = (List<TeamSquadParameter>)_params[3];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_Fusion(string p)
	{
		ServerCommon.Pets.Pet_Fusion_Result jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_Fusion_Result>(p);

		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// NewTeamManagement: no arguments (the list is null).
	private string ReqPet_ExpandCabinet(List<object> _params)
	{
		ServerCommon.Pets.Pet_ExpandCabinet_Request rp = new ServerCommon.Pets.Pet_ExpandCabinet_Request();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_ExpandCabinet(string p)
	{
		ServerCommon.Pets.Pet_ExpandCabinet_Result jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_ExpandCabinet_Result>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// EXPPotionUI: the pet manidx (long), then the potions used (List<HeroExpPotionUseInfo>).
	private string ReqPet_HeroExpPotion_Use(List<object> _params)
	{
		ServerCommon.Pets.Pet_HeroExpPotion_Use_Request rp = new ServerCommon.Pets.Pet_HeroExpPotion_Use_Request();
		FillSession(rp);

		rp.petmanidx = (long)_params[0];
		rp.uselist = (List<HeroExpPotionUseInfo>)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_HeroExpPotion_Use(string p)
	{
		ServerCommon.Pets.Pet_HeroExpPotion_Use_Result jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_HeroExpPotion_Use_Result>(p);

		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// PetLimitUpUI: the base pet manidx (long), the material pets (List<long>), bSetTeam (bool), the
	// active team idx (int), then the teams or null.
	private string ReqPet_LimitBreake(List<object> _params)
	{
		ServerCommon.Pets.Pet_LimitBreake_RequestParameter rp = new ServerCommon.Pets.Pet_LimitBreake_RequestParameter();
		FillSession(rp);

		rp.basePetManidx = (long)_params[0];
		rp.materialPetManidxList = (List<long>)_params[1];
		rp.bSetTeam = (bool)_params[2];
		rp.lastteamidx = (int)_params[3];
		rp.settings = (List<TeamSquadParameter>)_params[4];
		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_LimitBreake(string p)
	{
		ServerCommon.Pets.Pet_LimitBreake_ResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_LimitBreake_ResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.sync_finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// PetDetail: the pet manidx (long), then the new lock state (short, 0 unlock, 1 lock).
	private string ReqPet_LockSwitch(List<object> _params)
	{
		ServerCommon.Pets.Pet_LockSwitch_Request rp = new ServerCommon.Pets.Pet_LockSwitch_Request();
		FillSession(rp);

		rp.petmanidx = (long)_params[0];
		rp.tlock = (short)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// PetDetail: the pet manidx (long), the skill slot (short), then the skill id kept (int).
	private string ReqPet_PassiveSkill_ConfirmImbue(List<object> _params)
	{
		ServerCommon.Pets.Pet_PassiveSkill_ConfirmImbueRequestParameter rp = new ServerCommon.Pets.Pet_PassiveSkill_ConfirmImbueRequestParameter();
		FillSession(rp);

		rp.petmanidx = (long)_params[0];
		rp.skillslot = (short)_params[1];
		rp.PassiveSkillID = (int)_params[2];

		return JsonConvert.SerializeObject(rp);
	}

	// PetDetail: the pet manidx (long), the skill slot (short), then the daily-limit flag
	// NetworkConnection appends.
	private string ReqPet_PassiveSkill_Imbue(List<object> _params)
	{
		ServerCommon.Pets.Pet_PassiveSkill_ImbueRequestParameter rp = new ServerCommon.Pets.Pet_PassiveSkill_ImbueRequestParameter();
		FillSession(rp);

		rp.petmanidx = (long)_params[0];
		rp.skillslot = (short)_params[1];
		rp.bProtocolDailyActiveLimitOn = (bool)_params[2];
		rp.dfevtidx = ManagerCS.Getdfevtidx();
		rp.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_PassiveSkill_Imbue(string p)
	{
		ServerCommon.Pets.Pet_PassiveSkill_ImbueResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_PassiveSkill_ImbueResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// PetDetail, NewTeamManagement: the pets sold (List<long>), bSetTeam (bool), the teams or null,
	// then the active team idx (int).
	private string ReqPet_Sell(List<object> _params)
	{
		ServerCommon.Pets.Pet_Sell_Request rp = new ServerCommon.Pets.Pet_Sell_Request();
		FillSession(rp);

		rp.petmanidxlist = (List<long>)_params[0];
		rp.bSetTeam = (bool)_params[1];
		rp.settings = (List<TeamSquadParameter>)_params[2];
		rp.lastteamidx = (int)_params[3];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPet_Sell(string p)
	{
		ServerCommon.Pets.Pet_Sell_Result jp = JsonConvert.DeserializeObject<ServerCommon.Pets.Pet_Sell_Result>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// RenewalStoreUI: the pick count (int), the product idx (int), then the shop's daily buy-limit flag.
	private string ReqPickLuckyBox(List<object> _params)
	{
		ServerCommon.PickLuckyBoxRequestParameter rp = new ServerCommon.PickLuckyBoxRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickLuckyBox(string p)
	{
		ServerCommon.PickLuckyBoxResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickLuckyBoxResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RenewalStoreUI: the pick count (int), the product idx (int), then the daily buy-limit flag.
	private string ReqPickRandomHeroBestByGems(List<object> _params)
	{
		ServerCommon.PickRandomHeroBestByGemsRequestParameter rp = new ServerCommon.PickRandomHeroBestByGemsRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickRandomHeroBestByGems(string p)
	{
		ServerCommon.PickRandomHeroBestByGemsResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickRandomHeroBestByGemsResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RenewalStoreUI: the pick count (int), the tutorial idx (int), the free flag, the product idx (int),
	// then the daily buy-limit flag.
	private string ReqPickRandomHeroByGem(List<object> _params)
	{
		ServerCommon.PickRandomHeroByGemRequestParameter rp = new ServerCommon.PickRandomHeroByGemRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.related_tutoidx = (int)_params[1];
		rp.bFree = (bool)_params[2];
		rp.pidx = (int)_params[3];
		rp.bShopDailyBuyLimit = (bool)_params[4];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickRandomHeroByGem(string p)
	{
		ServerCommon.PickRandomHeroByGemResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickRandomHeroByGemResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RenewalStoreUI: the pick count (int), the free flag, the product idx (int), then the daily
	// buy-limit flag.
	private string ReqPickRandomHeroByGold(List<object> _params)
	{
		ServerCommon.PickRandomHeroByGoldRequestParameter rp = new ServerCommon.PickRandomHeroByGoldRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.bFree = (bool)_params[1];
		rp.pidx = (int)_params[2];
		rp.bShopDailyBuyLimit = (bool)_params[3];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickRandomHeroByGold(string p)
	{
		ServerCommon.PickRandomHeroByGoldResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickRandomHeroByGoldResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RenewalStoreUI: the pick count (int), the product idx (int), then the daily buy-limit flag.
	private string ReqPickRandomHeroContinueByGems(List<object> _params)
	{
		ServerCommon.PickRandomHeroContinueByGemsRequestParameter rp = new ServerCommon.PickRandomHeroContinueByGemsRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickRandomHeroContinueByGems(string p)
	{
		ServerCommon.PickRandomHeroContinueByGemsResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickRandomHeroContinueByGemsResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RenewalStoreUI: the pick count (int), the product idx (int), then the daily buy-limit flag.
	private string ReqPickRandomJewel(List<object> _params)
	{
		ServerCommon.PickRandomJewelRequestParameter rp = new ServerCommon.PickRandomJewelRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickRandomJewel(string p)
	{
		ServerCommon.PickRandomJewelResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickRandomJewelResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RenewalStoreUI: the pick count (int), the free flag, the product idx (int), then the daily
	// buy-limit flag.
	private string ReqPickRandomMidRangeHeroByGold(List<object> _params)
	{
		ServerCommon.PickRandomMidRangeHeroByGoldRequestParameter rp = new ServerCommon.PickRandomMidRangeHeroByGoldRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.bFree = (bool)_params[1];
		rp.pidx = (int)_params[2];
		rp.bShopDailyBuyLimit = (bool)_params[3];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickRandomMidRangeHeroByGold(string p)
	{
		ServerCommon.PickRandomMidRangeHeroByGoldResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickRandomMidRangeHeroByGoldResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// PacketType has no member PickRubyShopRequestParameter yet (its callers name it), so the
	// dispatchers above cannot name this builder until ServerCommon adds it.
	// StoreUI: the ruby shop product number (int).
	private string ReqPickRubyShop(List<object> _params)
	{
		ServerCommon.PickRubyShopRequestParameter rp = new ServerCommon.PickRubyShopRequestParameter();
		FillSession(rp);

		rp.shopidx = (int)_params[0];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickRubyShop(string p)
	{
		ServerCommon.PickRubyShopResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickRubyShopResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// RenewalStoreUI: the pick count (int), the product idx (int), then the daily buy-limit flag.
	private string ReqPickShopRune(List<object> _params)
	{
		ServerCommon.PickShopRuneRequestParameter rp = new ServerCommon.PickShopRuneRequestParameter();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.shopidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPickShopRune(string p)
	{
		ServerCommon.PickShopRuneResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PickShopRuneResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
		SetReceiveMissionDataToUI(jp.successMissionList);
	}

	// WorldMapUI: the piece's item idx (int), then the count (int).
	private string ReqPieceExchange_SellPiece(List<object> _params)
	{
		ServerCommon.PieceExchange.PieceExchange_SellPieceRequestParameter rp = new ServerCommon.PieceExchange.PieceExchange_SellPieceRequestParameter();
		FillSession(rp);

		rp.pieceidx = (int)_params[0];
		rp.cnt = (int)_params[1];

		return JsonConvert.SerializeObject(rp);
	}
	private void RevPieceExchange_SellPiece(string p)
	{
		ServerCommon.PieceExchange.PieceExchange_SellPieceResultParameter jp = JsonConvert.DeserializeObject<ServerCommon.PieceExchange.PieceExchange_SellPieceResultParameter>(p);

		SetReceiveFinaceDataToUI(jp.finance);
	}

	// GuildRaidUI, PopupGuildTowerNotice: the guild idx (int), then the post's text.
	private string ReqPostGuildNoticeBoard(List<object> _params)
	{
		ServerCommon.GuildConquest.PostGuildNoticeBoardRequestParameter rp = new ServerCommon.GuildConquest.PostGuildNoticeBoardRequestParameter();
		FillSession(rp);

		rp.guildIdx = (int)_params[0];
		rp.cont.bodys = (string)_params[1];

		return JsonConvert.SerializeObject(rp);
	}

	// ManagerCS: no arguments (an empty list); its delegate keeps the limits the reply carries.
	private string ReqProtocolDailyActiveLimit(List<object> _params)
	{
		ServerCommon.ProtocolDailyActiveLimitRequestParameter rp = new ServerCommon.ProtocolDailyActiveLimitRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	// RenewalStoreUI, StoreUI: no arguments (an empty list or null).
	private string ReqPurchaseAccumulationEvent(List<object> _params)
	{
		ServerCommon.PurchaseAccumulationEventRequestParameter rp = new ServerCommon.PurchaseAccumulationEventRequestParameter();
		FillSession(rp);

		return JsonConvert.SerializeObject(rp);
	}

	// RenewalStoreUI: the pick count, the product's pIdx and the shop's bShopDailyBuyLimit.
	private string ReqPet_BuyRandomPetByGems(List<object> _params)
	{
		ServerCommon.Pets.Pet_BuyRandomPetByGems_Request rp = new ServerCommon.Pets.Pet_BuyRandomPetByGems_Request();
		FillSession(rp);

		rp.trycnt = (int)_params[0];
		rp.pidx = (int)_params[1];
		rp.bShopDailyBuyLimit = (bool)_params[2];

		return JsonConvert.SerializeObject(rp);
	}
}
