/*
 * Pairs a FishKingId with a FishChildId, both ints read from a dictionary through Parse; the
 * constructor calls Parse, and callers can rerun it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class FishKingData
    {
        public int FishKingId;
        public int FishChildId;

        public FishKingData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            FishKingId = Utils.Get<int>(data, "FishKingId", true);
            FishChildId = Utils.Get<int>(data, "FishChildId", true);
        }
    }
}
