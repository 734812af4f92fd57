using System;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;

public partial class NetworkReceive
{
    /// <summary>
    /// The finance a reply carries becomes NetworkCS.FinaceData; isFinaceChange tells the top bar
    /// to show it. A reply without one leaves both alone.
    /// </summary>
    private void SetReceiveFinaceDataToUI(FinanceParameter _finance)
    {
        if (_finance == null)
        {
            return;
        }
        NetworkCS.FinaceData = _finance;
        NetworkCS.ReceivedFinaceTimer = DateTime.Now;
        NetworkCS.isFinaceChange = true;
    }

    /// <summary>
    /// The world-arena honor point a reply carries goes into NetworkCS.ArenaFinaceData and
    /// NetworkCS.SpecialFinaceData, where the arena screens and the top bar read it.
    /// </summary>
    private void SetReceiveFinaceHonorPointToUI(int _honorPoint)
    {
        if (NetworkCS.ArenaFinaceData == null)
        {
            NetworkCS.ArenaFinaceData = new ServerCommon.WorldArena.WorldArenaFinanceParameter();
        }
        NetworkCS.ArenaFinaceData.worldArenaHonorPoint = _honorPoint;
        NetworkCS.SpecialFinaceData.HonorPoint = _honorPoint;
        NetworkCS.isFinaceChange = true;
    }

    /// <summary>
    /// Missions a reply reports as done are added to NetworkCS.MissionData, which the screens show
    /// and then clear.
    /// </summary>
    private void SetReceiveMissionDataToUI(List<Numeric32> _param)
    {
        if (_param == null)
        {
            return;
        }
        NetworkCS.MissionData.AddRange(_param);
    }

    // Builders and handlers of the types Request_Taldalix and Receive_Taldalix (NetworkReceive02.cs)
    // dispatch. Arguments are read from the list in the order the callers add them; the common
    // fields are filled as the other builders there fill them.

    private static T MakeRequest<T>() where T : ClientProtocolGenenal, new()
    {
        T rp = new T();
        rp.ctoken = NetworkCS.UserAccount.ctoken;
        rp.version = ApplicationData.GameVersion;
        rp.langCode = ApplicationData.language;
        rp.sessionKey = ApplicationData.Sessionkey;
        rp.countryCode = ApplicationData.ClientLanguage;
        return rp;
    }

    // ArenaChampionship: season number, round, group id.
    private string ReqArenaTournamentEndCombatUserInfo(List<object> _params)
    {
        ServerCommon.ArenaTournament.ArenaTournamentEndCombatInfoRequestParameter rp = MakeRequest<ServerCommon.ArenaTournament.ArenaTournamentEndCombatInfoRequestParameter>();
        rp.seasonno = Convert.ToInt32(_params[0]);
        rp.roundcate = Convert.ToInt32(_params[1]);
        rp.groupid = Convert.ToInt32(_params[2]);
        return JsonConvert.SerializeObject(rp);
    }

    private string ReqArenaTournamentRequestRewardInfo(List<object> _params)
    {
        return JsonConvert.SerializeObject(MakeRequest<ServerCommon.ArenaTournament.ArenaTournamentGetRewardRequestParameter>());
    }

    private string ReqArenaTournament_TakeCheerRankRewardRequestParameter(List<object> _params)
    {
        return JsonConvert.SerializeObject(MakeRequest<ServerCommon.ArenaTournament.ArenaTournament_TakeCheerRankRewardRequestParameter>());
    }

    private string ReqArenaTournamentRequestJoinRewardInfo(List<object> _params)
    {
        return JsonConvert.SerializeObject(MakeRequest<ServerCommon.ArenaTournament.ArenaTournamentTakeJoinRewardRequestParameter>());
    }

    private string ReqArenaTournamentRequestCheerRewardInfo(List<object> _params)
    {
        return JsonConvert.SerializeObject(MakeRequest<ServerCommon.ArenaTournament.ArenaTournamentTakeCheerRewardRequestParameter>());
    }

