// Replacement for the UrielGuy SyntaxHighlightingTextBox library: only the members DiagramLib calls, written from its callers.
// A RichTextBox that colours its text after every change: Word descriptors colour the matching
// words (words end at the separators), Inline descriptors colour from the token to the end of the line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UrielGuy.SyntaxHighlightingTextBox
{
    public enum DescriptorType
    {
        /// <summary>The token is a word.</summary>
        Word,
        /// <summary>The token starts a part that runs to the end of the line.</summary>
        Inline
    }

    public enum DescriptorRecognition
    {
        /// <summary>The word must equal the token.</summary>
        WholeWords,
        /// <summary>The word must start with the token.</summary>
        StartsWith
    }

    public class HighlightDescriptor
    {
        /// <param name="useForAutoComplete">Accepted for the callers; this replacement has no autocompletion.</param>
        public HighlightDescriptor(string token, Color color, Font font, DescriptorType descriptorType,
            DescriptorRecognition descriptorRecognition, bool useForAutoComplete)
        {
            Token = token;
            Color = color;
            Font = font;
            DescriptorType = descriptorType;
            DescriptorRecognition = descriptorRecognition;
        }

        public string Token { get; private set; }
        public Color Color { get; private set; }
        public Font Font { get; private set; }
        public DescriptorType DescriptorType { get; private set; }
        public DescriptorRecognition DescriptorRecognition { get; private set; }
    }

    public class SyntaxHighlightingTextBox : RichTextBox
    {
        private readonly List<char> seperators = new List<char>();
        private readonly List<HighlightDescriptor> highlightDescriptors = new List<HighlightDescriptor>();
        private bool coloring;

        public SyntaxHighlightingTextBox()
        {
            WordWrap = false;
            DetectUrls = false;
        }

        public bool CaseSensitive { get; set; }

        public List<char> Seperators
        {
            get { return seperators; }
        }

        public List<HighlightDescriptor> HighlightDescriptors
        {
            get { return highlightDescriptors; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!coloring)
            {
                coloring = true;
                Highlight();
                coloring = false;
            }
            base.OnTextChanged(e);
        }

        private void Highlight()
        {
            int selStart = SelectionStart;
            int selLength = SelectionLength;
            string text = Text;
            StringComparison cmp = CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            SelectAll();
            SelectionColor = ForeColor;
            SelectionFont = Font;

            int pos = 0;
            while (pos < text.Length)
            {
                if (seperators.Contains(text[pos]))
                {
                    pos++;
                    continue;
                }
                int end = pos;
                while (end < text.Length && !seperators.Contains(text[end]))
                    end++;
                int lineEnd = text.IndexOf('\n', pos);
                if (lineEnd < 0)
                    lineEnd = text.Length;

                // Within the word, an Inline token colours the rest of the line (e.g. "R0;comment").
                int next = end;
                foreach (HighlightDescriptor hd in highlightDescriptors)
                {
                    if (hd.DescriptorType == DescriptorType.Inline)
                    {
                        int at;
                        if (hd.DescriptorRecognition == DescriptorRecognition.WholeWords)
                            at = string.Equals(text.Substring(pos, end - pos), hd.Token, cmp) ? pos : -1;
                        else
                            at = text.IndexOf(hd.Token, pos, end - pos, cmp);
                        if (at >= 0)
                        {
                            Paint(at, lineEnd - at, hd);
                            next = lineEnd;
                            end = at;
                            break;
                        }
                    }
                }

                string word = text.Substring(pos, end - pos);
                foreach (HighlightDescriptor hd in highlightDescriptors)
                {
                    if (hd.DescriptorType == DescriptorType.Word && word.Length > 0
                        && (hd.DescriptorRecognition == DescriptorRecognition.WholeWords
                            ? string.Equals(word, hd.Token, cmp)
                            : word.StartsWith(hd.Token, cmp)))
                    {
                        Paint(pos, word.Length, hd);
                        break;
                    }
                }
                pos = next;
            }

            Select(selStart, selLength);
        }

        private void Paint(int start, int length, HighlightDescriptor hd)
        {
            Select(start, length);
            SelectionColor = hd.Color;
            if (hd.Font != null)
                SelectionFont = hd.Font;
        }
    }
}
