/*
 * Animates a result-screen gauge and percentage label from zero toward a target value, starting
 * after a short delay. Awake resets the display. Start reads the current level's experience cap
 * from the boss-raid level table. Update drives the animation each frame. For the account role the
 * gauge rises once, to Value_To, with a two-decimal percentage. For other roles it fills whole
 * levels one at a time, playing a sound and showing the level-up marker at each step until
 * RoleLevel_From reaches RoleLevel_To, then rises to Value_To.
 */
using UnityEngine;

public class MoHeroResult : MonoBehaviour {

    public UILabel level;
    public GameObject levelup;

    public UIProgressBar gauge;
    public UILabel ValueLabel;

    public ServerCommon.Enums.BossRaidRoleType RoleType;
    public int RoleLevel_From;
    public int RoleLevel_To;
    public float Value_From;
    public float Value_To;
    public float Value_Max;
    float Value_Cur;
    ServerCommon.DataTables.BossRaidBaseTable.LevelInfo LevelInfo;
    /// <summary>
    /// Multiplies the per-frame step; at 1.0 each rise takes about one second, because each frame
    /// adds the target times deltaTime.
    /// </summary>
    float riseTime = 1.0f;
    /// <summary>
    /// Seconds counted down in Update before any animation begins.
    /// </summary>
    float waitTime = 1f;

    void Awake()
	{
        gauge.value = 0f;

        if (RoleType == ServerCommon.Enums.BossRaidRoleType.BOSS_RAID_ROLE_ACCOUNT)
        {
            // The account role uses two decimals, matching the N2 format used in Update.
            ValueLabel.text = "0.00%";
        }
        else
        {
            ValueLabel.text = "0%";
        }

        if (levelup != null)
        {
            levelup.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () 
	{
        if (level != null)
        {
            level.text = SSLocalization.Format("BossRaidUI", 45, RoleLevel_From);

            // Progress is measured toward the next level, so this reads the row for lv
            // RoleLevel_From + 1; if that row is missing, it falls back to the row for
            // RoleLevel_To.
            LevelInfo = TableManagerCS.instance.BossRaidBaseTable.levellist.Find(row => row.RoleType == RoleType && row.lv == RoleLevel_From + 1);
            
            if (LevelInfo == null)
            {
                LevelInfo = TableManagerCS.instance.BossRaidBaseTable.levellist.Find(row => row.RoleType == RoleType && row.lv == RoleLevel_To);
            }
            Value_Max = LevelInfo.exp;
        }
    }

	// Update is called once per frame
	void Update () 
	{ 
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            return;
        }

        // Prevents division by zero in the ratios below.
        if (Value_Max == 0)
        {
            return;
        }

        if (RoleType == ServerCommon.Enums.BossRaidRoleType.BOSS_RAID_ROLE_ACCOUNT)
        {
            if (Value_Cur < Value_To)
            {
                // The step scales with the target; for example, a Value_To of 500 at 60 fps adds
                // about 8.3 per frame.
                Value_Cur += Value_To * (Time.deltaTime * riseTime);
                ValueLabel.text = ((Value_Cur / Value_Max) * 100).ToString("N2") + "%";

                // Clamps the last frame's overshoot so the label ends exactly on the target.
                if (Value_Cur > Value_To)
                {
                    Value_Cur = Value_To;
                    ValueLabel.text = ((Value_Cur / Value_Max) * 100).ToString("N2") + "%";
                }
            }
            else
                return;
            gauge.value = Value_Cur / Value_Max;
        }
        else
        {
            // While levels remain, each pass fills one whole level's exp. For example, From 3 and
            // To 5 fills level 4, then level 5, before the final partial rise.
            if (RoleLevel_To != RoleLevel_From)
            {
                Value_Max = LevelInfo.exp;

                Value_Cur += Value_Max * (Time.deltaTime * riseTime);
                ValueLabel.text = ((int)((Value_Cur / Value_Max) * 100)).ToString() + "%";

                // On overflow, the level advances, the next row is looked up, and the gauge
                // restarts from zero.
                if (Value_Cur > Value_Max)
                {
                    RoleLevel_From++;
                    
                    LevelInfo = TableManagerCS.instance.BossRaidBaseTable.levellist.Find(row => row.RoleType == RoleType && row.lv == RoleLevel_From + 1);
                    
                    if (LevelInfo == null)
                    {
                        LevelInfo = LevelInfo = TableManagerCS.instance.BossRaidBaseTable.levellist.Find(row => row.RoleType == RoleType && row.lv == RoleLevel_To);
                    }

                    Value_Max = LevelInfo.exp;
                    Value_Cur = 0;
                    ValueLabel.text = "0%";
                    gauge.value = 0f;
                    SoundPlay.instance.Play(2027, SOUND_TYPE.EFFECT_TYPE);

                    levelup.SetActive(true);
                    level.text = SSLocalization.Format("BossRaidUI", 45, RoleLevel_From);
                }
            }
            else
            {
                // Once the levels match, the gauge rises only to Value_To, scaled against the
                // current LevelInfo exp.
                if (Value_Cur < Value_To)
                {
                    Value_Cur += Value_To * (Time.deltaTime * riseTime);
                    ValueLabel.text = ((int)((Value_Cur / Value_Max) * 100)).ToString() + "%";

                    if (Value_Cur > Value_To)
                    {
                        Value_Cur = Value_To;
                        ValueLabel.text = ((int)((Value_Cur / Value_Max) * 100)).ToString() + "%";
                    }
                }
                else
                    return;
            }
            gauge.value = Value_Cur / Value_Max;
        }
	}
}
