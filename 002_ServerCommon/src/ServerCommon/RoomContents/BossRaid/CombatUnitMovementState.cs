namespace ServerCommon.RoomContents.BossRaid
{
    /// <summary>
    /// 전투 유닛의 이동 상태를 나타냅니다.
    /// </summary>
    public enum CombatUnitMovementState
    {
        /// <summary>
        /// Stop is 0, so a default or unset value reads as stopped.
        /// </summary>
        Stop,
        Move
    }
}
