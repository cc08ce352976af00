using System;
using UnityEngine.UI;

namespace Studio.BC
{
    public static partial class BCUtils
    {
        public static T DeepClone<T>(this T source)
        {
            throw new NotImplementedException();
        }

        /// <summary>Seconds as HH:MM:SS.</summary>
        public static string GetTimeFormat(int seconds)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>Makes onClick the button's one click listener (set again on reuse).</summary>
        public static void AddClickListener(this Button button, string trackName, Action onClick)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                DebugX.Log("Click " + trackName + ": " + button.name);
                onClick();
            });
        }
    }
}
