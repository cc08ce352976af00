using System;
using System.Collections.Generic;

namespace Studio
{
    public class LanguageManager
    {
        const string LocalePrefix = "localize.";

        static LanguageManager _api;

        public static LanguageManager api
        {
            get { return _api ?? (_api = new LanguageManager()); }
        }

        public event Action OnLanguageChanged;

        readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
        string _locale;

        /// <summary>The text of the key in the current locale, or the key itself when it has none.</summary>
        public string GetKey(string key)
        {
            string text;
            if (key != null && _texts.TryGetValue(key, out text))
                return text;
            return key;
        }

        /// <summary>The text with {0}, {1}… replaced by the tokens.</summary>
        public string GetKey(string key, params string[] tokens)
        {
            string text = GetKey(key);
            if (text == null || tokens == null)
                return text;
            for (int i = 0; i < tokens.Length; i++)
            {
                text = text.Replace("{" + i + "}", tokens[i] ?? string.Empty);
            }
            return text;
        }

        public string GetKey(string key, List<object> tokens)
        {
            if (tokens == null)
                return GetKey(key);
            var values = new string[tokens.Count];
            for (int i = 0; i < tokens.Count; i++)
            {
                values[i] = tokens[i] == null ? string.Empty : tokens[i].ToString();
            }
            return GetKey(key, values);
        }

        /// <summary>The current language code: the configured language, else the last locale added.</summary>
        public string GetLocale()
        {
            string language = Studio.BC.BCConfig.Api.M_Language;
            if (!string.IsNullOrEmpty(language))
                return language;
            return _locale;
        }

        /// <summary>Reads a flat JSON object {"ID": "text"} (Localize/localize.&lt;lang&gt;.json) and makes its language current.
        /// A different language replaces the texts; isOverride lets new values replace existing keys of the same language.</summary>
        public void AddLocale(string localeName, string content, bool isOverride)
        {
            string locale = localeName ?? string.Empty;
            if (locale.StartsWith(LocalePrefix, StringComparison.Ordinal))
                locale = locale.Substring(LocalePrefix.Length);

            var dict = Utils.JsonToDictionary(content);
            if (locale != _locale)
                _texts.Clear();
            _locale = locale;
            if (dict != null)
            {
                foreach (var pair in dict)
                {
                    if (!isOverride && _texts.ContainsKey(pair.Key))
                        continue;
                    _texts[pair.Key] = pair.Value == null ? string.Empty : pair.Value.ToString();
                }
            }

            if (OnLanguageChanged != null)
                OnLanguageChanged();
        }
    }
}
