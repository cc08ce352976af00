// Stand-in for UnityEngine.UI.InputField: the text typed, its content type and change event; the placeholder shows while it is empty.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only stores the content type and draws nothing; Unity's InputField renders the text into its
    /// text component, shown as asterisks for Password.
    /// </summary>
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Password }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }
        public int characterLimit { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (m_Text == value) return;
                m_Text = value;
                if (m_Placeholder != null) m_Placeholder.enabled = value.Length == 0;
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }
}
