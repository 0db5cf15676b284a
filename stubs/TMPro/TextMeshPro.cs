// Stand-in for TextMesh Pro (TMPro): TMP_Text and TextMeshProUGUI hold their text and settings; nothing is laid
// out, so the text's pages are those its <page> tags make.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Top = 258,
        TopRight = 260,
    }

    public class TMP_TextInfo
    {
        public int pageCount;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private string _text = "";

        public string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public float alpha
        {
            get => color.a;
            set => color = new Color(color.r, color.g, color.b, value);
        }

        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        /// <summary>Left, top, right, bottom.</summary>
        public Vector4 margin { get; set; }

        /// <summary>The page shown (from 1).</summary>
        public int pageToDisplay { get; set; } = 1;

        /// <summary>What the text is made of, counted from the text: no text, no page; else one more page than <page> tags.</summary>
        public TMP_TextInfo textInfo => new TMP_TextInfo { pageCount = _text.Length == 0 ? 0 : 1 + CountPageTags(_text) };

        private static int CountPageTags(string s)
        {
            int count = 0;
            for (int i = s.IndexOf("<page>", StringComparison.OrdinalIgnoreCase); i >= 0; i = s.IndexOf("<page>", i + 6, StringComparison.OrdinalIgnoreCase)) count++;
            return count;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
