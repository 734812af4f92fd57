/// <summary>
/// Guild war screen modes: Default (0, the unset value) or Boss.
/// </summary>
public enum GuildWarUIMainState
{
    Default = 0,
    Boss = 1,
}
