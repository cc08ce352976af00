/*
 * Copies a typed list into a new List<object>, boxing value items; a null list throws.
 */
using System.Collections.Generic;

namespace Studio.Utility
{
    public static class SUtils
    {
        public static List<object> ToListObject<T>(List<T> list)
        {
            List<object> result = new List<object>();
            foreach (T item in list)
            {
                result.Add(item);
            }
            return result;
        }
    }
}
