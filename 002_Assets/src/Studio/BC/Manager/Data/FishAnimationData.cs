/*
 * Wraps one FishAnimationId read from a dictionary. The constructor calls Parse, which can also be
 * rerun to overwrite it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class FishAnimationData
    {
        public int FishAnimationId;

        public FishAnimationData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            FishAnimationId = Utils.Get<int>(data, "FishAnimationId", true);
        }
    }
}
