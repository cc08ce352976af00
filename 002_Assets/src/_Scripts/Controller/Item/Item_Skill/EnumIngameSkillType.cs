/*
 * The kinds of in-game skill. DemoBattleController sets its gun skill to GUN_SKILL.
 */
namespace Studio.BC
{
    public enum EnumIngameSkillType
    {
        GUN_SKILL,
        EFFECT_SKILL,
        EFFECT_SKILL_CONTROLLER
    }
}
