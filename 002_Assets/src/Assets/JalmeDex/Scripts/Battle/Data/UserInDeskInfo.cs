using System.Collections.Generic;

namespace Studio.BC
{
    public partial class UserInDeskInfo
    {
        public int StationId { get; set; }
        public int UserId;

        public UserInDeskInfo Parse(Dictionary<string, object> data)
        {
            StationId = Utils.Get<int>(data, "StationID");
            UserId = Utils.Get<int>(data, "UserID");
            return this;
        }
    }
}
