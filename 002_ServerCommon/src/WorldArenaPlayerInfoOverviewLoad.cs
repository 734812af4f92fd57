/*
 * Attaches one WorldArenaPlayerInfoOverview to a GameObject for later reads.
 * SetWorldArenaMatchNodeDesc replaces the stored value, and GetWorldArenaPlayerInfoOverview
 * returns it.
 */
using ServerCommon.WorldArena;
using UnityEngine;

public class WorldArenaPlayerInfoOverviewLoad : MonoBehaviour
{
    private WorldArenaPlayerInfoOverview WorldArenaPlayerInfoOverview;

    public WorldArenaPlayerInfoOverview GetWorldArenaPlayerInfoOverview()
    {
        return WorldArenaPlayerInfoOverview;
    }

    public void SetWorldArenaMatchNodeDesc(WorldArenaPlayerInfoOverview _node)
    {
        WorldArenaPlayerInfoOverview = _node;
    }
}
