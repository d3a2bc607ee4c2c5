// Stand-in for UnityEngine.UI's Text: the string shown and its font settings.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; }

        public bool supportRichText { get; set; } = true;

        public bool resizeTextForBestFit { get; set; }

        public float lineSpacing { get; set; } = 1f;
    }
}
