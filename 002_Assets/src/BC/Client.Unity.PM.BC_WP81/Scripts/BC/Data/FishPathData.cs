/*
 * Maps path kind keys to FishPathChild entries parsed from the "Data" dictionary. Callers look a
 * path up by kind to get its start position or scale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class FishPathData
    {
        public Dictionary<string, FishPathChild> Data = new Dictionary<string, FishPathChild>();

        public FishPathData Parse(Dictionary<string, object> data)
        {
            // The map is reset first, so a response without Data leaves no paths.
            Data = new Dictionary<string, FishPathChild>();
            Dictionary<string, object> paths = Utils.Get<Dictionary<string, object>>(data, "Data");
            if (paths != null)
            {
                foreach (KeyValuePair<string, object> path in paths)
                {
                    Data[path.Key] = new FishPathChild().Parse(path.Value as Dictionary<string, object>);
                }
            }
            return this;
        }

        public FishPathChild GetFishPathFromKind(string pathKind)
        {
            FishPathChild child;
            // An unknown kind returns null.
            Data.TryGetValue(pathKind, out child);
            return child;
        }

        public Vector3 GetPathStartPos(string pathKind)
        {
            // An unknown kind throws NullReferenceException here, because the lookup returns null;
            // GetPathScale behaves the same way.
            return GetFishPathFromKind(pathKind).StartPos;
        }

        public Vector3 GetPathScale(string pathKind)
        {
            return GetFishPathFromKind(pathKind).Scale;
        }
    }
}
