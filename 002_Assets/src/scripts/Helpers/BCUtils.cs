using System;
using System.Reflection;
using UnityEngine.UI;

namespace Studio.BC
{
    public static class BCUtils
    {
        /// <summary>A copy of the object and, field by field, of every object it holds.</summary>
        public static T DeepClone<T>(this T source)
        {
            return (T)Clone(source);
        }

        private static object Clone(object source)
        {
            if (source == null || source is string || source.GetType().IsValueType) return source;
            if (source is Array array)
            {
                var copyArray = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) copyArray.SetValue(Clone(array.GetValue(i)), i);
                return copyArray;
            }
            var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
            for (var type = source.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(copy, Clone(field.GetValue(source)));
            return copy;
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
