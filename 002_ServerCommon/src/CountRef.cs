using System;

/// <summary>
/// A countdown that refills a count: TotalSeconds runs down from the time given to Init, and each
/// time it reaches zero CurrentPlay goes up by one and the countdown starts again with the refill
/// period, until CurrentPlay reaches MaximumPlay. With no refill period it is a plain countdown.
/// </summary>
public class CountRef
{
    public int CurrentPlay;
    public int MaximumPlay;
    public int TotalSeconds;
    public int Minutes;
    public int Seconds;
    /// <summary>
    /// Set when the server's counts are shown as they are: a count at or above the maximum is not
    /// cut down to MaximumPlay.
    /// </summary>
    public bool MaxPlaySkip;
    public UnityEngine.GameObject targetObj;

    DateTime EndTime;
    int RefillSeconds;

    public void Init(DateTime _Now, double _RemainSeconds)
    {
        Init(_Now, _RemainSeconds, 0, 1, 0);
    }

    public void Init(DateTime _Now, double _RemainSeconds, int _CurrentPlay, int _MaximumPlay)
    {
        Init(_Now, _RemainSeconds, _CurrentPlay, _MaximumPlay, 0);
    }

    public void Init(DateTime _Now, double _RemainSeconds, int _CurrentPlay, int _MaximumPlay, int _RefillSeconds)
    {
        CurrentPlay = _CurrentPlay;
        MaximumPlay = _MaximumPlay;
        RefillSeconds = _RefillSeconds;
        MaxPlaySkip = false;
        EndTime = _Now.AddSeconds(_RemainSeconds);
        SetTime(_RemainSeconds <= 0 ? 0 : (int)Math.Ceiling(_RemainSeconds));
    }

    public void CounterUpdate()
    {
        double remain = (EndTime - DateTime.Now).TotalSeconds;
        while (remain <= 0 && RefillSeconds > 0 && CurrentPlay < MaximumPlay)
        {
            CurrentPlay++;
            if (CurrentPlay >= MaximumPlay)
                break;
            EndTime = EndTime.AddSeconds(RefillSeconds);
            remain = (EndTime - DateTime.Now).TotalSeconds;
        }
        if (!MaxPlaySkip && CurrentPlay > MaximumPlay)
            CurrentPlay = MaximumPlay;
        if (RefillSeconds > 0 && CurrentPlay >= MaximumPlay)
            remain = 0;
        SetTime(remain <= 0 ? 0 : (int)Math.Ceiling(remain));
    }

    public float GetTotalSecondToFloat()
    {
        double remain = (EndTime - DateTime.Now).TotalSeconds;
        return remain <= 0 ? 0.0f : (float)remain;
    }

    /// <summary>
    /// The time left as minutes and two-digit seconds, for example "4:07".
    /// </summary>
    public string GetString()
    {
        return string.Format("{0}:{1:00}", Minutes, Seconds);
    }

    void SetTime(int _Seconds)
    {
        if (_Seconds < 0)
            _Seconds = 0;
        TotalSeconds = _Seconds;
        Minutes = _Seconds / 60;
        Seconds = _Seconds % 60;
    }
}
