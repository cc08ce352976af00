using System;

namespace Studio.BC
{
    public partial class BCFriendView : BaseView
    {
        public void SetData(FriendData data)
        {
            throw new NotImplementedException();
        }
    }
}
