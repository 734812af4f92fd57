/// <summary>
/// Login states numbered 0 to 3: None, Login, MakeNickName and Error.
/// </summary>
public enum Login_State
{
    None = 0,
    Login = 1,
    MakeNickName = 2,
    Error = 3,
}
