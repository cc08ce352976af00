using System.Collections.Generic;

namespace Studio.BC
{
    public class SkillItemData : ItemData
    {
        public string Asset_Skill;
        public bool IsEffectOnBoss;
        public bool IsEffectOnParadeFish;
        /// <summary>An effect skill's seconds and the speed it gives the fish it reaches (times theirs); a gun skill's reach around where it is fired.</summary>
        public float Duration;
        /// <summary>
        /// FishSpeed and Radius are read as floats; neither value is range-checked here.
        /// </summary>
        public float FishSpeed;
        public float Radius;

        /// <summary>
        /// The base constructor fills ItemType, ShopId, Quantity, BaseID, Id and Asset. SkillInfos
        /// keys these by ShopId.
        /// </summary>
        public SkillItemData(Dictionary<string, object> data) : base(data)
        {
            Asset_Skill = Utils.Get<string>(data, "Asset_Skill", true);
            IsEffectOnBoss = Utils.Get<bool>(data, "IsEffectOnBoss", true);
            IsEffectOnParadeFish = Utils.Get<bool>(data, "IsEffectOnParadeFish", true);
            Duration = Utils.Get<float>(data, "Duration", true);
            FishSpeed = Utils.Get<float>(data, "FishSpeed", true);
            Radius = Utils.Get<float>(data, "Radius", true);
        }
    }
}
