// Stand-in for CLRSharp (the minigame IL interpreter): the parameter types that pick a method overload.
using System.Collections.Generic;

namespace CLRSharp
{
    public class MethodParamList : List<ICLRType>
    {
        public static MethodParamList constEmpty()
        {
            return new MethodParamList();
        }

        public static MethodParamList Make(params ICLRType[] types)
        {
            var list = new MethodParamList();
            list.AddRange(types);
            return list;
        }
    }
}
