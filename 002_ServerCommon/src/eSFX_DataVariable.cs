/// <summary>
/// Sound numbers of effects named by what they go with; SoundPlay takes them as ints.
/// </summary>
public enum eSFX_DataVariable
{
    ShopPickEffect = 0,
}
