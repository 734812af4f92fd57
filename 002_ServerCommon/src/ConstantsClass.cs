using UnityEngine;

public static class ConstantsClass {

    // 리더보드 ids
#if UNITY_ANDROID 
    public const string leaderboard___ = "LEADERBOARD_ID_PLACEHOLDER";
#elif UNITY_IPHONE
    public const string leaderboard___ = "IOS_LEADERBOARD_ID_PLACEHOLDER";
#endif
    public const string achievement__5__ = "ACHIEVEMENT_5_ID_PLACEHOLDER";
    public const string achievement__6__ = "ACHIEVEMENT_6_ID_PLACEHOLDER";

    //이벤트,업적,로그 id들
    public const string event___ = "EVENT_ID_PLACEHOLDER_1";
    public const string event__ = "EVENT_ID_PLACEHOLDER_2";

    public const string achievement__ = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    public const string achievement_6___ = "ACHIEVEMENT_ID_PLACEHOLDER_2";
    public const string quest__ = "QUEST_ID_PLACEHOLDER_1";
    public const string achievement____ = "ACHIEVEMENT_ID_PLACEHOLDER_3";

    //업적, 업적증가, 퀘스트
    public const string achievement___ = "ACHIEVEMENT_ID_PLACEHOLDER_4";
    public const string quest___ = "QUEST_ID_PLACEHOLDER_2";
}
