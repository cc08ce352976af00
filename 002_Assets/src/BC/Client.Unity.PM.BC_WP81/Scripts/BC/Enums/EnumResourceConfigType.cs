/*
 * Enumeration of four resource configuration types, with Dev as the zero default.
 */
namespace Studio.BC
{
    public enum EnumResourceConfigType
    {
        Dev,
        QC,
        Online,
        Local
    }
}
