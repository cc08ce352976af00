using System.Collections.Generic;

namespace Studio.BC
{
    public partial class ChallengeActiveData
    {
        public Dictionary<string, object> RawData;

        public ChallengeActiveData(Dictionary<string, object> data)
        {
            RawData = data;
        }
    }
}
