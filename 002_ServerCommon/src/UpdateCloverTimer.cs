/*
 * Counts CoolTime down in whole seconds and shows the "gift" child as either waiting or ready.
 * Elapsed time comes from Time.unscaledDeltaTime, so the countdown keeps running even when
 * Time.timeScale is 0. While time remains, the label shows only the largest non-zero unit. At
 * zero, the sprite is shown and mCallback is bound to the button.
 */
using UnityEngine;
using System;
using ServerCommon;

public class UpdateCloverTimer : MonoBehaviour
{
    public int CoolTime = 0;
    private float _tmpCoolTime;
    
    public EventDelegate.Callback mCallback;

	void Start ()
    {
    
	}
	
	// Update is called once per frame
	void Update ()
    {
        _tmpCoolTime += Time.unscaledDeltaTime;

        // At most one second is taken off per frame. The leftover fraction is kept so that partial
        // seconds carry over to the next frame.
        if (_tmpCoolTime > 1.0f)
        {
            if (CoolTime > 0)
            {
                CoolTime--;
            }

            _tmpCoolTime -= 1.0f;
        }

	    if(CoolTime > 0)
        {
            transform.FindChild("gift").GetComponent<UISprite>().color = DefineClass.getColor(121, 128, 104);
            transform.FindChild("gift").GetComponent<UIButton>().defaultColor = DefineClass.getColor(121, 128, 104);
            transform.FindChild("gift/Label").gameObject.SetActive(true);
            transform.FindChild("gift/Sprite").gameObject.SetActive(false);

            TimeSpan tmpTime = new TimeSpan(0, 0, CoolTime);
            string text = string.Empty;
            // Only the largest unit is shown. For example, 3700 seconds has Hours 1 and shows the
            // hours text with 1, while 90000 seconds shows the days text with 1.
            if (tmpTime.Days > 0)
            {
                text = string.Format(SSLocalization.Get("friendManagement", 45), tmpTime.Days);
            }
            else if (tmpTime.Hours > 0)
            {
                text = string.Format(SSLocalization.Get("friendManagement", 12), tmpTime.Hours);
            }
            else if (tmpTime.Minutes > 0)
            {
                text = string.Format(SSLocalization.Get("friendManagement", 13), tmpTime.Minutes);
            }
            else
            {
                text = string.Format(SSLocalization.Get("friendManagement", 46), tmpTime.Seconds);
            }

            transform.FindChild("gift/Label").GetComponent<UILabel>().text = text;
        }
        else
        {
            transform.FindChild("gift").GetComponent<UIButton>().defaultColor = DefineClass.getColor(203, 236, 129);
            transform.FindChild("gift/Label").gameObject.SetActive(false);
            transform.FindChild("gift/Sprite").gameObject.SetActive(true);
                        
            UIButton button = transform.FindChild("gift").GetComponent<UIButton>();

            // EventDelegate.Set replaces the onClick list with mCallback, and this runs every
            // frame while CoolTime is 0.
            EventDelegate.Set(button.onClick, mCallback);
        }
	}
}
