using System;

namespace Studio.BC
{
    public partial class IapManager
    {
        private static IapManager _api;
        public static IapManager Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new IapManager();
                }

                return _api;
            }
        }

        public void BuyProductID(string productId, Action<bool, string> onCompleteAction)
        {
            throw new NotImplementedException();
        }
    }
}
