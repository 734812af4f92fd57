/*
 * Counts CoolTime down once per elapsed unscaled second and shows the remaining time on TimeLabel,
 * using the largest nonzero unit. At zero nothing is written, so the label keeps its last text.
 */
using System;
using UnityEngine;

public class UpdateTimer : MonoBehaviour
{
    public int CoolTime;
    public UILabel TimeLabel;
    private float _tmpCoolTime;
    public EventDelegate.Callback mCallback;

    /// <summary>
    /// update is called once per frame
    /// </summary>
    private void Update()
    {
        _tmpCoolTime += Time.unscaledDeltaTime;

        if (_tmpCoolTime > 1f)
        {
            if (CoolTime > 0)
            {
                CoolTime -= 1;
            }
            _tmpCoolTime -= 1f;
        }

        if (CoolTime > 0)
        {
            var time = new TimeSpan(0, 0, CoolTime);

            string remainTimeText = string.Empty;

            // 90061 seconds (1 day, 1 hour, 1 minute, 1 second) gives key 11 with 1, 1, 1. 3725
            // seconds gives key 12 with 1 and 2, and 59 seconds falls through to key 14 with 59.
            if (time.Days > 0)
            {
                remainTimeText = SSLocalization.Format("managerCS", 11, time.Days, time.Hours, time.Minutes);
            }
            else if (time.Hours > 0)
            {
                remainTimeText = SSLocalization.Format("managerCS", 12, time.Hours, time.Minutes);
            }
            else if (time.Minutes > 0)
            {
                remainTimeText = SSLocalization.Format("managerCS", 13, time.Minutes);
            }
            else
            {
                remainTimeText = SSLocalization.Format("managerCS", 14, time.Seconds);
            }

            TimeLabel.text = remainTimeText;
        }
    }
}
