/// <summary>
/// Same numbers as RewardGrade (Master 1 to C 7): the server's rewardIdx is cast to it.
/// </summary>
public enum GuildTowerRewardGrade
{
    Master = 1,
    SSS = 2,
    SS = 3,
    S = 4,
    A = 5,
    B = 6,
    C = 7,
}
