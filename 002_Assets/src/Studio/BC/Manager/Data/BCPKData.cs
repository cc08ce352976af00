/*
 * Holds an ID. Parse returns this, so new BCPKData().Parse(data) builds and fills it in one
 * expression.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCPKData
    {
        public int ID;

        public BCPKData Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            return this;
        }
    }
}
