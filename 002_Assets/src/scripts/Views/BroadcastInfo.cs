/*
 * Holds one broadcast: its message, interval, priority and link, filled from a key/value
 * dictionary.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class BroadcastInfo
    {
        public int Interval;
        public int Priority;
        public string Message;
        public string UrlLink;

        /// <summary>
        /// Message is read from the key "Msg", not "Message". The same instance is returned, so the
        /// call can follow new directly.
        /// </summary>
        public BroadcastInfo Parse(Dictionary<string, object> data)
        {
            Interval = Utils.Get<int>(data, "Interval", true);
            Priority = Utils.Get<int>(data, "Priority", true);
            Message = Utils.Get<string>(data, "Msg");
            UrlLink = Utils.Get<string>(data, "UrlLink");
            return this;
        }
    }
}
