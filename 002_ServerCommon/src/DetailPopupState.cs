/// <summary>
/// None and NONE both equal 0, so either compares equal.
/// </summary>
public enum DetailPopupState
{
    None = 0,
    NONE = 0,
    CharacterDetail = 1,
    PetDetail = 2,
}
