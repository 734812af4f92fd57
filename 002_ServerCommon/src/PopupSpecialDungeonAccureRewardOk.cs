using System;
using System.Collections.Generic;
using ServerCommon.DataTables;
using UnityEngine;
using ServerCommon;

using GameTable = ServerCommon.DataTables;

/// <summary>
/// Popupspecialdungeonaccurerewardok에 사용되는 클래스.
/// </summary>
public class PopupSpecialDungeonAccureRewardOk : MonoBehaviour
{
	/// <summary>
    /// The icon.
    /// </summary>
    public Transform Icon;

    private Popup popup;
    private UIController _uiContoller;

    /// <summary>
    /// Awake 이벤트 처리.
    /// </summary>
    void Awake()
    {
        // Requires a scene object named "UIObject" carrying a UIController, otherwise Find returns
        // null and this line throws.
        _uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
    }

    /// <summary>
    /// Init 이벤트 처리.
    /// </summary>
    public void Init(Popup _popup, List<RewardValueDesc> _list)
    {
        popup = _popup;
        setUI(_list);
    }

    /// <summary>
    /// setting 이벤트 처리.
    /// </summary>
    private void setUI(List<RewardValueDesc> _list)
    {
        // Only the first non-null entry of the list is shown; an empty list leaves the icon
        // untouched.
        if (_list.Count <= 0)
        {
            return;
        }

        RewardValueDesc rewardInfo = null;
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i] != null)
            {
                rewardInfo = _list[i];
                break;
            }
        }

        string strLabel = string.Empty;
        string strName = string.Empty;
        
        // The name and label outputs are filled by SetRewardIcon but not used here; only the icon
        // transform is drawn.
        ManagerCS.instance.SetRewardIcon(Icon, ref strName, ref strLabel , rewardInfo.type, rewardInfo.v1, rewardInfo.v2, rewardInfo.v3);
    }

    /// <summary>
    /// Select확인 이벤트 처리.
    /// </summary>
    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }
}
