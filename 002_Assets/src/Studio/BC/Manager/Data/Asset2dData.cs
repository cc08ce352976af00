/*
 * Reads one 2D asset entry from a dictionary: a string Id and Asset, plus an int Type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class Asset2dData
    {
        public string Id;
        public string Asset;
        public EnumDynamicImageType Type;

        public Asset2dData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            Id = Utils.Get<string>(data, "Id", true);
            Asset = Utils.Get<string>(data, "Asset", true);
            // This is a plain cast, so an int that no member names is kept as it is.
            Type = (EnumDynamicImageType)Utils.Get<int>(data, "Type", true);
        }
    }
}
