/*
 * Turns the guild tower boss special-buff rows from the raid table into five summed stat bonuses,
 * which other code reads from the public fields. Init fetches the rows for the given difficulty
 * and category, passing a flag set when a tower-rush boss sequence id is recorded. It builds one
 * BuffData per row with up to two OptionData slots. setTowerBossAbilityData then zeroes the totals
 * and adds every option's power into the total for its option type.
 */
using System.Collections.Generic;
using ServerCommon.DataTables;
using UnityEngine;

public class GuildTowerBossSpecialBuffManager
{
    /// <summary>
    /// Values are cast straight from each row's skillidx. Totals are summed only for 1 through Max
    /// (4), so a row with 0 or a larger index stays in the list but adds nothing.
    /// </summary>
    public enum BuffSkillType
    {
        None = 0,
        AllAttackDefIgnore,
        AllAddEffectResist,
        AllAddEffectTimeDown,
        AttackAndMoveSpeed,
        Max = AttackAndMoveSpeed
    }

    /// <summary>
    /// The table's option index is cast to this type, and 0 marks an empty slot that getOptionData
    /// drops. A value above Max is stored, but no case in setOptionDataAbility matches it.
    /// </summary>
    public enum BuffOptionType
    {
        None = 0,
        DefIgnore,
        AddEffectResist,
        AddEffectTimeDown,
        AttackSpeedUp,
        MoveSpeedUp,
        Max = MoveSpeedUp
    }

    /// <summary>
    /// Max (2) sets how many option slots the Init loop reads per row.
    /// </summary>
    public enum OptionIdxType
    {
        None = 0,
        Option1,
        Option2,
        Max = Option2
    }

    public class OptionData
    {
        public BuffOptionType _optionType;
        public float skillPower;
    }

    public class BuffData
    {
        public BuffSkillType _skillType;
        public List<OptionData> optionList = new List<OptionData>();
    }

    private List<BuffData> buffDataList = new List<BuffData>();

    /// <summary>
    /// These totals hold only the result of the latest Init, because initValue zeroes them before
    /// each recompute.
    /// </summary>
    public int OriginalAttackSpeedPersent = 0; // 공격 속도
    public int OriginalMoveSpeedPersent = 0; // 이동 속도
    public int IgnoreEnPower = 0; // 방어력 무시
    public int ResistanceChance = 0; // 스킬 효과 저항 확률 증가
    public float DownSkillTimePersent = 0; // 스킬 효과 시간 감소

    private void initValue()
    {
        OriginalAttackSpeedPersent = 0;
        OriginalMoveSpeedPersent = 0;
        IgnoreEnPower = 0;
        ResistanceChance = 0;
        DownSkillTimePersent = 0;
    }

    public void Init(int _nDifficult,int _nCateId)
    {
        bool bTowerRush = false;
        // A positive boss sequence id is the only thing that sets the rush flag; zero or a
        // negative id keeps the normal lookup.
        if(ManagerCS.instance.GuildTowerRushEndData.bossSeqID > 0)
        {
            bTowerRush = true;
        }

        List<GuildRaidTable.GuildTowerBossSpecialBuffInfo> specialBuffInfolist = ManagerCS.instance.GetGuildTowerBossSpecialBuffList(_nDifficult,_nCateId,bTowerRush);

        // Clearing first keeps rows from an earlier Init out of the new totals.
        buffDataList.Clear();
        for (int i = 0; i < specialBuffInfolist.Count; i++)
        {
            BuffData buffData = new BuffData();

            buffData._skillType = (BuffSkillType)specialBuffInfolist[i].skillidx;
            buffData.optionList.Clear();
            // a runs 0 to 1, and a + 1 selects Option1 and then Option2, so each row reads
            // optionidx with skillPower and then optionidx2 with skillPower2.
            for (int a = 0; a < (int)OptionIdxType.Max; a++)
            {
                OptionData optionData = null;

                switch ((OptionIdxType)(a + 1))
                {
                    case OptionIdxType.Option1:
                        optionData = getOptionData(specialBuffInfolist[i].optionidx, specialBuffInfolist[i].skillPower);
                        break;
                    case OptionIdxType.Option2:
                        optionData = getOptionData(specialBuffInfolist[i].optionidx2, specialBuffInfolist[i].skillPower2);
                        break;
                }

                // An empty slot yields null and is skipped, so optionList ends with zero, one or
                // two entries.
                if (optionData != null)
                {
                    buffData.optionList.Add(optionData);
                }
            }

            buffDataList.Add(buffData);
        }

        setTowerBossAbilityData();
    }

    

    /// <summary>
    /// The index is cast without a range check, and the int power is widened to float.
    /// </summary>
    private OptionData getOptionData(int _optionIdx, int _skillPower)
    {
        if (_optionIdx == 0)
        {
            return null;
        }
        else
        {
            
            OptionData returnData = new OptionData();            
            returnData._optionType = (BuffOptionType)_optionIdx;
            returnData.skillPower = _skillPower;

            return returnData;
        }
    }

    /// <summary>
    /// A linear scan returns the first entry of the type, or null, so a later row with the same
    /// skill type never contributes to the totals.
    /// </summary>
    private BuffData findBuffData(BuffSkillType _type)
    {
        for (int i = 0; i < buffDataList.Count; i++)
        {
            if (buffDataList[i]._skillType == _type)
            {
                return buffDataList[i];
            }
        }

        return null;
    }

    private OptionData findOptionData(BuffData _data, BuffOptionType _type)
    {
        for (int i = 0; i < _data.optionList.Count; i++)
        {
            if (_data.optionList[i]._optionType == _type)
            {
                return _data.optionList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Each option adds to its own option type's total, whatever skill type owns it;
    /// DownSkillTimePersent keeps the float, while the other totals go through an int cast.
    /// </summary>
    private void setOptionDataAbility(OptionData _data)
    {
        switch (_data._optionType)
        {
            case BuffOptionType.DefIgnore:
                IgnoreEnPower += (int)_data.skillPower;
                break;
            case BuffOptionType.AddEffectResist:
                ResistanceChance += (int)_data.skillPower;
                break;
            case BuffOptionType.AddEffectTimeDown:
                DownSkillTimePersent += _data.skillPower;
                break;
            case BuffOptionType.AttackSpeedUp:
                OriginalAttackSpeedPersent += (int)_data.skillPower;
                break;
            case BuffOptionType.MoveSpeedUp:
                OriginalMoveSpeedPersent += (int)_data.skillPower;
                break;
        }
    }

    private void setTowerBossAbilityData()
    {
        // This reset must come first because setOptionDataAbility only adds; without it, a second
        // Init would stack on the previous totals.
        initValue();

        BuffData findData = new BuffData();

        // For example, rows {AllAttackDefIgnore: DefIgnore 10} and {AttackAndMoveSpeed:
        // AttackSpeedUp 5, MoveSpeedUp 3} yield IgnoreEnPower 10, attack speed 5, move speed 3,
        // and 0 for the rest.
        for (int a = 0; a < (int)BuffSkillType.Max; a++)
        {
            findData = findBuffData((BuffSkillType)(a + 1));

            if (findData != null)
            {
                for (int b = 0; b < findData.optionList.Count; b++)
                {
                    setOptionDataAbility(findData.optionList[b]);
                }
            }
        }

        
    }
}
