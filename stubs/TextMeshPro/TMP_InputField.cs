// Stand-in for TextMesh Pro's TMPro.TMP_InputField (package not available here).
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>An editable text: each change of text raises onValueChanged.</summary>
    public class TMP_InputField : Selectable
    {
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [UnityEngine.SerializeField] private string m_Text = string.Empty;
        [UnityEngine.SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            // Unlike TMP_InputField, no character limit, line type or content validation is
            // applied to the new text.
            set
            {
                string next = value ?? string.Empty;
                if (m_Text == next)
                {
                    return;
                }
                m_Text = next;
                onValueChanged.Invoke(m_Text);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get => m_OnValueChanged ?? (m_OnValueChanged = new OnChangeEvent());
        }
    }
}
