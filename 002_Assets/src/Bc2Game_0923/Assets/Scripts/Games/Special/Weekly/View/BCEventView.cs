using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public partial class BCEventView : BaseView
    {
        public void SetData(List<EventData> events)
        {
            throw new NotImplementedException();
        }
    }
}
