using UnityEngine;

namespace Base
{
    /// <summary>
    /// Small helpers.
    /// </summary>
    public static class BaseQuick
    {
        /// <summary>
        /// Seconds as two-digit fields joined by colons, e.g. 155.4 with only showMinutes reads
        /// 02:35. Seconds always show; the largest field shown takes what the hidden ones would;
        /// milliseconds follow a dot.
        /// </summary>
        public static string SecondsToTimeString(float seconds, bool showDays, bool showHours, bool showMinutes, bool showMilliseconds)
        {
            int whole = Mathf.FloorToInt(seconds);
            int rest = whole;
            string text = "";
            if (showDays)
            {
                text += (rest / 86400).ToString("00") + ":";
                rest %= 86400;
            }
            if (showHours)
            {
                text += (rest / 3600).ToString("00") + ":";
                rest %= 3600;
            }
            if (showMinutes)
            {
                text += (rest / 60).ToString("00") + ":";
                rest %= 60;
            }
            text += rest.ToString("00");
            if (showMilliseconds)
            {
                text += "." + Mathf.FloorToInt((seconds - whole) * 1000f).ToString("000");
            }
            return text;
        }
    }
}
