/*
 * Attaches one WorldArenaMatchNodeDesc to a GameObject: the setter replaces the stored value and
 * the getter returns it unchanged.
 */
using ServerCommon.WorldArena;
using UnityEngine;

public class WorldArenaMatchNodeLoad : MonoBehaviour
{
    private WorldArenaMatchNodeDesc WorldArenaMatchNodeDesc;

    public WorldArenaMatchNodeDesc GetWorldArenaMatchNodeDesc()
    {
        return WorldArenaMatchNodeDesc;
    }

    public void SetWorldArenaMatchNodeDesc(WorldArenaMatchNodeDesc _node)
    {
        WorldArenaMatchNodeDesc = _node;
    }
}
