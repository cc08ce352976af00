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

        public static string GetTimeFormat(int seconds)
        {
            throw new NotImplementedException();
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
