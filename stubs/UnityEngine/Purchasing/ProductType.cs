// Stand-in for UnityEngine.Purchasing: the first commit only imports the namespace and calls nothing of it.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
    }
}
