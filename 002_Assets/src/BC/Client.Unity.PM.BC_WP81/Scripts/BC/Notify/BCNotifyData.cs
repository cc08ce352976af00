/*
 * Reads a notification's type and quantity from a server dictionary through Utils.Get; Parse
 * returns this so calls can be chained.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class BCNotifyData
    {
        public EnumNotifyType Type;
        public int Quantity;

        public BCNotifyData Parse(Dictionary<string, object> data)
        {
            Type = Utils.Get<EnumNotifyType>(data, "type");
            Quantity = Utils.Get<int>(data, "quantity");
            return this;
        }
    }
}
