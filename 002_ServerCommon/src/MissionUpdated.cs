using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;

/// <summary>
/// Alarm of the missions a reply reported as done (NetworkCS.MissionData): one line per mission
/// with its title, shown for GameConstraints.MissionAlarmPopupActiveDuration seconds.
/// </summary>
public class MissionUpdated : MonoBehaviour
{
    private List<GameObject> MissionObjectList = new List<GameObject>();

    private static MissionUpdated s_Instance = null;
    public static MissionUpdated instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(MissionUpdated)) as MissionUpdated;
            }
            if (s_Instance == null)
            {
                GameObject tMissionAlarm = new GameObject("MissionUpdated");
                s_Instance = tMissionAlarm.AddComponent<MissionUpdated>();
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Adds one line for each mission of _MissionList found in the mission table (daily missions,
    /// then achievements) and hides them all once the alarm time has passed.
    /// </summary>
    public void Show(List<ServerCommon.Numeric32> _MissionList)
    {
        for (int i = 0; i < _MissionList.Count; i++)
        {
            int _idx = _MissionList[i].value;
            MissionTaskDesc _desc = TableManagerCS.instance.MissionTable.list.Find(row => row.idx == _idx);
            if (_desc == null)
                _desc = TableManagerCS.instance.MissionTable.achievements.Find(row => row.idx == _idx);
            if (_desc == null)
                continue;

            GameObject _line = new GameObject(_idx.ToString());
            _line.transform.parent = this.transform;
            _line.AddComponent<UILabel>().text = _desc.title;
            MissionObjectList.Add(_line);
        }

        this.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideObject(ServerCommon.GameConstraints.MissionAlarmPopupActiveDuration));
    }

    IEnumerator HideObject(float _Second)
    {
        yield return new WaitForSeconds(_Second);

        for (int i = 0; i < MissionObjectList.Count; i++)
            Destroy(MissionObjectList[i]);
        MissionObjectList.Clear();

        this.gameObject.SetActive(false);
    }
}
