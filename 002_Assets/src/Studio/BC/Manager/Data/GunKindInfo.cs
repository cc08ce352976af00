/*
 * Reads one gun kind from a dictionary: identity and group, display text, asset, cost with its
 * currency, skill and VIP requirement, firing values, a raw parameter list, a raw property bag,
 * and nested lists of BulletMultipleInfo and GunSkinInfo. GunConfigData builds one of these for
 * each entry of its Guns list, keys it by ID and orders these by Cost to choose its default gun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class GunKindInfo
    {
        public int ID;
        public int GroupID;
        public string Name;
        public string Description;
        public List<object> ParamList = new List<object>();
        public string Asset;
        public string Grade;
        public long Cost;
        public int Currency;
        public int SkillID;
        public int RequireVip;
        public int Bounce;
        public int GunRadius;
        public Dictionary<string, object> Properties;
        public List<BulletMultipleInfo> BulletMultiple = new List<BulletMultipleInfo>();
        public List<GunSkinInfo> Skins = new List<GunSkinInfo>();

        public GunKindInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            GroupID = Utils.Get<int>(data, "GroupID", true);
            Name = Utils.Get<string>(data, "Name", true);
            Description = Utils.Get<string>(data, "Description", true);
            // The ?? keeps ParamList non-null after every Parse, even when the key yields nothing.
            ParamList = Utils.Get<List<object>>(data, "ParamList") ?? new List<object>();
            Asset = Utils.Get<string>(data, "Asset", true);
            Grade = Utils.Get<string>(data, "Grade", true);
            Cost = Utils.Get<long>(data, "Cost", true);
            Currency = Utils.Get<int>(data, "Currency", true);
            SkillID = Utils.Get<int>(data, "SkillID", true);
            RequireVip = Utils.Get<int>(data, "RequireVip", true);
            Bounce = Utils.Get<int>(data, "Bounce", true);
            GunRadius = Utils.Get<int>(data, "GunRadius", true);
            // Unlike ParamList, Properties has no fallback and keeps whatever Get returns, null
            // included, so check it before reading.
            Properties = Utils.Get<Dictionary<string, object>>(data, "Properties");
            // Both nested lists are rebuilt on each Parse, so repeated calls replace entries
            // instead of appending them; an entry that is not a dictionary reaches its constructor
            // as null.
            BulletMultiple = new List<BulletMultipleInfo>();
            var bulletMultipleList = Utils.Get<List<object>>(data, "BulletMultiple");
            if (bulletMultipleList != null)
            {
                foreach (var item in bulletMultipleList)
                {
                    BulletMultiple.Add(new BulletMultipleInfo(item as Dictionary<string, object>));
                }
            }
            Skins = new List<GunSkinInfo>();
            var skinsList = Utils.Get<List<object>>(data, "Skins");
            if (skinsList != null)
            {
                foreach (var item in skinsList)
                {
                    Skins.Add(new GunSkinInfo(item as Dictionary<string, object>));
                }
            }
        }
    }
}
