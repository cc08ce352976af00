using System;

namespace Studio.BC
{
    public partial class FirebaseDynamicLinks
    {
        static FirebaseDynamicLinks _api;

        public static FirebaseDynamicLinks Api
        {
            get { return _api ?? (_api = new FirebaseDynamicLinks()); }
        }

        public string deepLinkUrl;
        public string refLinkUrl;

        public void Init()
        {
            throw new NotImplementedException();
        }

        public void UpdateDeepLink()
        {
            throw new NotImplementedException();
        }

        public void UpdateRefLink()
        {
            throw new NotImplementedException();
        }

        public void TrackingUserOS(string os)
        {
            throw new NotImplementedException();
        }
    }
}
