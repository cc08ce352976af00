/*
 * Reads one gun skin from a dictionary: its ID, the AvatarID and PrefabID strings, and the
 * BulletID and NetID ints. GunKindInfo collects these in its Skins list in source order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class GunSkinInfo
    {
        public int ID;
        public string AvatarID;
        public string PrefabID;
        public int BulletID;
        public int NetID;

        public GunSkinInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            AvatarID = Utils.Get<string>(data, "AvatarID", true);
            PrefabID = Utils.Get<string>(data, "PrefabID", true);
            BulletID = Utils.Get<int>(data, "BulletID", true);
            NetID = Utils.Get<int>(data, "NetID", true);
        }
    }
}
