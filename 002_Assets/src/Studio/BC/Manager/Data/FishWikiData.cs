/*
 * Reads one fish kind's settings from a dictionary: order, group, speed and scales, 2D and 3D
 * asset names, effect and description ids, a multiple range, size and wiki visibility. Most fields
 * come straight from Utils.Get in their own type; GroupType and Size go through a conversion
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class FishWikiData
    {
        public int FishKind;
        public int Order;
        public EnumFishGroupType GroupType;
        public float Speed;
        public float BattleScale;
        public float WikiScale;
        public string Asset2D;
        public string Asset3D;
        public int EffectId;
        public string DescLocId;
        public int MultipleMin;
        public int MultipleMax;
        public Vector2 Size;
        public bool ShowInWiki;
        public int MedalType;
        public float ShareTime;

        public FishWikiData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            FishKind = Utils.Get<int>(data, "FishKind", true);
            Order = Utils.Get<int>(data, "Order", true);
            // Cast from an int by position in EnumFishGroupType, so 0 is Normal and 5 is Wheel.
            GroupType = (EnumFishGroupType)Utils.Get<int>(data, "GroupType", true);
            Speed = Utils.Get<float>(data, "Speed", true);
            BattleScale = Utils.Get<float>(data, "BattleScale", true);
            WikiScale = Utils.Get<float>(data, "WikiScale", true);
            Asset2D = Utils.Get<string>(data, "Asset2D", true);
            Asset3D = Utils.Get<string>(data, "Asset3D", true);
            EffectId = Utils.Get<int>(data, "EffectId", true);
            DescLocId = Utils.Get<string>(data, "DescLocId", true);
            MultipleMin = Utils.Get<int>(data, "MultipleMin", true);
            MultipleMax = Utils.Get<int>(data, "MultipleMax", true);
            // Size is stored as a string and only becomes a Vector2 through Utils.ToVector2.
            Size = Utils.ToVector2(Utils.Get<string>(data, "Size", true));
            ShowInWiki = Utils.Get<bool>(data, "ShowInWiki", true);
            MedalType = Utils.Get<int>(data, "MedalType", true);
            ShareTime = Utils.Get<float>(data, "ShareTime", true);
        }
    }
}
