/*
 * Holds one function's unlock rule, parsed at construction from a dictionary; the Type and
 * hiddenType integers are cast to their enumerations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class LimitFunctionData
    {
        public string FunctionName;
        public EnumLimitFunctionType Type;
        public int LevelUnlock;
        public int VipLeveUnlock;
        public HiddenType hiddenType;

        public LimitFunctionData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            FunctionName = Utils.Get<string>(data, "FunctionName", true);
            // The cast does no range check: an unknown number such as 7 is kept as an unnamed enum
            // value.
            Type = (EnumLimitFunctionType)Utils.Get<int>(data, "Type", true);
            LevelUnlock = Utils.Get<int>(data, "LevelUnlock", true);
            VipLeveUnlock = Utils.Get<int>(data, "VipLeveUnlock", true);
            hiddenType = (HiddenType)Utils.Get<int>(data, "hiddenType", true);
        }
    }
}
