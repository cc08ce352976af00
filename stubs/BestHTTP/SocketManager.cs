// Stand-in for BestHTTP.SocketIO: the first commit only imports the namespace and calls nothing of it.
namespace BestHTTP.SocketIO
{
    public class SocketManager
    {
    }
}
