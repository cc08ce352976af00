/*
 * Holds one Money amount read from a dictionary. GunKindInfo builds a list of these from its
 * BulletMultiple entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BulletMultipleInfo
    {
        public int Money;

        public BulletMultipleInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            Money = Utils.Get<int>(data, "Money", true);
        }
    }
}
