/// <summary>
/// Four sound entries numbered 0 to 3; an unset eSoundTable reads as PopupRewardEquip.
/// </summary>
public enum eSoundTable
{
    PopupRewardEquip = 0,
    PopupRewardPet = 1,
    PopupRewardPet2 = 2,
    SpecialProductHeroesIconTouch = 3,
}
