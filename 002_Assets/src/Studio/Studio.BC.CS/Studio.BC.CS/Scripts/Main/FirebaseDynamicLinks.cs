namespace Studio.BC
{
    /// <summary>The game's wrapper of Firebase Dynamic Links. No Firebase here: no deep link ever arrives, so the links stay empty;
    /// what the game reports is recorded.</summary>
    public class FirebaseDynamicLinks
    {
        static FirebaseDynamicLinks _api;

        public static FirebaseDynamicLinks Api
        {
            get { return _api ?? (_api = new FirebaseDynamicLinks()); }
        }

        public string deepLinkUrl = string.Empty;
        public string refLinkUrl = string.Empty;

        public bool IsInited { get; private set; }
        public string ReportedDeepLink { get; private set; }
        public string ReportedRefLink { get; private set; }
        public string TrackedUserOS { get; private set; }

        /// <summary>Reads the pending deep link: there is no link source, so the links stay as they are (empty).</summary>
        public void Init()
        {
            if (deepLinkUrl == null)
                deepLinkUrl = string.Empty;
            if (refLinkUrl == null)
                refLinkUrl = string.Empty;
            IsInited = true;
        }

        public void UpdateDeepLink()
        {
            ReportedDeepLink = deepLinkUrl;
        }

        public void UpdateRefLink()
        {
            ReportedRefLink = refLinkUrl;
        }

        public void TrackingUserOS(string os)
        {
            TrackedUserOS = os;
        }
    }
}
