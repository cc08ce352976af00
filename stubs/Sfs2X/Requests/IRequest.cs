// Stand-in for the SmartFoxServer 2X client (Sfs2X): a request sent with SmartFox.Send.
namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }
}
