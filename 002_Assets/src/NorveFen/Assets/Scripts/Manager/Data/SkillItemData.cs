using System.Collections.Generic;

namespace Studio.BC
{
    public partial class SkillItemData : ItemData
    {
        public string Asset_Skill;
        public bool IsEffectOnBoss;
        public bool IsEffectOnParadeFish;

        public SkillItemData(Dictionary<string, object> data) : base(data)
        {
            Asset_Skill = Utils.Get<string>(data, "Asset_Skill", true);
            IsEffectOnBoss = Utils.Get<bool>(data, "IsEffectOnBoss", true);
            IsEffectOnParadeFish = Utils.Get<bool>(data, "IsEffectOnParadeFish", true);
        }
    }
}
