// Stand-in for CLRSharp (the minigame IL interpreter): a type of a loaded module or of the host.
namespace CLRSharp
{
    public interface ICLRType
    {
        IMethod GetMethod(string funcname, MethodParamList types);
    }
}