    // RuneChange: the rune evolved, the material runes, then the daily-limit flag NetworkConnection appends.
    private string ReqRuneEvolutionRequestInfo(List<object> _params)
    {
        ServerCommon.Runes.RuneEvolution_RequestParameter rp = MakeRequest<ServerCommon.Runes.RuneEvolution_RequestParameter>();
        rp.base_runemanidx = Convert.ToInt64(_params[0]);
        rp.material_manidxlist = (List<long>)_params[1];
        rp.dfevtidx = ManagerCS.Getdfevtidx();
        rp.bProgressDF = ManagerCS.GetbProgressDF();
        rp.bProtocolDailyActiveLimitOn = (bool)_params[2];
        return JsonConvert.SerializeObject(rp);
    }

    private void RevRuneEvolutionResultInfo(string p)
    {
        ServerCommon.Runes.RuneEvolution_ResultParameter result = JsonConvert.DeserializeObject<ServerCommon.Runes.RuneEvolution_ResultParameter>(p);
        SetReceiveFinaceDataToUI(result.finance);
    }

    // SuperAwakenUI: the hero.
    private string ReqHeroSuperAwakeningRequestInfo(List<object> _params)
    {
        HeroSuperAwakening_DoAwakeRequestParameter rp = MakeRequest<HeroSuperAwakening_DoAwakeRequestParameter>();
        rp.heromanidx = Convert.ToInt64(_params[0]);
        rp.dfevtidx = ManagerCS.Getdfevtidx();
        rp.bProgressDF = ManagerCS.GetbProgressDF();
        return JsonConvert.SerializeObject(rp);
    }

    private void RevHeroSuperAwakeningResultInfo(string p)
    {
        HeroSuperAwakening_DoAwakeResultParameter result = JsonConvert.DeserializeObject<HeroSuperAwakening_DoAwakeResultParameter>(p);
        SetReceiveFinaceDataToUI(result.finance);
        SetReceiveMissionDataToUI(result.successMissionList);
    }

    // NewCharactorDetail: hero, skill slot, sale flag, then the daily-limit flag.
    private string SuperPassiveSkill_ImbueRequestInfo(List<object> _params)
    {
        SuperPassiveSkill_ImbueRequestParameter rp = MakeRequest<SuperPassiveSkill_ImbueRequestParameter>();
        rp.heromanidx = Convert.ToInt64(_params[0]);
        rp.skillslot = Convert.ToInt16(_params[1]);
        rp.bSaleBuff = (bool)_params[2];
        rp.dfevtidx = ManagerCS.Getdfevtidx();
        rp.bProgressDF = ManagerCS.GetbProgressDF();
        rp.bProtocolDailyActiveLimitOn = (bool)_params[3];
        return JsonConvert.SerializeObject(rp);
    }

    private void SuperPassiveSkill_ImbueResultInfo(string p)
    {
        SuperPassiveSkill_ImbueResultParameter result = JsonConvert.DeserializeObject<SuperPassiveSkill_ImbueResultParameter>(p);
        SetReceiveFinaceDataToUI(result.finance);
    }

    // NewCharactorDetail: hero, skill slot, the skill kept.
    private string SuperPassiveSkill_ConfirmImbueRequestInfo(List<object> _params)
    {
        SuperPassiveSkill_ConfirmImbueRequestParameter rp = MakeRequest<SuperPassiveSkill_ConfirmImbueRequestParameter>();
        rp.heromanidx = Convert.ToInt64(_params[0]);
        rp.skillslot = Convert.ToInt16(_params[1]);
        rp.PassiveSkillID = Convert.ToInt32(_params[2]);
        return JsonConvert.SerializeObject(rp);
    }

    private void SuperPassiveSkill_ConfirmImbueResultInfo(string p)
    {
        // The reply carries nothing shared; the caller's delegate reads it.
    }

