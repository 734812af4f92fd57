/*
 * Builds the JSON request bodies and handles the responses for guild buffs, guild membership and
 * admiration, service status, runes, hero evolution, world guild war, adventure sweeps and direct
 * purchases. Each Req method creates a request parameter object, fills the shared session fields
 * from NetworkCS.UserAccount and ApplicationData, copies positional arguments out of _params by
 * casting them, and returns the result of JsonConvert.SerializeObject. Each Rev method takes the
 * raw response string for the same call. Those with bodies deserialize it into the matching result
 * type and pass its finance data, and sometimes its completed mission list, to
 * SetReceiveFinaceDataToUI and SetReceiveMissionDataToUI. The order of elements in _params is a
 * contract between caller and builder, and nothing checks it before the casts run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

using Newtonsoft.Json;

using ServerCommon;
using ServerCommon.Guild;
using ServerCommon.Runes;
using ServerCommon.WorldGuildWar;

public partial class NetworkReceive
{
	/// <summary>
	/// Sends one buff index taken from _params[0] along with the shared session fields. The cast is
	/// an unboxing cast, so the element must be a boxed int exactly. A boxed long or short throws
	/// InvalidCastException, and an empty list throws ArgumentOutOfRangeException before anything
	/// is serialized.
	/// </summary>
	private string ReqInitiateGuildBuff(List<object> _params)
	{
		InitiateGuildBuffRequestParameter para = new InitiateGuildBuffRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				// The header fields above are read at call time, so a token or session key that
				// changes later is not reflected in a string this method has already returned.
				para.buffidx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	/// <summary>
	/// The response is mapped onto InitiateGuildBuffResultParameter, and only its finance member is
	/// used here, to refresh the displayed currency.
	/// </summary>
	private void RevInitiateGuildBuff(string p)
	{
	InitiateGuildBuffResultParameter res = JsonConvert.DeserializeObject<InitiateGuildBuffResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
	}
	
	/// <summary>
	/// Wraps the two caller arguments in a GuildBuffPrimeDesc instead of setting them as top-level
	/// fields. For example, _params {3, 2} gives buffinfo with buffidx 3 and bufflv 2. Both
	/// elements must be boxed ints.
	/// </summary>
	private string ReqActivateGuildBuff(List<object> _params)
	{
		ActivateGuildBuffRequestParameter para = new ActivateGuildBuffRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
					// The object initializer reads index 0 and then index 1, so a list with only
					// one element throws when bufflv is read.
					para.buffinfo = new GuildBuffPrimeDesc { 
					
				buffidx = (System.Int32)_params[0],  

			
				bufflv = (System.Int32)_params[1],  
 } ;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevActivateGuildBuff(string p)
	{
		
	}
	
	/// <summary>
	/// Uses the same two-argument layout as activation: buff index at position 0 and level at
	/// position 1, both boxed ints, carried inside buffinfo.
	/// </summary>
	private string ReqDeactivateGuildBuff(List<object> _params)
	{
		DeactivateGuildBuffRequestParameter para = new DeactivateGuildBuffRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
					para.buffinfo = new GuildBuffPrimeDesc { 
					
				buffidx = (System.Int32)_params[0],  

			
				bufflv = (System.Int32)_params[1],  
 } ;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevDeactivateGuildBuff(string p)
	{
		
	}
	
	/// <summary>
	/// Takes no caller arguments, so _params is never read and may be empty. The request carries
	/// only the session fields.
	/// </summary>
	private string ReqGetGuildBuffListInfo(List<object> _params)
	{
		GetGuildBuffListInfoRequestParameter para = new GetGuildBuffListInfoRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildBuffListInfo(string p)
	{
		
	}
	
	private string ReqReleaseAllGuildBuff(List<object> _params)
	{
		ReleaseAllGuildBuffRequestParameter para = new ReleaseAllGuildBuffRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevReleaseAllGuildBuff(string p)
	{
		
	}
	
	private string ReqGetGuildMissionList(List<object> _params)
	{
		GetGuildMissionListRequestParameter para = new GetGuildMissionListRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildMissionList(string p)
	{
		
	}
	
	private string ReqGetGuildMemberPointList(List<object> _params)
	{
		GetGuildMemberPointListRequestParameter para = new GetGuildMemberPointListRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildMemberPointList(string p)
	{
		
	}
	
	/// <summary>
	/// The target account index must be boxed as a long. A boxed int such as 5 fails to unbox even
	/// though its value would fit, so callers must pass 5L.
	/// </summary>
	private string ReqPromotionToElderGuildMembership(List<object> _params)
	{
		PromotionToElderGuildMembershipRequestParameter para = new PromotionToElderGuildMembershipRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				// Demotion below uses the same single long argument in the same position.
				para.targetaccidx = (System.Int64)_params[0]; 

		return JsonConvert.SerializeObject(para);
	}
	
	private void RevPromotionToElderGuildMembership(string p)
	{
		
	}
	
	private string ReqDemotionToNormalGuildMembership(List<object> _params)
	{
		DemotionToNormalGuildMembershipRequestParameter para = new DemotionToNormalGuildMembershipRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.targetaccidx = (System.Int64)_params[0]; 

		return JsonConvert.SerializeObject(para);
	}
	
	private void RevDemotionToNormalGuildMembership(string p)
	{
		
	}
	
	/// <summary>
	/// Unlike its neighbours, this builder has no argument list at all and sends only the session
	/// fields.
	/// </summary>
	private string ReqGuildAdmiration_GetJournalListRequestParameter()
	{
		GuildAdmiration_GetJournalListRequestParameter para = new GuildAdmiration_GetJournalListRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGuildAdmiration_GetJournalListRequestParameter(string p)
	{
		
	}
	
	/// <summary>
	/// Takes a bool cost flag at position 0 and a long target account index at position 1. It then
	/// adds two event values that come from ManagerCS rather than from the caller.
	/// </summary>
	private string ReqGuildAdmiration_PerformRequestParameter(List<object> _params)
	{
		GuildAdmiration_PerformRequestParameter para = new GuildAdmiration_PerformRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				// The order is fixed: the bool must come first. Swapping the two arguments throws
				// InvalidCastException on this line.
				para.bcost = (System.Boolean)_params[0]; 
				para.targetaccidx = (System.Int64)_params[1]; 

				// Read from ManagerCS while the request is being built, so the value sent is
				// whatever ManagerCS holds at that moment, not when the UI action began.
				para.dfevtidx = ManagerCS.Getdfevtidx(); 

				// Paired with dfevtidx above. Both are sampled together during this call.
				para.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(para);
	}
	
	/// <summary>
	/// This result type names its finance member syncfinance, not finance. The mission list is
	/// forwarded after the finance update.
	/// </summary>
	private void RevGuildAdmiration_PerformRequestParameter(string p)
	{
	GuildAdmiration_PerformResultParameter res = JsonConvert.DeserializeObject<GuildAdmiration_PerformResultParameter>(p);
		
		// The finance update runs before the mission update, so the mission UI is refreshed after
		// currency values have been applied.
		SetReceiveFinaceDataToUI(res.syncfinance);
		SetReceiveMissionDataToUI(res.successMissionList);
	}
	
	/// <summary>
	/// This is the only builder here that sends neither ctoken nor sessionKey. Instead it sends
	/// market, country and server index, so it does not depend on NetworkCS.UserAccount at all.
	/// </summary>
	private string ReqCheckServiceStatus(List<object> _params)
	{
		CheckServiceStatusRequestParameter para = new CheckServiceStatusRequestParameter();
		// The version is included as in the other requests. The remaining fields come straight
		// from ApplicationData with no caller input.
		para.version = ApplicationData.GameVersion;
		// MarketType is converted to its integer value because the request field is an int. The
		// number sent is the underlying enum value.
		para.mkt = (int)ApplicationData.MarketType;
		para.langCode = ApplicationData.language;
		para.country = ApplicationData.country;
		// The server id is filled from ApplicationData.loginIndex.
		para.serverid = ApplicationData.loginIndex;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevCheckServiceStatus(string p)
	{
		
	}
	
	/// <summary>
	/// Takes three long indices in this order: the rune, the hero, and the equip slot. All three
	/// must be boxed as long.
	/// </summary>
	private string ReqEquipRune(List<object> _params)
	{
		EquipRuneRequestParameter para = new EquipRuneRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				// Positions 0 to 2 map one-to-one onto the three fields. For example, _params
				// {10L, 20L, 1L} sends rune 10 to hero 20 in slot 1.
				para.runemanidx = (System.Int64)_params[0]; 
				para.heromanidx = (System.Int64)_params[1]; 
				para.equipslotmanidx = (System.Int64)_params[2]; 

		return JsonConvert.SerializeObject(para);
	}
	
	private void RevEquipRune(string p)
	{
		
	}
	
	/// <summary>
	/// Only a slot index is sent, as a boxed long at position 0. The rune to remove is identified
	/// by its slot, not by its own index.
	/// </summary>
	private string ReqUnEquipRune(List<object> _params)
	{
		UnEquipRuneRequestParameter para = new UnEquipRuneRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.unequip_slotmanidx = (System.Int64)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevUnEquipRune(string p)
	{
		
	}
	
	private string ReqGetRuneList(List<object> _params)
	{
		GetRuneListRequestParameter para = new GetRuneListRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetRuneList(string p)
	{
		
	}
	
	/// <summary>
	/// Position 0 is the other player's account index and position 1 is the hero index. Both are
	/// boxed longs.
	/// </summary>
	private string ReqGetFriendRuneSlot(List<object> _params)
	{
		GetFriendRuneSlotReqeustParameter para = new GetFriendRuneSlotReqeustParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.whoaccidx = (System.Int64)_params[0]; 
				para.heromanidx = (System.Int64)_params[1]; 

		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetFriendRuneSlot(string p)
	{
		
	}
	
	/// <summary>
	/// Every element of _params is treated as a rune index to sell, so the whole list is variable
	/// length rather than positional.
	/// </summary>
	private string ReqSellRune(List<object> _params)
	{
		SellRuneRequestParameter para = new SellRuneRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
						// The loop body is the single Add call, and the return runs once after the
						// loop ends. For example, _params {101L, 205L} appends 101 and then 205 to
						// selllist in that order. An empty _params adds nothing.
						for(int i=0;i<_params.Count;++i)
			para.selllist.Add((System.Int64)_params[i]);			return JsonConvert.SerializeObject(para);
	}
	
	/// <summary>
	/// The sale response updates finance only. No mission list is read for this call.
	/// </summary>
	private void RevSellRune(string p)
	{
	SellRuneResultParameter res = JsonConvert.DeserializeObject<SellRuneResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
	}
	
	private string ReqExpandRuneCabinet(List<object> _params)
	{
		ExpandRuneCabinetRequestParameter para = new ExpandRuneCabinetRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevExpandRuneCabinet(string p)
	{
	ExpandRuneCabinetResultParameter res = JsonConvert.DeserializeObject<ExpandRuneCabinetResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
	}
	
	/// <summary>
	/// Takes six positional arguments: the base hero, the material hero, the team-set flag, the
	/// squad settings list, the last team index and the daily-limit flag. It then appends the two
	/// ManagerCS event values.
	/// </summary>
	private string ReqEvolutionHero(List<object> _params)
	{
		EvolutionHeroRequestParameter para = new EvolutionHeroRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				// Positions 0 and 1 are both longs. Passing them in the wrong order would not fail
				// the cast, but the server would receive the base and material heroes swapped.
				para.baseheromanidx = (System.Int64)_params[0]; 
				para.materialheromanidx = (System.Int64)_params[1]; 
				para.bSetTeam = (System.Boolean)_params[2]; 
				// This is a reference cast, so the request holds the caller's list object itself.
				// Serialization happens before the method returns, so later changes to that list
				// do not alter the returned string.
				para.settings = (List<ServerCommon.TeamSquadParameter>)_params[3]; 
				para.lastteamidx = (System.Int32)_params[4]; 
				// Position 5 must be a boxed bool. A list with fewer than six elements throws on
				// the first missing index.
				para.bProtocolDailyActiveLimitOn = (System.Boolean)_params[5]; 

				// As with admiration, the event fields are taken from ManagerCS, not from _params,
				// so they are not counted among the six arguments.
				para.dfevtidx = ManagerCS.Getdfevtidx(); 

				para.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(para);
	}
	
	private void RevEvolutionHero(string p)
	{
	EvolutionHeroResultParameter res = JsonConvert.DeserializeObject<EvolutionHeroResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
		SetReceiveMissionDataToUI(res.successMissionList);
	}
	
	/// <summary>
	/// Position 0 is a List&lt;long&gt; of rune indices and position 1 is a bool. Both ManagerCS
	/// event values are appended as well.
	/// </summary>
	private string ReqComposeRune(List<object> _params)
	{
		ComposeRuneRequestParameter para = new ComposeRuneRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				// The element must be a List<long> exactly. A List<int>, or an array of long,
				// fails the cast.
				para.manidxlist = (List<System.Int64>)_params[0]; 
				// The bool comes after the list. It is read from index 1 regardless of how many
				// runes the list holds.
				para.brevise = (System.Boolean)_params[1]; 

				para.dfevtidx = ManagerCS.Getdfevtidx(); 

				para.bProgressDF = ManagerCS.GetbProgressDF();

		return JsonConvert.SerializeObject(para);
	}
	
	private void RevComposeRune(string p)
	{
	ComposeRuneResultParameter res = JsonConvert.DeserializeObject<ComposeRuneResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
	}
	
	/// <summary>
	/// A single shop index is sent as a boxed int. The response updates both finance and missions.
	/// </summary>
	private string ReqPickRandomRuneByRuby(List<object> _params)
	{
		PickRandomRuneByRubyRequestParameter para = new PickRandomRuneByRubyRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.shopidx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevPickRandomRuneByRuby(string p)
	{
	PickRandomRuneByRubyResultParameter res = JsonConvert.DeserializeObject<PickRandomRuneByRubyResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
		SetReceiveMissionDataToUI(res.successMissionList);
	}
	
	/// <summary>
	/// Entering the lobby sends only the session fields. The response handler does nothing with the
	/// reply.
	/// </summary>
	private string ReqEnterGuildWarLobby(List<object> _params)
	{
		WGW_EnterGuildWarLobbyRequestParameter para = new WGW_EnterGuildWarLobbyRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevEnterGuildWarLobby(string p)
	{
		
	}
	
	/// <summary>
	/// Takes the own guild index and the enemy guild index as ints, the enemy account as a long,
	/// and the squad settings list, in that order.
	/// </summary>
	private string ReqStartCombatInGuildWar(List<object> _params)
	{
		WGW_StartCombatInGuildWarRequestParameter para = new WGW_StartCombatInGuildWarRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
				para.enemy_guildidx = (System.Int32)_params[1]; 
				para.enemy_accidx = (System.Int64)_params[2]; 
				// Like the evolution request, this stores a reference to the caller's
				// TeamSquadParameter list.
				para.settings = (List<ServerCommon.TeamSquadParameter>)_params[3]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevStartCombatInGuildWar(string p)
	{
		
	}
	
	/// <summary>
	/// Position 0 is the guild index as an int and position 1 is a bool check flag.
	/// </summary>
	private string ReqFlipGuildWarMembership(List<object> _params)
	{
		WGW_FlipGuildWarMembershipRequestParameter para = new WGW_FlipGuildWarMembershipRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
				// A boxed int 0 or 1 is not accepted here. Only a real bool unboxes.
				para.bCheck = (System.Boolean)_params[1]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevFlipGuildWarMembership(string p)
	{
		
	}
	
	private string ReqGetFlipGuildWarMembershipList(List<object> _params)
	{
		WGW_GetFlipGuildWarMembershipListRequestParameter para = new WGW_GetFlipGuildWarMembershipListRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetFlipGuildWarMembershipList(string p)
	{
		
	}
	
	private string ReqGetGuildWarDefenceTeam(List<object> _params)
	{
		WGW_GetGuildWarDefenceTeamRequestParameter para = new WGW_GetGuildWarDefenceTeamRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.accidx = (System.Int64)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarDefenceTeam(string p)
	{
		
	}
	
	/// <summary>
	/// Sends the guild index and a squad settings list. This setup call uses the same settings
	/// element type as combat start and hero evolution.
	/// </summary>
	private string ReqSetupGuildWarDefenceTeam(List<object> _params)
	{
		WGW_SetupGuildWarDefenceTeamRequestParameter para = new WGW_SetupGuildWarDefenceTeamRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
				para.settings = (List<ServerCommon.TeamSquadParameter>)_params[1]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevSetupGuildWarDefenceTeam(string p)
	{
		
	}
	
	/// <summary>
	/// Takes the guild index and the sub-league category, both ints, followed by a defenders list.
	/// </summary>
	private string ReqJoinGuildWarLeague(List<object> _params)
	{
		WGW_JoinGuildWarLeagueRequestParameter para = new WGW_JoinGuildWarLeagueRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
				para.subLeagueCate = (System.Int32)_params[1]; 
				// The list element type is the MemberNode nested in this request class. A list
				// built for the declare-war request has a different element type and fails the
				// cast here.
				para.defenders = (List<ServerCommon.WorldGuildWar.WGW_JoinGuildWarLeagueRequestParameter.MemberNode>)_params[2]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevJoinGuildWarLeague(string p)
	{
		
	}
	
	/// <summary>
	/// Takes the guild index and an invaders list of this request's own nested MemberNode type.
	/// </summary>
	private string ReqDeclareGuildWar(List<object> _params)
	{
		WGW_DeclareGuildWarRequestParameter para = new WGW_DeclareGuildWarRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
				// The cast requires the declare-war MemberNode, not the join-league one, even
				// where both carry similar data.
				para.invaders = (List<ServerCommon.WorldGuildWar.WGW_DeclareGuildWarRequestParameter.MemberNode>)_params[1]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevDeclareGuildWar(string p)
	{
		
	}
	
	/// <summary>
	/// Uses the same first three arguments as combat start (guild, enemy guild, enemy account) but
	/// takes no squad settings.
	/// </summary>
	private string ReqChooseEnemyInGuildWar(List<object> _params)
	{
		WGW_ChooseEnemyInGuildWarRequestParameter para = new WGW_ChooseEnemyInGuildWarRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
				para.enemy_guildidx = (System.Int32)_params[1]; 
				para.enemy_accidx = (System.Int64)_params[2]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevChooseEnemyInGuildWar(string p)
	{
		
	}
	
	/// <summary>
	/// Takes five arguments: the war index as a long, the own and enemy guild indices as ints, the
	/// enemy account as a long, and the per-round results list.
	/// </summary>
	private string ReqEndCombatInGuildWar(List<object> _params)
	{
		WGW_EndCombatInGuildWarRequestParameter para = new WGW_EndCombatInGuildWarRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.warmanidx = (System.Int64)_params[0]; 
				para.guildIdx = (System.Int32)_params[1]; 
				para.enemy_guildidx = (System.Int32)_params[2]; 
				para.enemy_accidx = (System.Int64)_params[3]; 
				// The request field is spelled rouds, and its element type is
				// RoundCombatResultDesc from the GuildConquest.GuildWar namespace, not from
				// WorldGuildWar.
				para.rouds = (List<ServerCommon.GuildConquest.GuildWar.RoundCombatResultDesc>)_params[4]; 
		return JsonConvert.SerializeObject(para);
	}
	
	/// <summary>
	/// Only the finance data is applied from the combat end response, and it is read from the
	/// member named syncFin.
	/// </summary>
	private void RevEndCombatInGuildWar(string p)
	{
	WGW_EndCombatInGuildWarResultParameter res = JsonConvert.DeserializeObject<WGW_EndCombatInGuildWarResultParameter>(p);
		
		// The member name differs from the finance, syncfinance and syncFin spellings used by
		// other result types, so each handler must use the name its own type declares.
		SetReceiveFinaceDataToUI(res.syncFin);
	}
	
	/// <summary>
	/// Surrender and declare-win each send just the guild index as a boxed int at position 0.
	/// </summary>
	private string ReqSurrenderGuildWar(List<object> _params)
	{
		WGW_SurrenderGuildWarRequestParameter para = new WGW_SurrenderGuildWarRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevSurrenderGuildWar(string p)
	{
		
	}
	
	private string ReqDeclareWinGuildWar(List<object> _params)
	{
		WGW_DeclareWinGuildWarRequestParameter para = new WGW_DeclareWinGuildWarRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevDeclareWinGuildWar(string p)
	{
		
	}
	
	/// <summary>
	/// This and the history, ranking and attacker-list builders below share one shape: the session
	/// fields plus a guild index at position 0.
	/// </summary>
	private string ReqGetGuildWarfareHistoryAsInvader(List<object> _params)
	{
		WGW_GetGuildWarfareHistoryAsInvaderRequestParameter para = new WGW_GetGuildWarfareHistoryAsInvaderRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarfareHistoryAsInvader(string p)
	{
		
	}
	
	private string ReqGetGuildWarfareHistoryAsDefender(List<object> _params)
	{
		WGW_GetGuildWarfareHistoryAsDefenderRequestParameter para = new WGW_GetGuildWarfareHistoryAsDefenderRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarfareHistoryAsDefender(string p)
	{
		
	}
	
	private string ReqGetGuildWarMemberAttackHistory(List<object> _params)
	{
		WGW_GetGuildWarMemberAttackHistoryRequestParameter para = new WGW_GetGuildWarMemberAttackHistoryRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarMemberAttackHistory(string p)
	{
		
	}
	
	private string ReqGetGuildWarMemberDefenceHistory(List<object> _params)
	{
		WGW_GetGuildWarMemberDefenceHistoryRequestParameter para = new WGW_GetGuildWarMemberDefenceHistoryRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarMemberDefenceHistory(string p)
	{
		
	}
	
	private string ReqGetMyGuildWarDefence(List<object> _params)
	{
		WGW_GetMyGuildWarDefenceRequestParameter para = new WGW_GetMyGuildWarDefenceRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetMyGuildWarDefence(string p)
	{
		
	}
	
	/// <summary>
	/// Season rankings are requested per guild index. The sub-league ranking request further down
	/// is keyed by league category instead.
	/// </summary>
	private string ReqGetGuildWarSeasonRankings(List<object> _params)
	{
		WGW_GetGuildWarSeasonRankingsRequestParameter para = new WGW_GetGuildWarSeasonRankingsRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarSeasonRankings(string p)
	{
		
	}
	
	private string ReqGetGuildWarMemberRankings(List<object> _params)
	{
		WGW_GetGuildWarMemberRankingsRequestParameter para = new WGW_GetGuildWarMemberRankingsRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarMemberRankings(string p)
	{
		
	}
	
	private string ReqGetGuildWarAttackerList(List<object> _params)
	{
		WGW_GetGuildWarAttackerListRequestParameter para = new WGW_GetGuildWarAttackerListRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.guildIdx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarAttackerList(string p)
	{
		
	}
	
	/// <summary>
	/// Position 0 is the dungeon index and position 1 is the team index, both boxed ints.
	/// </summary>
	private string ReqSweepAdventure(List<object> _params)
	{
		SweepAdventureRequestParameter para = new SweepAdventureRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.didx = (System.Int32)_params[0]; 
				para.usingTeamIdx = (System.Int32)_params[1]; 
		return JsonConvert.SerializeObject(para);
	}
	
	/// <summary>
	/// The sweep response names its finance member syncfinance. It also carries completed missions,
	/// which are forwarded after finance.
	/// </summary>
	private void RevSweepAdventure(string p)
	{
	SweepAdventureResultParameter res = JsonConvert.DeserializeObject<SweepAdventureResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.syncfinance);
		SetReceiveMissionDataToUI(res.successMissionList);
	}
	
	/// <summary>
	/// Resets the sweep count for the dungeon index at position 0. The response updates finance
	/// only.
	/// </summary>
	private string ReqInitSweepAdventureCount(List<object> _params)
	{
		InitSweepAdventureCountRequestParameter para = new InitSweepAdventureCountRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.didx = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevInitSweepAdventureCount(string p)
	{
	InitSweepAdventureCountResultParameter res = JsonConvert.DeserializeObject<InitSweepAdventureCountResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
	}
	
	/// <summary>
	/// The daily-limit flag is the only caller argument and must be a boxed bool. The ticket
	/// purchase result updates finance.
	/// </summary>
	private string ReqDirectBuySweepTicket(List<object> _params)
	{
		DirectBuySweepTicketRequestParameter para = new DirectBuySweepTicketRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.bProtocolDailyActiveLimitOn = (System.Boolean)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevDirectBuySweepTicket(string p)
	{
	DirectBuySweepTicketResultParameter res = JsonConvert.DeserializeObject<DirectBuySweepTicketResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
	}
	
	/// <summary>
	/// Uses the same single bool argument as the sweep ticket purchase, with its own request and
	/// result types.
	/// </summary>
	private string ReqDirectBuyKey(List<object> _params)
	{
		DirectBuyKeyRequestParameter para = new DirectBuyKeyRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				para.bProtocolDailyActiveLimitOn = (System.Boolean)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevDirectBuyKey(string p)
	{
	DirectBuyKeyResultParameter res = JsonConvert.DeserializeObject<DirectBuyKeyResultParameter>(p);
		
		SetReceiveFinaceDataToUI(res.finance);
	}
	
	/// <summary>
	/// The league category at position 0 is a boxed int. No guild index is sent, unlike the other
	/// guild war ranking requests.
	/// </summary>
	private string ReqGetGuildWarSeasonSubLeagueRankings(List<object> _params)
	{
		WGW_GetGuildWarSeasonSubLeagueRankingsRequestParameter para = new WGW_GetGuildWarSeasonSubLeagueRankingsRequestParameter();
		para.ctoken = NetworkCS.UserAccount.ctoken;
		para.version = ApplicationData.GameVersion;
		para.langCode = ApplicationData.language;
		para.sessionKey = ApplicationData.Sessionkey;
		para.countryCode = ApplicationData.ClientLanguage;
				// The request field here is named leagueCate, while the join-league request calls
				// its category subLeagueCate.
				para.leagueCate = (System.Int32)_params[0]; 
		return JsonConvert.SerializeObject(para);
	}
	
	private void RevGetGuildWarSeasonSubLeagueRankings(string p)
	{
		
	}
	

}
