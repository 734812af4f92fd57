/*
 * Runs the boss raid ticket purchase flow inside the battle manager and maps retry-request error
 * codes to UI reactions. It also toggles non-targeting on leaders and pets, and fills the two
 * primary skill slots from the hero skill tables. When a retry fails with code 10028,
 * checkOnlyFailMoConnectionNetworkError calls enoughBossRaidTicket. That method stores the
 * matching purchase row in BuyBossRaidTicketDesc and opens a confirm popup whose callback is
 * buyBossRaidTicket, which reads that field again, so the two must run in that order. The plain
 * classes at the end hold per-player, per-unit and per-effect raid data.
 */
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;


public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Groups the effect objects of one boss skill, keyed by skillno; FindMoBossEffectList looks
	/// entries up by that key.
	/// </summary>
	public class MoBossEffect
	{
		public int skillno;
		public GameObject targetEffectObj;
		public GameObject mainEffectObj;
		public GameObject dyingEffectObj;
	}

	/// <summary>
	/// Picks the purchase row whose initcnt equals the next buy count, so each successive purchase
	/// can use a different row. It then shows a confirm popup with the player's balance in the
	/// row's currency and buyBossRaidTicket as the callback.
	/// </summary>
	private void enoughBossRaidTicket()
	{
		BuyBossRaidTicketDesc = TableManagerCS.instance.DirectBuyTable.buybossraidticket.Find(x =>
		{
			return x.initcnt == ManagerCS.instance.BossRaidNextBuyTicketInfo.buycnt;
		});

		// With no matching row, the method logs and shows no popup, and BuyBossRaidTicketDesc is
		// left null.
		if (BuyBossRaidTicketDesc == null)
		{
			Debug.LogError("[Error] BattleManager_MO enoughBossRaidTicket BuyBossRaidTicketDesc is null");
			return;
		}

		// Only Gold, Gems and Ruby produce a popup; any other spend type falls through silently.
		switch (BuyBossRaidTicketDesc.SpendType)
		{
			case RewardType.Gold:

				// When salepercent is above zero, the message also takes defalut_v1 next to
				// spend_v1; otherwise only spend_v1 is shown.
				if (BuyBossRaidTicketDesc.salepercent > 0)
					PopupManager.instance.MakeResOKCLRPopup(PopupType.RESOKCLR, SSLocalization.Format("BossRaidUI", 221, BuyBossRaidTicketDesc.bossraidticket, BuyBossRaidTicketDesc.defalut_v1, BuyBossRaidTicketDesc.spend_v1), BuyBossRaidTicketDesc.SpendType, ManagerCS.instance.MoFinance.gold.ToString(), buyBossRaidTicket);
				else
					PopupManager.instance.MakeResOKCLRPopup(PopupType.RESOKCLR, SSLocalization.Format("BossRaidUI", 234, BuyBossRaidTicketDesc.bossraidticket, BuyBossRaidTicketDesc.spend_v1), BuyBossRaidTicketDesc.SpendType, ManagerCS.instance.MoFinance.gold.ToString(), buyBossRaidTicket);
				break;

			case RewardType.Gems:

				if (BuyBossRaidTicketDesc.salepercent > 0)
					PopupManager.instance.MakeResOKCLRPopup(PopupType.RESOKCLR, SSLocalization.Format("BossRaidUI", 214, BuyBossRaidTicketDesc.bossraidticket, BuyBossRaidTicketDesc.defalut_v1, BuyBossRaidTicketDesc.spend_v1), BuyBossRaidTicketDesc.SpendType, ManagerCS.instance.MoFinance.cash.ToString(), buyBossRaidTicket);
				else
					PopupManager.instance.MakeResOKCLRPopup(PopupType.RESOKCLR, SSLocalization.Format("BossRaidUI", 233, BuyBossRaidTicketDesc.bossraidticket, BuyBossRaidTicketDesc.spend_v1), BuyBossRaidTicketDesc.SpendType, ManagerCS.instance.MoFinance.cash.ToString(), buyBossRaidTicket);
				break;

			case RewardType.Ruby:
				if (BuyBossRaidTicketDesc.salepercent > 0)
					PopupManager.instance.MakeResOKCLRPopup(PopupType.RESOKCLR, SSLocalization.Format("BossRaidUI", 222, BuyBossRaidTicketDesc.bossraidticket, BuyBossRaidTicketDesc.defalut_v1, BuyBossRaidTicketDesc.spend_v1), BuyBossRaidTicketDesc.SpendType, ManagerCS.instance.MoFinance.ruby.ToString(), buyBossRaidTicket);
				else
					PopupManager.instance.MakeResOKCLRPopup(PopupType.RESOKCLR, SSLocalization.Format("BossRaidUI", 235, BuyBossRaidTicketDesc.bossraidticket, BuyBossRaidTicketDesc.spend_v1), BuyBossRaidTicketDesc.SpendType, ManagerCS.instance.MoFinance.ruby.ToString(), buyBossRaidTicket);
				break;
		}
	}

	/// <summary>
	/// Runs as the popup's confirm callback and relies on BuyBossRaidTicketDesc already being set
	/// by enoughBossRaidTicket.
	/// </summary>
	private void buyBossRaidTicket()
	{
		// The flag blocks repeated taps from sending a second purchase request while it is set.
		if (bBuyMoTicketBtn)
			return;

		bBuyMoTicketBtn = true;

		switch (BuyBossRaidTicketDesc.SpendType)
		{
			case RewardType.Gold:
				// The balance check happens on the client before any request. For example, with
				// gold 300 and spend_v1 500, the flag is cleared so the player can try again, a
				// message is shown, and nothing is sent.
				if (ManagerCS.instance.MoFinance.gold < BuyBossRaidTicketDesc.spend_v1)
				{
					bBuyMoTicketBtn = false;

					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 93));
					return;
				}
				break;
			case RewardType.Gems:

				if (ManagerCS.instance.MoFinance.cash < BuyBossRaidTicketDesc.spend_v1)
				{
					bBuyMoTicketBtn = false;

					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 271));
					return;
				}
				break;
			case RewardType.Ruby:

				if (ManagerCS.instance.MoFinance.ruby < BuyBossRaidTicketDesc.spend_v1)
				{
					bBuyMoTicketBtn = false;

					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 95));
					return;
				}
				break;
		}

		// The request goes out with an empty packet. RevDelegate and the NetworkRev coroutine for
		// the same packet type handle the reply.
		packet.Clear();
		NetworkCS.instance.Connect(PacketType.DirectBuyBossRaidTicketRequestParameter, packet, RevDelegate, false);
		StartCoroutine(NetworkRev(PacketType.DirectBuyBossRaidTicketRequestParameter));
	}

	/// <summary>
	/// Returns true when it has handled the error itself, and false when the caller should continue
	/// its normal handling. A result value of 0 is never handled here.
	/// </summary>
	private bool checkOnlyFailMoConnectionNetworkError(RCPacketType _type)
	{
		switch (_type)
		{
			case RCPacketType.TryAgainPlayRequest:
				if (MOConnection.MoConnectionResultValue != 0)
				{
					if (MOConnection.MoConnectionResultValue == 10026) // TA_BOSSRAID_NO_EXIST_BOSSRAID_INFO
					{
						PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(MOConnection.MoConnectionResultValue), () =>
						{
							SelectBossRaidGoLobbyBtn();
							// After the popup is dismissed, the player returns to the lobby and
							// the object named MOConnection is destroyed.
							Destroy(GameObject.Find("MOConnection"));
						});

						return true;
					}

					if (MOConnection.MoConnectionResultValue == 10028) // TA_BOSSRAID_NOT_ENOUGH_CNT_OF_TICKET
					{
						// A ticket shortage turns straight into the purchase offer instead of an
						// error message.
						enoughBossRaidTicket();

						return true;
					}

					// Code 10050 is handled only for TryAgainPlayRequest, where it shows the retry
					// loading state; CheckTryAgainPlayRequest returns false for it.
					if (MOConnection.MoConnectionResultValue == 10050)
					{
						MOResultObject.ActiveTryAgainLoading();
					
						return true;
					}
				}
				break;

			case RCPacketType.CheckTryAgainPlayRequest:
				if (MOConnection.MoConnectionResultValue != 0)
				{
					if (MOConnection.MoConnectionResultValue == 10026) // TA_BOSSRAID_NO_EXIST_BOSSRAID_INFO
					{
						PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(MOConnection.MoConnectionResultValue), () =>
						{
							SelectBossRaidGoLobbyBtn();
							Destroy(GameObject.Find("MOConnection"));
						});

						return true;
					}

					if (MOConnection.MoConnectionResultValue == 10028) // TA_BOSSRAID_NOT_ENOUGH_CNT_OF_TICKET
					{
						enoughBossRaidTicket();

						return true;
					}
				}
				break;
		}

		return false;
	}

	public MoBossEffect FindMoBossEffectList(int _skillno)
	{
		// Returns null when no entry has this skill number.
		return MoBossEffectList.Find(row => row.skillno == _skillno);
	}

	public void AllLeaderNonTarget(bool bTarget)
	{
		// Every leader in LeaderList is expected to carry a LeaderAction component.
		for (int i = 0; i < LeaderList.Count; ++i)
		{
			var comp = LeaderList[i].GetComponent<LeaderAction>();
			comp.Leader_MO_DungeonBoss_NonTarget(bTarget);
		}
	}

	public void AllPetNonTarget(bool bTarget)
	{
		// Only units saved with the PC_Pet category are affected.
		var findList = MoSaveDataList.FindAll(row => (row.unitType == UnitCategory.PC_Pet));

		for (int i = 0; i < findList.Count; ++i)
		{
			var comp = findList[i].MoPlayObject.GetComponent<SupporterAction>();
			comp.Pet_MO_DungeonBoss_NonTarget(bTarget);
		}
	}

	/// <summary>
	/// Fills the two slots by the same rules. A skill id of 0, or a failed table lookup, resets the
	/// slot. Option idx 40 gives INSTANTLY_HEAL_TYPE, 41 gives TICK_HEAL_TYPE, and any other idx
	/// gives ATTACK_SKILL_TYPE; for example, idx 41 sets TICK_HEAL_TYPE. If the option comes back
	/// null, SkillType keeps its previous value.
	/// </summary>
	private void SetPrimaryAndPrimary2Data(CombatUnitAbilities _Abilities, ref PlayersData _PlayersData)
	{
		SkillDesc skilldesc = null;
		SkillOptionDesc opt = null;

		if (0 == _Abilities.skillprimary)
		{
			_PlayersData.PrimarySkillData.ResetPrimarySkillData();
		}
		else
		{
			//일반스킬 주스킬, 서브스킬 정보 만들기
			bool bRet = TableManagerCS.instance.SkillPrimaryHeroTable.Find(_Abilities.skillprimary, ref skilldesc, ref opt);

			if (bRet)
			{
				if (opt != null)
				{
					if (40 == opt.idx)
					{
						_PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
					}
					else if (41 == opt.idx)
					{
						_PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
					}
					else
					{
						_PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
					}
				}

				if (skilldesc != null)
				{
					_PlayersData.PrimarySkillData.SetSkillDesc(skilldesc);
				}
			}
			else
			{
				_PlayersData.PrimarySkillData.ResetPrimarySkillData();
			}
		}


		// The second slot reuses the skilldesc and opt locals from the first lookup and passes
		// them by ref to the second table.
		if (0 == _Abilities.skillprimary2)
		{
			_PlayersData.PrimarySkillData2.ResetPrimarySkillData2();
		}
		else
		{
			//일반스킬 주스킬, 서브스킬 정보 만들기
			bool bRet = TableManagerCS.instance.SkillPrimaryHeroTable2.Find(_Abilities.skillprimary2, ref skilldesc, ref opt);

			if (bRet)
			{
				if (opt != null)
				{
					if (40 == opt.idx)
					{
						_PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
					}
					else if (41 == opt.idx)
					{
						_PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
					}
					else
					{
						_PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
					}
				}

				if (skilldesc != null)
				{
					_PlayersData.PrimarySkillData2.SetSkillDesc(skilldesc);
				}
			}
			else
			{
				_PlayersData.PrimarySkillData2.ResetPrimarySkillData2();
			}
		}
	}
}


/// <summary>
/// Holds one raid participant's account, unit, display and role data, together with its connection
/// state.
/// </summary>
public class MoUserData
{
	public long accidx;
	public int cu_id;
	public int heroidx;
	public string nickname;
	public int costumeidx;
	public int maxhp;
	public bool bMaster;
	public BossRaidRoleType role;

	public MoPlayerConnectState MoPlayerConnectState;
}

/// <summary>
/// Links a spawned unit object to its account and unit category; AllPetNonTarget filters on
/// unitType.
/// </summary>
public class MoSaveData
{
	public long accidx;
	// every unit (leader, supporter, pet) is saved with the account that brings it
	public long LeaderAccidx { get { return accidx; } }
	public int cu_id;
	public UnitCategory unitType;
	public GameObject MoPlayObject;
}

/// <summary>
/// Holds one unit's spawned effect objects with a start time, an end time and a position.
/// </summary>
public class MoEffectData
{
	public int cu_id;
	public List<GameObject> effectList = new List<GameObject>();
	public float startTime;
	public float endTime;
	public Vector3 eff_Pos = new Vector3();
}
