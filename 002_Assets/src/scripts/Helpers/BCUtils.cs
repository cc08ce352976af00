/*
 * Holds extension helpers: a reflection-based deep copy, an HH:MM:SS formatter, and a click
 * binding that logs each click before running its action.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace Studio.BC
{
    public static class BCUtils
    {
        /// <summary>A copy of the object and, field by field, of every object it holds (each once: an object met again is its one copy).</summary>
        public static T DeepClone<T>(this T source)
        {
            // Each call gets a fresh table, so shared references are kept shared only within one
            // copy. ConditionalWeakTable matches keys by reference, so objects that override
            // Equals are still told apart.
            return (T)Clone(source, new ConditionalWeakTable<object, object>());
        }

        private static object Clone(object source, ConditionalWeakTable<object, object> copies)
        {
            if (source == null || source is string || source.GetType().IsValueType) return source;
            object known;
            // The copy is registered before its fields or elements are cloned. A cycle that leads
            // back to the source therefore resolves to the copy instead of recursing without end.
            if (copies.TryGetValue(source, out known)) return known;
            if (source is Array array)
            {
                // Array.Clone is shallow; the loop replaces each element with its own clone.
                var copyArray = (Array)array.Clone();
                copies.Add(source, copyArray);
                for (int i = 0; i < array.Length; i++) copyArray.SetValue(Clone(array.GetValue(i), copies), i);
                return copyArray;
            }
            var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
            copies.Add(source, copy);
            // Walking the base types with DeclaredOnly reaches private fields declared in base
            // classes, which GetFields on the derived type does not return.
            for (var type = source.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(copy, Clone(field.GetValue(source), copies));
            return copy;
        }

        /// <summary>Seconds as HH:MM:SS.</summary>
        public static string GetTimeFormat(int seconds)
        {
            // Example: 3725 gives 01:02:05. Hours are not wrapped, so 90000 gives 25:00:00.
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>Makes onClick the button's one click listener (set again on reuse).</summary>
        public static void AddClickListener(this Button button, string trackName, Action onClick)
        {
            // Clearing first means that binding a reused button again replaces its handler instead
            // of adding a second one.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                DebugX.Log("Click " + trackName + ": " + button.name);
                onClick();
            });
        }
    }
}
