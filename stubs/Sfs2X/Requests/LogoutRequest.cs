// Stand-in for the SmartFoxServer 2X client (Sfs2X): leaves the zone, the connection stays ({"t":"logout"}).
using System.Text.Json;

namespace Sfs2X.Requests
{
    public class LogoutRequest : BaseRequest
    {
        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WriteString("t", "logout");
            writer.WriteEndObject();
        }
    }
}
