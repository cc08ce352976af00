using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class AchievementItemData
    {
        public int Id;
        public string Asset;

        public AchievementItemData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            Id = Utils.Get<int>(data, "Id", true);
            Asset = Utils.Get<string>(data, "Asset", true);
        }
    }
}
