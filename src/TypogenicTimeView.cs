using System;
using UnityEngine;

/// <summary>
/// Shows a time left in the TypogenicText beside it: hours:minutes:seconds, or minutes:seconds in
/// the short format.
/// </summary>
public class TypogenicTimeView : MonoBehaviour
{
    public void SetTime(TimeSpan time, bool shortFormat)
    {
        GetComponent<TypogenicText>().Text = shortFormat
            ? string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds)
            : string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }
}
