using System;

namespace Studio.BC
{
    public partial class BCLeaderboardView : BaseView
    {
        public void Init(LeaderboardGroupData data)
        {
            throw new NotImplementedException();
        }
    }
}
