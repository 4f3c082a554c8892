// Stand-in for TextMesh Pro's TMPro.TMP_Dropdown (package not available here).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// A choice among options: value is the chosen index, the caption text shows its text, and each
    /// change of value raises onValueChanged.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get => m_Text;
            }
        }

        [System.Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get => m_Options ?? (m_Options = new List<OptionData>());
        }

        public DropdownEvent onValueChanged
        {
            get => m_OnValueChanged ?? (m_OnValueChanged = new DropdownEvent());
        }

        /// <summary>Kept within the options; setting the current value or any value without options does nothing.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> newOptions)
        {
            foreach (string option in newOptions)
            {
                options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText != null)
            {
                m_CaptionText.text = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)].text : string.Empty;
            }
        }
    }
}
