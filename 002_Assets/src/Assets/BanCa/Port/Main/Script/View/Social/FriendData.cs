/*
 * Wraps the raw friends response; the constructor stores only RawData, and ListFriend starts as an
 * empty list.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class FriendData
    {
        public bool IsUpdatedFriendList;
        public List<FriendCellData> ListFriend = new List<FriendCellData>();
        public Dictionary<string, object> RawData;

        public FriendData(Dictionary<string, object> data)
        {
            RawData = data;
        }
    }
}
