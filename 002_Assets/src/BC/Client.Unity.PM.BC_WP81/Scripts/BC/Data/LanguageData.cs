/*
 * Parses a keyed dictionary into LanguageChangeData entries, one per key, replacing earlier
 * contents; a null input leaves Data empty.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class LanguageData
    {
        public Dictionary<string, LanguageChangeData> Data = new Dictionary<string, LanguageChangeData>();

        public LanguageData Parse(Dictionary<string, object> data)
        {
            Data = new Dictionary<string, LanguageChangeData>();
            if (data == null) return this;
            foreach (var item in data)
            {
                // A value that isn't a dictionary reaches LanguageChangeData.Parse as null through
                // the as cast.
                Data[item.Key] = new LanguageChangeData().Parse(item.Value as Dictionary<string, object>);
            }
            return this;
        }
    }
}
