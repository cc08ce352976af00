// Stand-in for the SmartFoxServer 2X client (Sfs2X): an event with its type and its parameters.
using System.Collections;

namespace Sfs2X.Core
{
    public class BaseEvent
    {
        public string Type { get; protected set; }
        public IDictionary Params { get; protected set; }

        public BaseEvent(string type, IDictionary args)
        {
            Type = type;
            Params = args ?? new Hashtable();
        }
    }
}
