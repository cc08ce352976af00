/*
 * Builds a wing skin's record from a dictionary: id, texts, 2D asset name, price and currency,
 * plus a parameter list kept as raw objects rather than typed entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class WingKindInfo
    {
        public int ID;
        public string Name;
        public string Description;
        public List<object> ParamList = new List<object>();
        public string Asset2d;
        public long Cost;
        public int Currency;

        public WingKindInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            Name = Utils.Get<string>(data, "Name", true);
            Description = Utils.Get<string>(data, "Description", true);
            // A missing ParamList becomes an empty list, so ParamList is never null after Parse.
            ParamList = Utils.Get<List<object>>(data, "ParamList") ?? new List<object>();
            Asset2d = Utils.Get<string>(data, "Asset2d", true);
            Cost = Utils.Get<long>(data, "Cost", true);
            Currency = Utils.Get<int>(data, "Currency", true);
        }
    }
}