    private string ScenarioAutoClearRequestInfo(List<object> _params)
    {
        return JsonConvert.SerializeObject(MakeRequest<ScenarioAutoClearRequestParameter>());
    }

    private void ScenarioAutoClearResultPram(string p)
    {
        ScenarioAutoClearResultParameter result = JsonConvert.DeserializeObject<ScenarioAutoClearResultParameter>(p);
        SetReceiveMissionDataToUI(result.successMissionList);
    }

    private string ReqRenewalGuideQuest_GetJournalList(List<object> _params)
    {
        return JsonConvert.SerializeObject(MakeRequest<NewGuideQuest_GetJournalListRequestParameter>());
    }

    private void RevRenewalGuideQuest_GetJournalList(string p)
    {
        // The reply carries nothing shared; the caller's delegate reads it.
    }

    // RenewalGuideQuestUpdated: the quest.
    private string ReqRenewalGuideQuest_TakeReward(List<object> _params)
    {
        NewGuideQuest_TakeRewardRequestParameter rp = MakeRequest<NewGuideQuest_TakeRewardRequestParameter>();
        rp.midx = Convert.ToInt32(_params[0]);
        return JsonConvert.SerializeObject(rp);
    }

    private void RevRenewalGuideQuest_TakeReward(string p)
    {
        NewGuideQuest_TakeRewardResultParameter result = JsonConvert.DeserializeObject<NewGuideQuest_TakeRewardResultParameter>(p);
        SetReceiveFinaceDataToUI(result.finance);
    }

    // The quest.
    private string ReqRenewalGuideQuest_GetJournalRequest(List<object> _params)
    {
        NewGuideQuest_GetJournalRequestParameter rp = MakeRequest<NewGuideQuest_GetJournalRequestParameter>();
        rp.midx = Convert.ToInt32(_params[0]);
        return JsonConvert.SerializeObject(rp);
    }

    private void RevRenewalGuideQuest_GetJournalResult(string p)
    {
        // The reply carries nothing shared; the caller's delegate reads it.
    }

    private string ReqLimitGuestUser(List<object> _params)
    {
        return JsonConvert.SerializeObject(MakeRequest<LimitGuestUser_GetRequestParameter>());
    }

    // Popup.EquipOptionChange.cs: the equipment, then the daily-limit flag.
    private string ReqAwakeningEquip_ChangeEffect(List<object> _params)
    {
        AwakeningEquip_ChangeEffectRequestParameter rp = MakeRequest<AwakeningEquip_ChangeEffectRequestParameter>();
        rp.equipmanidx = Convert.ToInt64(_params[0]);
        rp.dfevtidx = ManagerCS.Getdfevtidx();
        rp.bProgressDF = ManagerCS.GetbProgressDF();
        rp.bProtocolDailyActiveLimitOn = (bool)_params[1];
        return JsonConvert.SerializeObject(rp);
    }

    private void RevAwakeningEquip_ChangeEffect(string p)
    {
        AwakeningEquip_ChangeEffectResultParameter result = JsonConvert.DeserializeObject<AwakeningEquip_ChangeEffectResultParameter>(p);
        SetReceiveFinaceDataToUI(result.finance);
    }

    // Popup.EquipOptionChange.cs: the equipment, the effect kept.
    private string ReqAwakeningEquip_ChangeEffectConfirm(List<object> _params)
    {
        AwakeningEquip_ChangeEffectConfirmRequestParameter rp = MakeRequest<AwakeningEquip_ChangeEffectConfirmRequestParameter>();
        rp.equipmanidx = Convert.ToInt64(_params[0]);
        rp.pickitemidx = Convert.ToInt32(_params[1]);
        return JsonConvert.SerializeObject(rp);
    }

    private void RevAwakeningEquip_ChangeEffectConfirm(string p)
    {
        // The reply carries nothing shared; the caller's delegate reads it.
    }
}
