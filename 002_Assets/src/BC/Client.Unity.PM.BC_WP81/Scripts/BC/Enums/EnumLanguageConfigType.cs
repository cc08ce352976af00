/*
 * Two-member enumeration of language configuration codes; vn is the zero default.
 */
namespace Studio.BC
{
    public enum EnumLanguageConfigType
    {
        vn,
        en
    }
}
