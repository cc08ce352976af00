// Stand-in for the SmartFoxServer 2X client (Sfs2X): the client's events and their type names.
using System.Collections;

namespace Sfs2X.Core
{
    public class SFSEvent : BaseEvent
    {
        public static readonly string CONNECTION = "connection";
        public static readonly string CONNECTION_LOST = "connectionLost";
        public static readonly string LOGIN = "login";
        public static readonly string LOGIN_ERROR = "loginError";
        public static readonly string LOGOUT = "logout";
        public static readonly string EXTENSION_RESPONSE = "extensionResponse";

        public SFSEvent(string type, IDictionary args) : base(type, args) { }
    }
}
