/// <summary>
/// Awakening cost kinds; ReImbue is 0, so an unset field reads ReImbue.
/// </summary>
public enum EAwakeningCostType
{
    ReImbue = 0,
}
