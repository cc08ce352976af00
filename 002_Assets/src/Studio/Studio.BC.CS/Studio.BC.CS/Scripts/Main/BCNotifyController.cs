using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public partial class BCNotifyController
    {
        static BCNotifyController _api;

        public static BCNotifyController Api
        {
            get { return _api ?? (_api = new BCNotifyController()); }
        }

        public void EnableAllNotify()
        {
            throw new NotImplementedException();
        }

        public void Update(Dictionary<string, object> data)
        {
            throw new NotImplementedException();
        }

        public void OnAddInstance(BCNotifyInstance instance)
        {
            throw new NotImplementedException();
        }

        public void OnRemoveInstance(BCNotifyInstance instance)
        {
            throw new NotImplementedException();
        }
    }
}
