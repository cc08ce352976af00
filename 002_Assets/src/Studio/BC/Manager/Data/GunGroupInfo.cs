/*
 * Reads one gun group (its ID, Name and RequireVIP value) from a dictionary. GunConfigData stores
 * these keyed by ID, and Parse can be rerun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class GunGroupInfo
    {
        public int ID;
        public string Name;
        public int RequireVIP;

        public GunGroupInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            Name = Utils.Get<string>(data, "Name", true);
            RequireVIP = Utils.Get<int>(data, "RequireVIP", true);
        }
    }
}
