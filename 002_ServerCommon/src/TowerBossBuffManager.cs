/*
 * Turns a caller-supplied list of tower-rush buff rows into five summed stat bonuses exposed as
 * public fields. Init rebuilds the internal BuffData list from the rows, keeping up to two options
 * per row. setTowerBossAbilityData then zeroes the totals and adds each option's power into the
 * total for its option type. The result depends only on the list passed to the latest Init.
 */
using System.Collections.Generic;

public class TowerBossBuffManager {
    /// <summary>
    /// Cast from each row's skillIdx. Only 1 through Max (4) are looked up when summing, so rows
    /// with other values add nothing.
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
    /// Cast from optionIdx or optionIdx2, where 0 means an empty slot. A value above Max matches no
    /// case when summing.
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

    /// <summary>
    /// Rebuilt in list order by each Init and read only through findBuffData.
    /// </summary>
    private List<BuffData> buffDataList = new List<BuffData>();

    /// <summary>
    /// These totals are recomputed from zero on every Init.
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

    public void Init(List<ServerCommon.DataTables.TowerRushTable.BuffInfo> _list)
    {
        // A null _list throws at _list.Count after this Clear, so the fields keep the previous
        // totals.
        buffDataList.Clear();
        for(int i=0; i<_list.Count; i++)
        {
            BuffData buffData = new BuffData();

            buffData._skillType = (BuffSkillType)_list[i].skillIdx;
            buffData.optionList.Clear();
            // a + 1 walks Option1 and then Option2, pairing optionIdx with skillPower and
            // optionIdx2 with skillPower2.
            for(int a=0; a<(int)OptionIdxType.Max; a++)
            {
                OptionData optionData = null;

                switch((OptionIdxType)(a+1))
                {
                    case OptionIdxType.Option1:
                        optionData = getOptionData(_list[i].optionIdx, _list[i].skillPower);
                        break;
                    case OptionIdxType.Option2:
                        optionData = getOptionData(_list[i].optionIdx2, _list[i].skillPower2);
                        break;
                }

                // Empty slots return null and are skipped, so a row may end with no options.
                if(optionData != null)
                {
                    buffData.optionList.Add(optionData);
                }
            }

            buffDataList.Add(buffData);
        }

        setTowerBossAbilityData();
    }

    /// <summary>
    /// A zero index means no option; any other index is cast unchecked, and the int power is stored
    /// as float.
    /// </summary>
    private OptionData getOptionData(int _optionIdx, int _skillPower)
    {
        if(_optionIdx == 0)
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
    /// Returns the first entry with that skill type or null, so duplicate skill types after the
    /// first are never summed.
    /// </summary>
    private BuffData findBuffData(BuffSkillType _type)
    {
        for(int i=0; i<buffDataList.Count; i++)
        {
            if(buffDataList[i]._skillType == _type)
            {
                return buffDataList[i];
            }
        }

        return null;
    }

    private OptionData findOptionData(BuffData _data, BuffOptionType _type)
    {
        for(int i=0; i<_data.optionList.Count; i++)
        {
            if(_data.optionList[i]._optionType == _type)
            {
                return _data.optionList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The option type alone picks the target total. The int casts apply to the integer totals, and
    /// DownSkillTimePersent accumulates the float.
    /// </summary>
    private void setOptionDataAbility(OptionData _data)
    {
        switch(_data._optionType)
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
        // The reset is required because summing uses +=; without it, totals would grow on every
        // Init.
        initValue();

        BuffData findData = new BuffData();

        // For example, rows {AllAddEffectResist: AddEffectResist 20} and {AllAddEffectTimeDown:
        // AddEffectTimeDown 15} give ResistanceChance 20 and DownSkillTimePersent 15.
        for(int a=0; a<(int)BuffSkillType.Max; a++)
        {
            findData = findBuffData((BuffSkillType)(a + 1));

            if(findData != null)
            {
                for(int b=0; b<findData.optionList.Count; b++)
                {
                    setOptionDataAbility(findData.optionList[b]);
                }
            }            
        }
        
    }
}
