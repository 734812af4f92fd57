/// <summary>
/// Effect anchor points; NONE_TYPE is 0 but NONE is 8.
/// </summary>
public enum EFFECT_ROOT_TYPE
{
    NONE_TYPE = 0,
    GROUND_TYPE = 1,
    MIDDLE_TYPE = 2,
    HEAD_TYPE = 3,
    HAT_TYPE = 4,
    BONE_TYPE = 5,
    BONE_HEAD_TYPE = 6,
    HEIGHT_1 = 7,
    NONE = 8,
}
