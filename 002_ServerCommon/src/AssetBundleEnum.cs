/// <summary>
/// Indexes of ManagerCS.Asset_Datas, the same as ASSET_TYPE.ASSET_ICON_128 and ASSET_ICON_ITEM.
/// </summary>
public enum AssetBundleEnum
{
    ICON = 0,
    ITEM = 1,
}
