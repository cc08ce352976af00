/*
 * Holds an ID. Parse returns this, so new NonBattleData().Parse(data) creates and fills it
 * together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class NonBattleData
    {
        public int ID;

        public NonBattleData Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            return this;
        }
    }
}
