// Stand-in for the SmartFoxServer 2X client (Sfs2X): a user as the login answer names it.
namespace Sfs2X.Entities
{
    public class SFSUser : User
    {
        public int Id { get; private set; }
        public string Name { get; private set; }

        public SFSUser(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public override string ToString() { return "[User: " + Name + ", Id: " + Id + "]"; }
    }
}
