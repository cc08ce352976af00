// Stand-in for UnityEngine.UI.Dropdown: its options and the chosen index.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;

            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } }
        }

        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();

        public List<OptionData> options { get { return m_Options; } }
        /// <summary>
        /// Unlike Unity, setting value here neither clamps it to the options nor raises a change
        /// event.
        /// </summary>
        public int value { get { return m_Value; } set { m_Value = value; } }

        public void AddOptions(List<string> options)
        {
            foreach (var o in options) m_Options.Add(new OptionData(o));
        }
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
    }
}
