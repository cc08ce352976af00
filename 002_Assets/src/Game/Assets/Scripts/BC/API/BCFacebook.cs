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

        public bool IsInit { get; private set; }

        /// <summary>The Facebook SDK is a sign-in service the stand-in does not rebuild: initialising it only marks it ready.</summary>
        public void Init()
        {
            IsInit = true;
        }

        public void Login(Action<string, DateTime> onCompleteAction, string[] permissions)
        {
            throw new NotImplementedException();
        }
    }
}
