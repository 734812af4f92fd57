/*
 * Counts CoolTime down once per unscaled second and shows it on TimeLabel in a day, hour or minute
 * format, picked by the largest nonzero unit. Once CoolTime is zero, mCallback is invoked on every
 * frame, and mState is stored but not read in this class.
 */
using System;
using ServerCommon;
using UnityEngine;

public class UpdateFusionEventTimer : MonoBehaviour
{
    public int CoolTime;
    public UILabel TimeLabel;
    public EventDelegate.Callback mCallback;
    public FusionEventState mState;
    private float _tmpCoolTime;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        _tmpCoolTime += Time.unscaledDeltaTime;

        // Only one second is taken per frame, so a frame longer than a second is caught up over
        // the following frames.
        if (_tmpCoolTime > 1)
        {
            if (CoolTime > 0)
            {
                CoolTime -= 1;
            }
            _tmpCoolTime -= 1;
        }

        if (CoolTime > 0)
        {
            var time = new TimeSpan(0, 0, CoolTime);

            string strFormat = string.Empty;

            // TimeSpan.Hours wraps at 24, so 90061 seconds passes days 1 and hours 1.
            if (time.Days > 0)
            {
                strFormat = SSLocalization.Format("mainlobby", 228, time.Days, time.Hours);
            }
            else if (time.Hours > 0)
            {
                strFormat = SSLocalization.Format("mainlobby", 227, time.Hours, time.Minutes);
            }
            else
            {
                strFormat = SSLocalization.Format("mainlobby", 226, time.Minutes, time.Seconds);
            }

            TimeLabel.text = strFormat;
        }
        else
        {
            if (mCallback != null)
            {
                mCallback();
            }
        }
    }
}
