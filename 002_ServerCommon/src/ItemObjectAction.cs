using UnityEngine;
using ServerCommon.SpecialDungeon;

/// <summary>
/// A coin or item dropped in the battle (by a monster, a goblin or a box). After WaitTime seconds it
/// flies to the leader at MoveSpeed and is taken once it is within its pick-up range
/// (_PositionRange plus PickUpDistance): gold goes to the battle's pending gold, an item to the
/// battle's list of items taken. Without a leader it is taken where it lies.
/// </summary>
public class ItemObjectAction : MonoBehaviour
{
    public float WaitTime = 0.5f;
    public float MoveSpeed = 10.0f;
    public float PickUpDistance = 0.5f;

    BattleManager pBattleManager;
    float PositionRange;
    ServerCommon.RewardType RewardType;
    int RewardValue;
    int RewardGold;
    bool IsGoblin;
    TwistDungeonSlayMonsterInfo TwistDropMonsterInfo;
    int RewardCount;

    bool IsInit = false;
    bool IsGain = false;
    float fElapsed = 0.0f;

    public void InitItemObject(BattleManager _BattleManager, float _PositionRange, ServerCommon.RewardType _RewardType, int _RewardValue, int _Gold, bool _IsGoblin, TwistDungeonSlayMonsterInfo _TwistDropMonsterInfo, int _RewardCount)
    {
        pBattleManager = _BattleManager;
        PositionRange = _PositionRange;
        RewardType = _RewardType;
        RewardValue = _RewardValue;
        RewardGold = _Gold;
        IsGoblin = _IsGoblin;
        TwistDropMonsterInfo = _TwistDropMonsterInfo;
        RewardCount = _RewardCount;

        IsInit = true;
        IsGain = false;
        fElapsed = 0.0f;
    }

    void Update()
    {
        if (IsInit == false || IsGain)
        {
            return;
        }

        fElapsed += Time.deltaTime;
        if (fElapsed < WaitTime)
        {
            return;
        }

        GameObject leader = ManagerCS.instance.LeaderObject;
        if (leader == null)
        {
            GainItem();
            return;
        }

        Vector3 target = leader.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, target, MoveSpeed * Time.deltaTime);

        if (Vector3.Distance(transform.position, target) <= PositionRange + PickUpDistance)
        {
            GainItem();
        }
    }

    void GainItem()
    {
        IsGain = true;

        if (pBattleManager != null)
        {
            if (RewardType == ServerCommon.RewardType.Gold)
            {
                pBattleManager.SetGainGold(RewardGold);
            }
            else
            {
                sItemReward item = new sItemReward();
                item.ItemRewardType = RewardType;
                item.ItemRewardValue = RewardValue;
                item.ItemRewardCount = RewardCount > 0 ? RewardCount : 1;
                pBattleManager.GetItemList.Add(item);
            }
        }

        Destroy(gameObject);
    }
}
