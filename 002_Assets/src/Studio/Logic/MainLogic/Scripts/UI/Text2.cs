/*
 * Text2 extends the UI Text with a localization key, tokens and a suffix, and rebuilds its text
 * from LanguageManager.api.GetKey. While enabled in play mode with AutoChangeLocalize set, it
 * listens to OnLanguageChanged and refreshes at once on enable. A non-empty alternativeText
 * replaces all of that. Text2Utils extension methods find the Text2 on a Button, a named child or
 * an InputField's "Placeholder" child and forward to SetLocalize.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Studio
{
    public class Text2 : Text
    {
        [HideInInspector]
        public string LocalizeId = null;

        [HideInInspector]
        public List<string> Tokens = null;

        [HideInInspector]
        public string subfixText = string.Empty;

        [HideInInspector]
        public bool AutoChangeLocalize = true;

        [HideInInspector]
        public string alternativeText = string.Empty;

        protected override void OnEnable()
        {
            // Refreshing right after subscribing picks up any language change made while the
            // component was disabled.
            if (Application.isPlaying && AutoChangeLocalize)
            {
                LanguageManager.api.OnLanguageChanged += OnLanguageChanged;
                OnLanguageChanged();
            }
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            // Guarded by the same flag as in OnEnable, so that only a subscription made there is
            // removed; the flag should keep its value while the component is enabled.
            if (Application.isPlaying && AutoChangeLocalize)
            {
                LanguageManager.api.OnLanguageChanged -= OnLanguageChanged;
            }
            
            base.OnDisable();
        }

        public void OnLanguageChanged()
        {
            // A non-empty alternativeText wins outright and is shown without subfixText.
            if (alternativeText != string.Empty)
            {
                text = alternativeText;
                return;
            }


            if (string.IsNullOrEmpty(LocalizeId))
                return;

            // Example: LocalizeId "score", Tokens ["3"] and subfixText " pts" show GetKey("score",
            // ["3"]) followed by " pts".
            text = Tokens == null || Tokens.Count == 0 ? LanguageManager.api.GetKey(LocalizeId) : LanguageManager.api.GetKey(LocalizeId, Tokens.ToArray());
            text += subfixText;
        }

        public void SetLocalize(string key, params string[] tokens)
        {
            LocalizeId = key;
            // Only a null array keeps the previous Tokens; a call with no tokens gets an empty
            // params array and clears them. Text2Utils passes its default null straight through,
            // so its calls reuse earlier tokens.
            Tokens = tokens == null ? Tokens : tokens.ToList();

            // Writes text even when alternativeText is set, but the next OnLanguageChanged puts
            // alternativeText back.
            text = Tokens == null || Tokens.Count == 0 ? LanguageManager.api.GetKey(key) : LanguageManager.api.GetKey(key, Tokens.ToArray());
            text += subfixText;


        }
        public void SetTokens(params string[] tokens)
        {
            // Uses the stored LocalizeId as it stands, with no check that one was set.
            Tokens = tokens == null ? new List<string>() : tokens.ToList();
            text = (tokens == null || tokens.Length == 0) ? LanguageManager.api.GetKey(LocalizeId) : LanguageManager.api.GetKey(LocalizeId, tokens);
            text += subfixText;
        }
    }

    public static class Text2Utils
    {
        public static void SetLocalize(this Text2 text2, string localizeId, string[] tokens = null)
        {
            if (text2 == null)
            {
                DebugX.LogWarning("Text2Utils:SetLocalize: text2 is null");
                return;
            }

            // The instance method SetLocalize takes precedence over this extension, so this call
            // does not recurse.
            text2.SetLocalize(localizeId, tokens);
        }

        public static void SetLocalize(this Button btn, string localizeId, string[] tokens = null)
        {
            if (btn == null)
            {
                DebugX.LogWarning("Text2Utils:SetLocalize: Button is null");
                return;
            }

            // Looks only on the button's own GameObject, not on its children.
            Text2 text2 = btn.transform.GetComponent<Text2>();
            text2.SetLocalize(localizeId, tokens);
        }

        public static void SetLocalize(this Button btn, string text2Name, string localizeId, string[] tokens = null)
        {
            if (btn == null)
            {
                DebugX.LogWarning("Text2Utils:SetLocalize: Button is null");
                return;
            }

            // text2Name can be a child name or a slash-separated path under the button.
            Transform text2Tran = btn.transform.Find(text2Name);
            if (text2Tran == null)
            {
                DebugX.LogWarning("Text2Utils:SetLocalize: Button.Text is null");
                return;
            }

            Text2 text2 = text2Tran.GetComponent<Text2>();
            text2.SetLocalize(localizeId, tokens);
        }

        public static void SetLocalize(this InputField inputField, string localizeId, string[] tokens = null)
        {
            if (inputField == null)
            {
                DebugX.LogWarning("Text2Utils:SetLocalize: inputField is null");
                return;
            }


            Transform text2Tran = inputField.transform.Find("Placeholder");
            if (text2Tran == null)
            {
                DebugX.LogWarning("Text2Utils:SetLocalize: inputField.placeHolder is null");
                return;
            }

            Text2 text2 = text2Tran.GetComponent<Text2>();
            text2.SetLocalize(localizeId, tokens);
        }
    }
}
