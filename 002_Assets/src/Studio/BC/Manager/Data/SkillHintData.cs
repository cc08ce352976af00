/*
 * Holds a lower-case id. Parse returns this, so new SkillHintData().Parse(data) builds and fills
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class SkillHintData
    {
        public int id;

        public SkillHintData Parse(Dictionary<string, object> data)
        {
            id = Utils.Get<int>(data, "id", true);
            return this;
        }
    }
}
