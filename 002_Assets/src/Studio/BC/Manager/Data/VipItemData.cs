/*
 * Builds one VIP level's record from a dictionary: level, description, the string parameters of
 * that description and the gun tied to the level, made as GunKindInfo from its own nested
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class VipItemData
    {
        public int Level;
        public string Desc;
        public List<string> LocParams = new List<string>();
        public GunKindInfo Gun;

        public VipItemData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            Level = Utils.Get<int>(data, "Level", true);
            Desc = Utils.Get<string>(data, "Desc", true);
            LocParams = new List<string>();
            var locParamsList = Utils.Get<List<object>>(data, "LocParams");
            if (locParamsList != null)
            {
                foreach (var item in locParamsList)
                {
                    // Each parameter is kept as text and a null entry stays null, so [5, "x",
                    // null] gives "5", "x", null, keeping every index in place.
                    LocParams.Add(item == null ? null : item.ToString());
                }
            }
            // Gun is built anew on every parse, whatever the Gun entry holds.
            Gun = new GunKindInfo(Utils.Get<Dictionary<string, object>>(data, "Gun"));
        }
    }
}
