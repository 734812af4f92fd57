/// <summary>
/// AwakenEquipData.skilltype: option type 1 is a trouble, 2 a buff, 3 bonus damage.
/// </summary>
public enum SECONDARYSKILL_TYPE
{
    TROUBLE_TYPE = 1,
    BUFF_TYPE = 2,
    BONUSDMG_TYPE = 3,
}
