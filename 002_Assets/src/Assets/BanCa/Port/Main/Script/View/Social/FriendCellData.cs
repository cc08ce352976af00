using System.Collections.Generic;

namespace Studio.BC
{
    public partial class FriendCellData
    {
        public string Nick;

        public FriendCellData(Dictionary<string, object> data)
        {
            Nick = Utils.Get<string>(data, "nick");
        }
    }
}
