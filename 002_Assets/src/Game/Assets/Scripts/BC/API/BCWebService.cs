using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCWebService : MonoBehaviour
    {
        private static BCWebService _api = null;
        public static BCWebService Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject newObj = new GameObject("_BCWebService");
                    _api = newObj.AddComponent<BCWebService>();
                    DontDestroyOnLoad(newObj);
                }
                return _api;
            }
        }

        public void Init(string webUrl, Action<string, Dictionary<string, object>> onWebResponse, Action<string, Dictionary<string, object>> onWebserviceError)
        {
            throw new NotImplementedException();
        }
    }
}
