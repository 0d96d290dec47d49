/*
 * Writes the current local time into a UI Text each frame. It shows
 * hours:minutes:seconds:milliseconds when time is set, and day.month.year otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DateTime : MonoBehaviour
{
    [SerializeField]
    private bool time;

    /// <summary>
    /// The class name hides System.DateTime, so the system type is written out in full.
    /// </summary>
    private System.DateTime dt;
    private Text text;

    private void Start()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        dt = System.DateTime.Now;
        // D2 pads to at least two digits, so 9 h 5 min prints as 09:05, while milliseconds can
        // still take three digits.
        text.text = time ? string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", dt.Hour, dt.Minute, dt.Second, dt.Millisecond) : 
            string.Format("{0:D2}.{1:D2}.{2}", dt.Day, dt.Month, dt.Year);
    }
}
