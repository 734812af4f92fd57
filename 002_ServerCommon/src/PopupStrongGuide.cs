using UnityEngine;
using ServerCommon.DataTables;
using ServerCommon;
using Newtonsoft.Json;

using GameTable = ServerCommon.DataTables;

/// <summary>
/// 팝업스트롱가이드에 사용하는 클래스.
/// </summary>
public class PopupStrongGuide : MonoBehaviour {

    /// <summary>
    /// 오픈영웅가이드 팝업 호출.
    /// </summary>
    public void OpenHeroGuide()
    {
        // Each guide button opens the power-up guide of its kind, passing 0 as the second
        // argument.
        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.HERO, 0);
    }

    /// <summary>
    /// 오픈장비가이드 팝업 호출.
    /// </summary>
    public void OpenEquipGuide()
    {
        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.EQUIP, 0);
    }

    /// <summary>
    /// 오픈펫가이드 팝업 호출.
    /// </summary>
    public void OpenPetGuide()
    {
        PopupManager.instance.MakeStrongGuidePopup(GuidePopType.PET, 0);
    }
}
