using System;

namespace Studio.BC
{
    public partial class BCFacebook
    {
        private static BCFacebook _api;
        public static BCFacebook Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCFacebook();
                }

                return _api;
            }
        }

        public void Init()
        {
            throw new NotImplementedException();
        }

        public void Login(Action<string, DateTime> onCompleteAction, string[] permissions)
        {
            throw new NotImplementedException();
        }
    }
}
