/*
 * Holds no fields; Parse returns this same instance unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class FishData
    {


        public FishData Parse(Dictionary<string, object> data)
        {
            return this;
        }
    }
}
