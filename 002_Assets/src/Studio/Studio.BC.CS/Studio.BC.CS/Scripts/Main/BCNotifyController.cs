using System.Collections.Generic;

namespace Studio.BC
{
    /// <summary>The badges: every enabled BCNotifyInstance registers here, and gets the notify data of its type.</summary>
    public class BCNotifyController
    {
        static BCNotifyController _api;

        public static BCNotifyController Api
        {
            get { return _api ?? (_api = new BCNotifyController()); }
        }

        readonly List<BCNotifyInstance> _instances = new List<BCNotifyInstance>();
        readonly Dictionary<EnumNotifyType, BCNotifyData> _datas = new Dictionary<EnumNotifyType, BCNotifyData>();

        /// <summary>Shows on every registered badge the notify data kept for its type.</summary>
        public void EnableAllNotify()
        {
            foreach (var instance in _instances.ToArray())
            {
                Apply(instance);
            }
        }

        /// <summary>GET_ALL_NOTIFY_DATA: "items" of type and quantity; the badges of a type with a quantity light up, the others go out.</summary>
        public void Update(Dictionary<string, object> data)
        {
            _datas.Clear();
            foreach (Dictionary<string, object> item in Utils.Get<List<object>>(data, "items") ?? new List<object>())
            {
                var notify = new BCNotifyData().Parse(item);
                if (notify.Quantity > 0)
                {
                    _datas[notify.Type] = notify;
                }
            }
            foreach (var instance in _instances.ToArray())
            {
                if (_datas.ContainsKey(instance.Type))
                {
                    Apply(instance);
                }
                else
                {
                    instance.Reset();
                }
            }
        }

        public void OnAddInstance(BCNotifyInstance instance)
        {
            if (!_instances.Contains(instance))
            {
                _instances.Add(instance);
            }
            Apply(instance);
        }

        public void OnRemoveInstance(BCNotifyInstance instance)
        {
            _instances.Remove(instance);
        }

        void Apply(BCNotifyInstance instance)
        {
            BCNotifyData data;
            if (instance != null && _datas.TryGetValue(instance.Type, out data))
            {
                instance.SetData(data);
            }
        }
    }
}
