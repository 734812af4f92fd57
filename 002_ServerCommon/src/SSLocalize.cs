using UnityEngine;

/// <summary>
/// Localize widget should be used on labels, sprites, or other widgets that need localization.
/// </summary>
[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class SSLocalize : MonoBehaviour
{
    public string LocalFileName;
    public string key;

    bool mStarted = false;

    /// <summary>
    /// Localize the widget on enable, but only if it has been started already.
    /// </summary>

    void OnEnable () { if (mStarted) OnLocalize(); }

    /// <summary>
    /// Localize the widget on start.
    /// </summary>

    void Start ()
    {
        mStarted = true;
        OnLocalize();
    }

    /// <summary>
    /// This function is called by the Localization manager via a broadcast SendMessage.
    /// </summary>

    void OnLocalize ()
    {
        // If no localization key has been specified, use the label's text as the key
        if (string.IsNullOrEmpty(key))
        {
            UILabel lbl = GetComponent<UILabel>();
            // The label text is stored as the key, so later runs look up the same key instead of
            // the already localized text.
            if (lbl != null) key = lbl.text;
        }

        // If we still don't have a key, leave the value as blank
        if (!string.IsNullOrEmpty(key)) value = SSLocalization.Get(LocalFileName,key);
        // Disabling after each run lets a later re-enable fire OnEnable, which localizes again
        // once Start has run.
        enabled = false;
    }

    /// <summary>
    /// Immediately set the localized value.
    /// </summary>

    public string value
    {
        set
        {
            // A null or empty lookup result leaves the widget unchanged.
            if (!string.IsNullOrEmpty(value))
            {
                UIWidget wid = GetComponent<UIWidget>();

                UILabel lbl = wid as UILabel;
                UISprite sp = wid as UISprite;
                UIButton btn = GetComponent<UIButton>();

                if (lbl != null)
                {
                    // If this is a label used by input, we should localize its default value instead
                    UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

                    // If this label belongs to an input, the value becomes the input's default
                    // text instead of the label text.
                    if (input != null && input.label == lbl)
                        input.defaultText = value;
                    else lbl.text = value;
                }
                else if (sp != null)
                {
                    // For sprites the value is a sprite name, and the sprite is resized to its
                    // native pixel size.
                    sp.spriteName = value;
                    sp.MakePixelPerfect();
                }

                // A UIButton on the same object also takes the value as its normal sprite,
                // whatever the widget type is.
                if (btn != null) btn.normalSprite = value;
            }
        }
    }
}
