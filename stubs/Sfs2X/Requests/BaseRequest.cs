// Stand-in for the SmartFoxServer 2X client (Sfs2X): a request written as one JSON line of the stand-in wire.
using System.Text.Json;

namespace Sfs2X.Requests
{
    public abstract class BaseRequest : IRequest
    {
        internal abstract void Write(Utf8JsonWriter writer);
    }
}
