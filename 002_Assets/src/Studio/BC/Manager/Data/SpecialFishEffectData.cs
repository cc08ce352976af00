/*
 * Reads one special fish effect from a dictionary: an EffectId and EffectName, an int EffectValue,
 * and two float timings, EffectDuration and TimeBetweenCheck. FishWikiData also carries an int
 * EffectId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class SpecialFishEffectData
    {
        public int EffectId;
        public string EffectName;
        public int EffectValue;
        public float EffectDuration;
        public float TimeBetweenCheck;

        public SpecialFishEffectData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            EffectId = Utils.Get<int>(data, "EffectId", true);
            EffectName = Utils.Get<string>(data, "EffectName", true);
            EffectValue = Utils.Get<int>(data, "EffectValue", true);
            EffectDuration = Utils.Get<float>(data, "EffectDuration", true);
            TimeBetweenCheck = Utils.Get<float>(data, "TimeBetweenCheck", true);
        }
    }
}
