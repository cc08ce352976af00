/*
 * Holds a seated player's data as the server sends it. Parse fills every field from its key and
 * returns the instance, which BCUserInDesk.Sit then displays.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class UserInDeskInfo
    {
        public int StationId { get; set; }
        public int UserId;
        public string Nick;
        public int Level;
        public long Gold;
        public long Gem;
        public int GunID;
        public int BulletMultiple;
        public int WingID;

        public UserInDeskInfo Parse(Dictionary<string, object> data)
        {
            StationId = Utils.Get<int>(data, "StationID");
            UserId = Utils.Get<int>(data, "UserID");
            Nick = Utils.Get<string>(data, "Nick");
            Level = Utils.Get<int>(data, "Level");
            Gold = Utils.Get<long>(data, "Gold");
            // The gem key is lower case, unlike the other keys.
            Gem = Utils.Get<long>(data, "gem");
            GunID = Utils.Get<int>(data, "GunID");
            BulletMultiple = Utils.Get<int>(data, "BulletMultiple");
            WingID = Utils.Get<int>(data, "WingID");
            return this;
        }
    }
}
