// Stand-in for CLRSharp (the minigame IL interpreter): an ICLRType over a System.Type, methods found by reflection.
using System;
using System.Reflection;

namespace CLRSharp
{
    internal class CLRType : ICLRType
    {
        internal readonly Type type;

        internal CLRType(Type type)
        {
            this.type = type;
        }

        public IMethod GetMethod(string funcname, MethodParamList types)
        {
            var paramTypes = new Type[types.Count];
            for (int i = 0; i < types.Count; i++)
                paramTypes[i] = ((CLRType)types[i]).type;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            if (funcname == ".ctor")
                method = type.GetConstructor(flags & ~BindingFlags.Static, null, paramTypes, null);
            else
                method = type.GetMethod(funcname, flags, null, paramTypes, null);
            return method == null ? null : new CLRMethod(method);
        }
    }
}
