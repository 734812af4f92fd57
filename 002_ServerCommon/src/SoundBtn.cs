/*
 * Plays an effect sound when this object is pressed. Start looks up a UIToggle on the same object
 * and records its kind, and OnPress then plays clip audioClipNum on press-down, but not while that
 * toggle is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundBtn : MonoBehaviour
{
    [SerializeField]
    private int audioClipNum = 2024;

    private enum ButtonType
    {
        None,
        UIButton,
        UIToggle,
        UIEventTrigger
    }

    private ButtonType buttonType;
    private UIToggle uiTg;

    private void Start()
    {
        Init<UIToggle>();
    }
    private void Init<T>()
    {
        switch (typeof(T).ToString())
        {
            case("UIToggle"):
                uiTg = GetComponent<UIToggle>();
                InitButtonType(uiTg);
                break;
            default:
                Debug.LogError("이것이 나오면 안됨.");
                break;
        }
    }
    #region Play
    private void InitButtonType(object obj)
    {
        if (obj != null)
        {
            // Maps the component's runtime type name to a ButtonType member; Enum.Parse throws if
            // the name matches no member.
            buttonType = (ButtonType)System.Enum.Parse(typeof(ButtonType), obj.GetType().ToString());
            if (!System.Enum.IsDefined(typeof(ButtonType), buttonType))
            {
                Debug.LogError("이것이 나오면 안됨.");
            }
        }
    }
    static Dictionary<string, int> dbp;
    #endregion
    void OnPress(bool isPress)
    {
        if (!isPress) return;
        // A toggle whose value is already true stays silent, while an object without a UIToggle
        // plays on every press.
        if (uiTg != null && uiTg.value) return;

        SoundPlay.instance.Play(audioClipNum, SOUND_TYPE.EFFECT_TYPE, 0f);
    }
}
