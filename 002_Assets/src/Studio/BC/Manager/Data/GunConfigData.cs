/*
 * Keeps gun settings in three id-keyed tables (guns, gun groups and wings), which Parse builds
 * from three lists of dictionaries. Each lookup method is a TryGetValue over one table and returns
 * null for an unknown id. GetGunBaseDefault picks one gun from the gun table by cost. Parse
 * returns this, so an object can be built and filled in one expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Studio.BC
{
    public class GunConfigData
    {
        public Dictionary<int, GunKindInfo> Guns = new Dictionary<int, GunKindInfo>();
        public Dictionary<int, GunGroupInfo> GunGroups = new Dictionary<int, GunGroupInfo>();
        public Dictionary<int, WingKindInfo> Wings = new Dictionary<int, WingKindInfo>();

        public GunConfigData Parse(Dictionary<string, object> data)
        {
            // Each table is replaced, not merged, on every Parse. When entries share an ID, each
            // overwrites the earlier one, so the last one in the list wins.
            Guns = new Dictionary<int, GunKindInfo>();
            var guns = Utils.Get<List<object>>(data, "Guns");
            if (guns != null)
            {
                foreach (var item in guns)
                {
                    var gun = new GunKindInfo(item as Dictionary<string, object>);
                    Guns[gun.ID] = gun;
                }
            }
            GunGroups = new Dictionary<int, GunGroupInfo>();
            var groups = Utils.Get<List<object>>(data, "GunGroups");
            if (groups != null)
            {
                foreach (var item in groups)
                {
                    var group = new GunGroupInfo(item as Dictionary<string, object>);
                    GunGroups[group.ID] = group;
                }
            }
            Wings = new Dictionary<int, WingKindInfo>();
            var wings = Utils.Get<List<object>>(data, "Wings");
            if (wings != null)
            {
                foreach (var item in wings)
                {
                    var wing = new WingKindInfo(item as Dictionary<string, object>);
                    Wings[wing.ID] = wing;
                }
            }
            return this;
        }

        public GunKindInfo GetGunBaseOnGunID(int gunID)
        {
            GunKindInfo gun;
            return Guns.TryGetValue(gunID, out gun) ? gun : null;
        }

        public GunGroupInfo GetGunGroupBaseOnGunGroupID(int gunGroupID)
        {
            GunGroupInfo group;
            return GunGroups.TryGetValue(gunGroupID, out group) ? group : null;
        }

        public WingKindInfo GetWingBaseOnWingID(int wingID)
        {
            WingKindInfo wing;
            return Wings.TryGetValue(wingID, out wing) ? wing : null;
        }

        /// <summary>The gun every player has: the cheapest, then the lowest id.</summary>
        public GunKindInfo GetGunBaseDefault()
        {
            // Ordering by Cost and then by ID makes ties deterministic. Costs of 100 (ID 3), 100
            // (ID 1) and 50 (ID 7) give ID 7; without the 50 gun, they give ID 1. An empty table
            // gives null.
            return Guns.Values.OrderBy(x => x.Cost).ThenBy(x => x.ID).FirstOrDefault();
        }
    }
}
