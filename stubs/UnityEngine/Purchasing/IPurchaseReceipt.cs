// Stand-in for UnityEngine.Purchasing.Security: the namespace the code imports (no member of it is called yet); a validated receipt's shape.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }
}
