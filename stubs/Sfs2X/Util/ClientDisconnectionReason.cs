// Stand-in for Sfs2X.Util.ClientDisconnectionReason (SmartFoxServer 2X client): the reasons a client is disconnected.
namespace Sfs2X.Util
{
    public static class ClientDisconnectionReason
    {
        public static readonly string MANUAL = "manual";
        public static readonly string UNKNOWN = "unknown";
    }
}
