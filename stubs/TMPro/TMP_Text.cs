// Stand-in for TextMeshPro's text components (TMPro): TMP_Text, TextMeshProUGUI, TMP_FontAsset,
// and the link lookup (TMP_TextInfo.linkInfo, TMP_LinkInfo, TMP_TextUtilities). No text is laid
// out; `text` holds the string as assigned.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex LinkTag = new Regex("<link=(?:\"([^\"]*)\"|'([^']*)'|([^>]*))>");

        [SerializeField]
        protected string m_text = string.Empty;

        [SerializeField]
        protected bool m_isRichText = true;

        [SerializeField]
        protected TMP_FontAsset m_fontAsset;

        private TMP_TextInfo parsedInfo;
        private string parsedText;
        private bool parsedRichText;

        /// <summary>The string exactly as assigned.</summary>
        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public bool richText
        {
            get { return m_isRichText; }
            set { m_isRichText = value; }
        }

        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; }
        }

        /// <summary>The colour's alpha.</summary>
        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                color = new Color(c.r, c.g, c.b, value);
            }
        }

        /// <summary>
        /// What is known of the text without a layout: its &lt;link="id"&gt; tags, in order (only
        /// with richText on).
        /// </summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (parsedInfo == null || parsedText != m_text || parsedRichText != m_isRichText)
                {
                    List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
                    if (m_isRichText && m_text != null)
                    {
                        foreach (Match match in LinkTag.Matches(m_text))
                        {
                            string id = match.Groups[1].Success ? match.Groups[1].Value
                                : match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
                            links.Add(new TMP_LinkInfo(id));
                        }
                    }
                    parsedInfo = new TMP_TextInfo(links.ToArray());
                    parsedText = m_text;
                    parsedRichText = m_isRichText;
                }
                return parsedInfo;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_TextInfo
    {
        public int linkCount;
        public TMP_LinkInfo[] linkInfo;

        internal TMP_TextInfo(TMP_LinkInfo[] links)
        {
            linkInfo = links;
            linkCount = links.Length;
        }
    }

    public struct TMP_LinkInfo
    {
        private readonly string linkId;

        internal TMP_LinkInfo(string linkId)
        {
            this.linkId = linkId;
        }

        public string GetLinkID()
        {
            return linkId;
        }
    }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The index of the link under the position, or -1. With no layout to hit-test, the
        /// position is not used: the first link of the text is taken, -1 if it has none.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            return text.textInfo.linkCount > 0 ? 0 : -1;
        }
    }
}
