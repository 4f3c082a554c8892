// Stand-in for TextMesh Pro's TMPro.TMP_Text, TextMeshProUGUI and TextMeshPro (package not available here).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Rich text: tags such as &lt;s&gt; or &lt;color=#fff&gt; are not shown, and
    /// &lt;link="id"&gt;…&lt;/link&gt; spans become textInfo.linkInfo. The shown characters are laid
    /// out plainly: one row per line of text, the rows sharing the rect's height and the characters
    /// of a row its width equally. The mesh holds one quad per character that is not white space,
    /// which the BaseMeshEffects on the object then modify.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex TagPattern = new Regex("^(/?[A-Za-z][A-Za-z0-9-]*(\\s*=[^<>]*)?|#[0-9A-Fa-f]{3,8})$");

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [System.NonSerialized] private TMP_TextInfo _textInfo;
        [System.NonSerialized] private string _shownText;

        public virtual string text
        {
            get => m_text;
            set
            {
                string next = value ?? string.Empty;
                if (m_text == next)
                {
                    return;
                }
                m_text = next;
                _textInfo = null;
                SetVerticesDirty();
            }
        }

        public TMP_FontAsset font
        {
            get => m_fontAsset;
            set => m_fontAsset = value;
        }

        /// <summary>What the text shows once its tags are taken out.</summary>
        internal string shownText
        {
            get
            {
                Parse();
                return _shownText;
            }
        }

        public TMP_TextInfo textInfo
        {
            get
            {
                Parse();
                return _textInfo;
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            string shown = shownText;
            for (int i = 0; i < shown.Length; i++)
            {
                if (!char.IsWhiteSpace(shown[i]))
                {
                    AddQuad(vh);
                }
            }
        }

        /// <summary>The box of shown character index in the rect's space.</summary>
        internal Rect CharacterRect(int index)
        {
            string shown = shownText;
            Rect area = rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            string[] lines = shown.Split('\n');
            int line = 0;
            int start = 0;
            while (line < lines.Length - 1 && index >= start + lines[line].Length + 1)
            {
                start += lines[line].Length + 1;
                line++;
            }
            int column = index - start;
            float rowHeight = area.height / lines.Length;
            float charWidth = lines[line].Length > 0 ? area.width / lines[line].Length : 0f;
            return new Rect(area.xMin + column * charWidth, area.yMax - (line + 1) * rowHeight, charWidth, rowHeight);
        }

        private void Parse()
        {
            if (_textInfo != null)
            {
                return;
            }

            TMP_TextInfo info = new TMP_TextInfo();
            List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
            System.Text.StringBuilder shown = new System.Text.StringBuilder();
            string raw = m_text ?? string.Empty;
            int openLink = -1;
            void CloseLink()
            {
                TMP_LinkInfo link = links[openLink];
                link.linkTextLength = shown.Length - link.linkTextfirstCharacterIndex;
                links[openLink] = link;
                openLink = -1;
            }

            int i = 0;
            while (i < raw.Length)
            {
                int close = raw[i] == '<' ? raw.IndexOf('>', i + 1) : -1;
                string tag = close > i ? raw.Substring(i + 1, close - i - 1) : null;
                if (tag == null || !TagPattern.IsMatch(tag))
                {
                    shown.Append(raw[i]);
                    i++;
                    continue;
                }

                if (tag.StartsWith("link=") || tag.StartsWith("link ="))
                {
                    links.Add(new TMP_LinkInfo
                    {
                        linkTextfirstCharacterIndex = shown.Length,
                        linkID = tag.Substring(tag.IndexOf('=') + 1).Trim(' ', '"', '\'')
                    });
                    openLink = links.Count - 1;
                }
                else if (tag == "/link" && openLink >= 0)
                {
                    CloseLink();
                }
                i = close + 1;
            }
            if (openLink >= 0)
            {
                CloseLink();
            }

            _shownText = shown.ToString();
            info.linkInfo = links.ToArray();
            _textInfo = info;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    /// <summary>One &lt;link&gt; span: its id and its shown characters' place in the parsed text.</summary>
    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string linkID;

        public string GetLinkID()
        {
            return linkID ?? string.Empty;
        }
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }
}
