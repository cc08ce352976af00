using System;

namespace Studio
{
    public partial class Timer
    {
        static Timer _async;

        public static Timer Async
        {
            get { return _async ?? (_async = new Timer()); }
        }

        public void Call(Action action, float delaySeconds)
        {
            throw new NotImplementedException();
        }
    }
}
