// Stand-in for UnityEngine.Purchasing: the kinds of product.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }
}
