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

        public static void AddClickListener(this Button button, string trackName, Action onClick)
        {
            throw new NotImplementedException();
        }
    }
}
