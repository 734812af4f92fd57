using ServerCommon.TowerRush;
using UnityEngine;

/// <summary>
/// Holds the tower friend entry shown by this list item; nothing here reads it.
/// </summary>
public class TowerFriendList : MonoBehaviour
{
    public TowerRushFriendDesc iconData;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
