/*
 * Holds an ID. Parse returns this, so new StationData().Parse(data) builds and fills it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class StationData
    {
        public int ID;

        public StationData Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            return this;
        }
    }
}
