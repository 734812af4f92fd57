/*
 * Holds one boss raid role ability record as four public fields.
 */
using ServerCommon.Enums;

public class BossRaidRoleAbilityInfo
{
    #region 协议参数
    public int idx;
    public BossRaidApplyType applyType;
    public BossRaidRoleType roleType;
    public int levelidx;
    #endregion
}
