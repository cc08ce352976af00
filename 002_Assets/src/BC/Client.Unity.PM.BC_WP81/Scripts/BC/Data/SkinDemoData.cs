/*
 * Parse keeps no data: it ignores its input and returns the same instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class SkinDemoData
    {


        public SkinDemoData Parse(Dictionary<string, object> data)
        {
            return this;
        }
    }
}
