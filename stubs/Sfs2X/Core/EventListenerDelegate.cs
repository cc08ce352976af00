// Stand-in for the SmartFoxServer 2X client (Sfs2X): the listener of an event.
namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);
}
