#if DEV || UNITY_EDITOR
#else
using UnityEngine;
#endif

namespace ServerCommon {
public enum MonsterType
{
    Normal = 0,
    Rare = 1,
    Unique = 2,
    Boss = 3,
}
}
