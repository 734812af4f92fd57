/// <summary>
/// Sound numbers the shop plays by name through SoundPlay.Play((int)...).
/// </summary>
public enum eSFX_DataVariable
{
    // The pick effect on the shop's pick popup; RenewalStoreUI.BuyUpdates.cs plays the same number there.
    ShopPickEffect = 2029,
}
