// Stand-in for Beebyte Obfuscator's [SkipRename] attribute: marks members the obfuscator must not rename.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class SkipRename : Attribute
    {
    }
}
