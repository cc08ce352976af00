/*
 * One fish path entry: its side flag, fish count, start position and scale, read from flat keys.
 * Parse returns this same instance so it can be chained after new.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class FishPathChild
    {
        public bool IsLeft;
        public int FishNum;
        public Vector3 StartPos;
        public Vector3 Scale;

        public FishPathChild Parse(Dictionary<string, object> data)
        {
            IsLeft = Utils.Get<bool>(data, "IsLeft");
            FishNum = Utils.Get<int>(data, "FishNum");
            // The start position is built from PosX, PosY and PosZ; Scale below follows the same
            // pattern.
            StartPos = new Vector3(Utils.Get<float>(data, "PosX"), Utils.Get<float>(data, "PosY"), Utils.Get<float>(data, "PosZ"));
            Scale = new Vector3(Utils.Get<float>(data, "ScaleX"), Utils.Get<float>(data, "ScaleY"), Utils.Get<float>(data, "ScaleZ"));
            return this;
        }
    }
}
