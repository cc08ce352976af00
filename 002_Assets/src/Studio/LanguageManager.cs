using System;
using System.Collections.Generic;

namespace Studio
{
    public partial class LanguageManager
    {
        static LanguageManager _api;

        public static LanguageManager api
        {
            get { return _api ?? (_api = new LanguageManager()); }
        }

        public event Action OnLanguageChanged;

        public string GetKey(string key)
        {
            throw new NotImplementedException();
        }

        public string GetKey(string key, params string[] tokens)
        {
            throw new NotImplementedException();
        }

        public string GetKey(string key, List<object> tokens)
        {
            throw new NotImplementedException();
        }

        public string GetLocale()
        {
            throw new NotImplementedException();
        }

        public void AddLocale(string localeName, string content, bool isOverride)
        {
            throw new NotImplementedException();
        }
    }
}
