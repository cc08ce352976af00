/*
 * Holds one fish read from a server dictionary. Parse fills it in place and returns it, building
 * the position from three separate float keys, PosX, PosY and PosZ.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class FishInfo
    {
        public int FishId { get; set; }
        public int FishKind;
        public int PathKind;
        public int ItemId;
        public int SpecialKind;
        public int BirthTime;
        public Vector3 Pos;

        public FishInfo Parse(Dictionary<string, object> data)
        {
            FishId = Utils.Get<int>(data, "FishID");
            FishKind = Utils.Get<int>(data, "FishKind");
            PathKind = Utils.Get<int>(data, "PathKind");
            ItemId = Utils.Get<int>(data, "ItemID");
            SpecialKind = Utils.Get<int>(data, "SpecialKind");
            // BirthTime is read as int here, while BossFishInfo reads its BirthTime as long.
            BirthTime = Utils.Get<int>(data, "BirthTime");
            Pos = new Vector3(Utils.Get<float>(data, "PosX"), Utils.Get<float>(data, "PosY"), Utils.Get<float>(data, "PosZ"));
            return this;
        }
    }
}
