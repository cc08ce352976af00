using System;

namespace Studio.Resource2D
{
    public partial class GRCacheGroup
    {
        public string id;
        public int ramCostLimit;

        public void Add(AGameResource resource)
        {
            throw new NotImplementedException();
        }
    }
}
