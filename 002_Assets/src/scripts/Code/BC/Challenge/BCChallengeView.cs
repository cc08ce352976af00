using System;

namespace Studio.BC
{
    public partial class BCChallengeView : BaseView
    {
        public void SetData(ChallengeActiveData data)
        {
            throw new NotImplementedException();
        }
    }
}
