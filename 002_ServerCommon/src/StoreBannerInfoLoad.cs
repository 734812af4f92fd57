/*
 * Keeps one RecommandInfo on a GameObject, stored by SetStoreBannerInfo and returned unchanged by
 * GetStoreBannerInfo.
 */
using UnityEngine;

using ServerCommon;
using static ServerCommon.DataTables.ShopExTable;

public class StoreBannerInfoLoad : MonoBehaviour 
{
    RecommandInfo StoreBannerInfoLoadInfo;

    public RecommandInfo GetStoreBannerInfo()
    {
        return StoreBannerInfoLoadInfo;
    }

    public void SetStoreBannerInfo(RecommandInfo _info)
    {
        StoreBannerInfoLoadInfo = _info;
    }
}
