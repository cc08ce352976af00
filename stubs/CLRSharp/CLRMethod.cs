// Stand-in for CLRSharp (the minigame IL interpreter): an IMethod over a reflected method or constructor.
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace CLRSharp
{
    internal class CLRMethod : IMethod
    {
        readonly MethodBase method;

        internal CLRMethod(MethodBase method)
        {
            this.method = method;
        }

        public object Invoke(ThreadContext context, object _this)
        {
            return Invoke(context, _this, new object[0]);
        }

        public object Invoke(ThreadContext context, object _this, object[] _params)
        {
            try
            {
                var ctor = method as ConstructorInfo;
                if (ctor != null)
                    return ctor.Invoke(_params);
                return method.Invoke(_this, _params);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
