/*
 * Attaches one WorldArenaCombatHistoryNode to a GameObject: the setter replaces the stored node
 * and the getter returns whatever was last set.
 */
using ServerCommon.WorldArena;
using UnityEngine;

public class WorldArenaRecordLoad : MonoBehaviour
{
    private WorldArenaCombatHistoryNode WorldArenaCombatHistoryNode;

    public WorldArenaCombatHistoryNode GetWorldArenaCombatHistoryNode()
    {
        return WorldArenaCombatHistoryNode;
    }

    public void SetWorldArenaCombatHistoryNode(WorldArenaCombatHistoryNode _node)
    {
        WorldArenaCombatHistoryNode = _node;
    }
}
