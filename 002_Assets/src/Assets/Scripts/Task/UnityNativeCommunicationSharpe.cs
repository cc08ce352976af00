using System;

namespace Studio.BC
{
    public partial class UnityNativeCommunicationSharpe
    {
        private static UnityNativeCommunicationSharpe _api;
        public static UnityNativeCommunicationSharpe Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new UnityNativeCommunicationSharpe();
                }

                return _api;
            }
        }

        public void ShowStore(string url)
        {
            throw new NotImplementedException();
        }
    }
}
