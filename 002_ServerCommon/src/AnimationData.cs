using UnityEngine;

/// <summary>
/// One motion of a unit, set on its prefab: the clip and how it is played, plus the effects,
/// sounds, moves and messages that go off at set times while it plays. The units keep the play
/// time in AnimationStartTime and the flags of each entry.
/// </summary>
public class AnimationData : MonoBehaviour
{
    [System.Serializable]
    public class ActionInfoData
    {
        public ATTACK_MOTION_TYPE AttackMotionType;
        public float AttackCancelTime;
        public bool IsInvensible;
        public bool IsScaleUp;
        public float ScaleUpSize;
        public float ScaleUpTime;
    }

    public string Animation_Name;
    public WrapMode Animation_Wrap;
    public bool CrossFade_Mode;
    public bool IsAttackType;
    public bool IsHideType;
    public ActionInfoData ActionInfo = new ActionInfoData();

    public AnimationEffectData[] EffectSetting = new AnimationEffectData[0];
    public SoundData[] SoundSetting = new SoundData[0];
    public AnimationMoveData[] MoveSetting = new AnimationMoveData[0];
    public SendMessageMethod[] SendMsgList = new SendMessageMethod[0];

    [HideInInspector]
    public float AnimationStartTime;
    [HideInInspector]
    public Vector3 MoveStartPosition;
}
