// Stand-in for UnityEngine.Purchasing: the namespace the code imports (no member of it is called yet); the kinds of product.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
