// Stand-in for the SmartFoxServer 2X client (Sfs2X): a user of the server.
namespace Sfs2X.Entities
{
    /// <summary>
    /// Declares no members here, unlike the Sfs2X User interface, which exposes Id and Name.
    /// </summary>
    public interface User
    {
    }
}
