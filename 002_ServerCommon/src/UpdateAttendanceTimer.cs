/*
 * Counts CoolTime down one second at a time on unscaled frame time and writes it to TimeLabel each
 * frame. Callers assign CoolTime directly, and once it reaches zero mCallback runs on every frame.
 */
using System;
using UnityEngine;

public class UpdateAttendanceTimer : MonoBehaviour
{
    public int CoolTime;
    public UILabel TimeLabel;

    public EventDelegate.Callback mCallback;

    private float _tmpCoolTime = 0;

    public void Init()
    {
        // Clears only the sub-second remainder, so CoolTime keeps whatever value the caller
        // assigned.
        _tmpCoolTime = 0;
    }

    /// <summary>
    /// update is called once per frame
    /// </summary>
    private void Update()
    {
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
            // 3725 seconds shows "01","02" (hours and minutes), while 125 seconds shows "02","05"
            // (minutes and seconds).
            if (time.Hours > 0)
            {
                TimeLabel.text = SSLocalization.Format("mainlobby", 202, time.Hours.ToString("00"), time.Minutes.ToString("00"));
            }
            else
            {
                TimeLabel.text = SSLocalization.Format("mainlobby", 202, time.Minutes.ToString("00"), time.Seconds.ToString("00"));
            }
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
