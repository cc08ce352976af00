/*
 * One player row read from a server dictionary: the id, nick and level, plus the two gift flags
 * BCFriendCellView uses to enable the gift buttons.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class FriendCellData
    {
        public int PlayerId;
        public string Nick;
        public int Level;
        public bool CanSendGift;
        public bool HasGift;

        public FriendCellData(Dictionary<string, object> data)
        {
            PlayerId = Utils.Get<int>(data, "id");
            Nick = Utils.Get<string>(data, "nick");
            Level = Utils.Get<int>(data, "level");
            CanSendGift = Utils.Get<bool>(data, "can_send_gift");
            HasGift = Utils.Get<bool>(data, "has_gift");
        }
    }
}
