// Stand-in for TextMesh Pro's TMPro.TMP_InputField (package not available here).
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>An editable text: each change of text raises onValueChanged; onEndEdit is raised when the player finishes typing.</summary>
    public class TMP_InputField : Selectable
    {
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [System.Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [UnityEngine.SerializeField] private string m_Text = string.Empty;
        [UnityEngine.SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [UnityEngine.SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get => m_Text;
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
            set => m_OnValueChanged = value;
        }

        public SubmitEvent onEndEdit
        {
            get => m_OnEndEdit ?? (m_OnEndEdit = new SubmitEvent());
            set => m_OnEndEdit = value;
        }
    }
}
