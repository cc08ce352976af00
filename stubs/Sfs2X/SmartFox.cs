// Stand-in for the SmartFoxServer 2X client (Sfs2X): the first commit only imports the namespace and calls nothing of SmartFox yet.
namespace Sfs2X
{
    public class SmartFox
    {
    }
}
