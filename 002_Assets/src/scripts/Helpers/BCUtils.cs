using System;
using System.Reflection;
using UnityEngine.UI;

namespace Studio.BC
{
    public static partial class BCUtils
    {
        /// <summary>A copy of the item data (its fields are numbers, enums and strings, so a field-by-field copy is a deep one).</summary>
        public static T DeepClone<T>(this T source)
        {
            return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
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
