using UnityEngine;
using System.Collections.Generic;
using ServerCommon;

/// <summary>
/// The five doors of the guild tower's and the twisted dungeon's gate: each door's state (the leader
/// walking up to, into or away from it), its colour, the arrow on the door cleared before and the
/// locks on the doors tried before.
/// </summary>
public class DevilGate : MonoBehaviour
{
    public GameObject[] Doors = new GameObject[5];

    public GateState[] DoorState = new GateState[5];

    public Color DoorColor = Color.white;

    public int ArrowDoor = 0;

    public List<int> LockDoors = new List<int>();

    public void CreateGate()
    {
        for (int i = 0; i < DoorState.Length; i++)
        {
            DoorState[i] = GateState.STAY;

            if (Doors[i] != null)
            {
                Doors[i].SetActive(true);
            }
        }
    }

    public void SetDoorColor(Color _color)
    {
        DoorColor = _color;
    }

    // _door: the door number, from 1
    public void SetDoorArrow(int _door)
    {
        ArrowDoor = _door;
    }

    public void SetDoorLock(List<Numeric32> _doors)
    {
        LockDoors.Clear();
        for (int i = 0; i < _doors.Count; i++)
        {
            LockDoors.Add(_doors[i].value);
        }
    }

    public void OpenGate(GameObject _door, GateState _state)
    {
        for (int i = 0; i < Doors.Length; i++)
        {
            if (Doors[i] == _door)
            {
                if (LockDoors.Contains(i + 1) && _state == GateState.ENTER)
                {
                    return;
                }

                DoorState[i] = _state;
                return;
            }
        }
    }

    // a door not locked, picked at random, for the automatic leader to walk to
    public Vector3 RandomSelectDoor()
    {
        List<int> open = new List<int>();
        for (int i = 0; i < Doors.Length; i++)
        {
            if (Doors[i] != null && LockDoors.Contains(i + 1) == false)
            {
                open.Add(i);
            }
        }

        if (open.Count == 0)
        {
            return transform.position;
        }

        return Doors[open[Random.Range(0, open.Count)]].transform.position;
    }
}
