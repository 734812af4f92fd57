/// <summary>
/// Card state; isNext is 0, so an unset eCardState field reads as isNext.
/// </summary>
public enum eCardState
{
    isNext = 0,
}
