/*
 * Counts CoolTime down one second at a time on unscaled frame time, so a timeScale of zero does
 * not stop it, and shows the result on TimeLabel. mState picks the text key: InEvent, BeforeStart
 * and any other state each have their own keys for the hour and minute forms. Once CoolTime is
 * zero, mCallback runs on every frame.
 */
using System;
using ServerCommon;
using UnityEngine;

public class UpdateFusionEventTimer2 : MonoBehaviour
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
        // _tmpCoolTime carries the fraction of a second between frames, and subtracting 1 instead
        // of zeroing it keeps the leftover so the ticks do not drift.
        _tmpCoolTime += Time.unscaledDeltaTime;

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

            // Hours include whole days, so 90061 seconds shows 25 hours 1 minute; TotalHours does
            // not wrap at 24.
            if ((int)time.TotalHours > 0)
            {
                if (mState == FusionEventState.InEvent)
                {
                    strFormat = SSLocalization.Format("mainlobby", 182, (int)time.TotalHours, time.Minutes);
                }
                else if (mState == FusionEventState.BeforeStart)
                {
                    strFormat = SSLocalization.Format("mainlobby", 181, (int)time.TotalHours, time.Minutes);
                }
                else
                {
                    strFormat = SSLocalization.Format("mainlobby", 188, (int)time.TotalHours, time.Minutes);
                }
            }
            else
            {
                // Under an hour, minutes and seconds are shown, so 125 seconds in InEvent uses key
                // 183 with 2 and 5.
                if (mState == FusionEventState.InEvent)
                {
                    strFormat = SSLocalization.Format("mainlobby", 183, time.Minutes, time.Seconds);
                }
                else if (mState == FusionEventState.BeforeStart)
                {
                    strFormat = SSLocalization.Format("mainlobby", 184, time.Minutes, time.Seconds);
                }
                else
                {
                    strFormat = SSLocalization.Format("mainlobby", 189, time.Minutes, time.Seconds);
                }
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
