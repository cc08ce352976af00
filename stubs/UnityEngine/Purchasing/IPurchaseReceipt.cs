// Stand-in for UnityEngine.Purchasing.Security: the first commit only imports the namespace and calls nothing of it.
namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
    }
}
