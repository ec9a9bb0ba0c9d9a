/*
 * A syntax-highlighting text box for script text. The constructor sets word separators and colour
 * rules: text starting with ";" or "//" is green, #define is magenta, macro names are blue and
 * internal symbol names are red. Pressing Tab inserts spaces up to the next four-column stop.
 * Pressing Enter repeats the leading spaces of the line before the caret's line. The content is
 * saved as one line element per text line and rebuilt from those elements with CRLF endings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using UrielGuy.SyntaxHighlightingTextBox;

namespace DiagramLib
{
    public class Editor : SyntaxHighlightingTextBox
    {
        public Editor()
        {
            // Highlighted names therefore match only with exactly the same letter case.
            CaseSensitive = true;

            AcceptsTab = true;

            // Separators mark word boundaries for whole-word matching; because '-' and '+' are
            // included, a name directly followed by an operator is still recognised.
            this.Seperators.Add(' ');
            this.Seperators.Add('\r');
            this.Seperators.Add('\n');
            this.Seperators.Add(',');
            this.Seperators.Add('-');
            this.Seperators.Add('+');
            this.Seperators.Add('\t');

            this.HighlightDescriptors.Add(new HighlightDescriptor(";", System.Drawing.Color.Green, null,
                DescriptorType.Inline, DescriptorRecognition.StartsWith, false));
            this.HighlightDescriptors.Add(new HighlightDescriptor("//", System.Drawing.Color.Green, null,
                DescriptorType.Inline, DescriptorRecognition.StartsWith, false));
            this.HighlightDescriptors.Add(new HighlightDescriptor("#define", System.Drawing.Color.Magenta, null,
                DescriptorType.Word, DescriptorRecognition.WholeWords, false));

            // Makros werden blau, mit unverkürztem Text
            clMacros mac = new clMacros();
            // Each entry in the macro table gets its own whole-word descriptor built from its full
            // name.
            for (int i = 0; i < mac.macros.Length; i++)
            {
                this.HighlightDescriptors.Add(new HighlightDescriptor(mac.macros[i].name
                        , System.Drawing.Color.Blue, null
                        , DescriptorType.Word, DescriptorRecognition.WholeWords, false));
            }

            // Interne Symbole werden rot
            clInternalSymbols syms = new clInternalSymbols();
            for (int i = 0; i < syms.symbols.Length; i++)
            {
                this.HighlightDescriptors.Add(new HighlightDescriptor(syms.symbols[i].name
                        , System.Drawing.Color.Red, null
                        , DescriptorType.Word, DescriptorRecognition.WholeWords, false));
            }

            // A monospaced font keeps the space-based indentation from Tab and Enter aligned in
            // columns.
            Font = new System.Drawing.Font("Courier New", 11);
        }

        public string SheetName { get; set; }


        /// <summary>
        /// Adds blue whole-word descriptors for var and #define on top of those set by the
        /// constructor; the constructor itself does not call this method.
        /// </summary>
        public void SetWordList()
        {
            Color keywordColor = Color.Blue;

            ArrayList allKeyWords = new ArrayList();
            allKeyWords.Add("var");
            allKeyWords.Add("#define");

            foreach (string s in allKeyWords)
            {
                // mit der Hilfsklasse eines erzeugen
                HighlightDescriptors.Add(new HighlightDescriptor(s, keywordColor, 
                    null, DescriptorType.Word, DescriptorRecognition.WholeWords, false));
            }
        }

        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\t')
            {
                // Marking the key as handled stops the tab character itself from being inserted,
                // so only spaces are inserted.
                e.Handled = true;

                // Schrittweite X mehr als es in C# Standard ist
                int stepsize = 4;
                int sstart = SelectionStart; 

                // wo ist der Zeilenanfang im Text ?
                int linestart = GetFirstCharIndexOfCurrentLine();
                // Differenz ist dann die gekommene Stelle
                int linepos = sstart - linestart;

                // Anzahl Zeichen für TAB-Position X
                int spaceCount = stepsize - (linepos % (stepsize));
                // Example: with the caret at column 6, 6 % 4 = 2, so 2 spaces are inserted to
                // reach column 8; at column 8 a full 4 spaces are inserted.
                string tabstr = "";
                for (int k = 0; k < spaceCount; k++)
                    tabstr += " ";      // so viele trennen
                // SendWait types the spaces as keystrokes and waits for them to be processed, so
                // the caret can then be set past them.
                System.Windows.Forms.SendKeys.SendWait(tabstr);

                SelectionStart = sstart + spaceCount;      // Position Cursor anpassen
            }
            else if (e.KeyChar == '\r')
            {
                e.Handled = true;
                int pos = SelectionStart;

                // The line index of the caret selects Lines[line - 1], whose indentation is
                // copied.
                int line = GetLineFromCharIndex(pos);

                // in der vorherigen ZEile nach Leerzeichen suchen
                string oldLine = Lines[line - 1];
                string leader = "";

                // Only leading spaces are counted, and the first other character ends the scan.
                // For example, "    mov" gives a leader of four spaces.
                for (int i = 0; i < oldLine.Length; i++)
                {
                    if (oldLine[i] == ' ')
                    {
                        leader += " ";
                    }
                    else
                        break;
                }

                System.Windows.Forms.SendKeys.SendWait(leader);

                // Position Cursor anpassen
                SelectionStart = pos + leader.Length;

            }
            else
                e.Handled = false;

            // The base handler runs for every key, with Handled as set above.
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Editorinhalt in XML wegschreiben
        /// </summary>
        /// <param name="writer"></param>
        internal void SaveToXml(XmlWriter writer)
        {
            // Every entry of Lines is written in order as its own line element inside a single
            // lines element.
            writer.WriteStartElement("lines");

            foreach (string l in Lines)
            {
                writer.WriteElementString("line", l);
            }
            
            writer.WriteEndElement();
        }


        internal void LoadFromXml(XmlNode node)
        {
            // The text is cleared first so that loading replaces the content. Each line element is
            // then appended with CRLF, so "a" and "b" give "a\r\nb\r\n". Children with other names
            // are skipped.
            Text = "";
            XmlNode linesNode = node["lines"];
            if (linesNode != null)
            {
                foreach (XmlElement n in linesNode)     // lines-Tag durchlaufen
                {
                    if (n.Name == "line")
                    {
                        Text = Text + n.InnerText + "\r\n";
                    }
                }
            }

            // Hack um die Zeichen besser verarbeiten zu koennen, muessen die durch eine dreckige
            // Methode durch die Textbox gejagt werden (wie eingefuegt).
            SelectedText = "\r";

        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
