public enum AssetType
{
    LDHEROIMAGE_GLOBAL = 0,
}
