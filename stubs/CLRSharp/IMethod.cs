// Stand-in for CLRSharp (the minigame IL interpreter): a method or constructor that can be invoked.
namespace CLRSharp
{
    public interface IMethod
    {
        object Invoke(ThreadContext context, object _this);
        object Invoke(ThreadContext context, object _this, object[] _params);
    }
}
