// Replacement for the FastColoredTextBox library: only the members DiagramLib calls, written from its callers.
// The text is edited in a RichTextBox that fills the control; colouring comes from regular expressions
// in a description file of this form (the project's own format, not the original library's):
//   <doc>
//     <style name="Comment" color="Green"/>          color: a colour name or #RRGGBB
//     <rule style="Comment">//.*$</rule>              a regular expression, matched per line (Multiline)
//   </doc>
// Rules are applied in file order; a later rule paints over an earlier one.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace FastColoredTextBoxNS
{
    public enum Language
    {
        Custom
    }

    public class ToolTipNeededEventArgs : EventArgs
    {
        public ToolTipNeededEventArgs(Place place)
        {
            Place = place;
        }

        /// <summary>
        /// The text position under the resting mouse.
        /// </summary>
        public Place Place { get; private set; }
    }

    public class FastColoredTextBox : UserControl, ISupportInitialize
    {
        private class ColorRule
        {
            public Regex Regex;
            public Color Color;
        }

        private readonly RichTextBox rtb = new RichTextBox();
        private readonly Timer toolTipTimer = new Timer();
        private readonly List<ColorRule> rules = new List<ColorRule>();
        private readonly Stack<string> undoStack = new Stack<string>();
        private readonly Stack<string> redoStack = new Stack<string>();
        private string lastText = "";
        private string descriptionFile;
        private bool settingText;
        private bool coloring;
        private Point lastMouse;
        private ToolTip toolTip = new ToolTip();

        internal AutocompleteMenu autocompleteMenu;

        public event EventHandler<ToolTipNeededEventArgs> ToolTipNeeded;

        public FastColoredTextBox()
        {
            Font = new Font("Courier New", 9.75f);
            rtb.Dock = DockStyle.Fill;
            rtb.WordWrap = false;
            rtb.AcceptsTab = true;
            rtb.DetectUrls = false;
            rtb.TextChanged += new EventHandler(rtb_TextChanged);
            rtb.KeyDown += new KeyEventHandler(rtb_KeyDown);
            rtb.MouseMove += new MouseEventHandler(rtb_MouseMove);
            rtb.HelpRequested += new HelpEventHandler(rtb_HelpRequested);
            rtb.VisibleChanged += new EventHandler(rtb_VisibleChanged);
            Controls.Add(rtb);

            ToolTipDelay = 500;
            toolTipTimer.Tick += new EventHandler(toolTipTimer_Tick);
        }

        public Language Language { get; set; }

        /// <summary>
        /// Pixels between lines in the original library; the hosted RichTextBox keeps its own
        /// line spacing, so the value is only stored.
        /// </summary>
        public int LineInterval { get; set; }

        /// <summary>
        /// Milliseconds the mouse has to rest before ToolTipNeeded is raised.
        /// </summary>
        public int ToolTipDelay { get; set; }

        public ToolTip ToolTip
        {
            get { return toolTip; }
            set
            {
                // The previous hint is closed, so only one stays on screen.
                if (toolTip != null && toolTip != value)
                    toolTip.Dispose();
                toolTip = value;
            }
        }

        /// <summary>
        /// Path of the colouring rules; a relative path is looked up beside the program.
        /// </summary>
        public string DescriptionFile
        {
            get { return descriptionFile; }
            set
            {
                descriptionFile = value;
                LoadDescriptionFile();
                Recolor();
            }
        }

        /// <summary>
        /// The whole text, lines joined by "\r\n". Setting it starts a new undo history.
        /// </summary>
        public override string Text
        {
            get { return string.Join("\r\n", Lines); }
            set
            {
                SetText(value);
                undoStack.Clear();
                redoStack.Clear();
            }
        }

        public IList<string> Lines
        {
            get { return rtb.Text.Replace("\r\n", "\n").Split('\n'); }
        }

        /// <summary>
        /// The focus sits in the hosted text box.
        /// </summary>
        public new bool Focused
        {
            get { return rtb.Focused; }
        }

        internal RichTextBox TextBox
        {
            get { return rtb; }
        }

        public Place PointToPlace(Point point)
        {
            int index = rtb.GetCharIndexFromPosition(new Point(point.X - rtb.Left, point.Y - rtb.Top));
            int line = rtb.GetLineFromCharIndex(index);
            return new Place(index - rtb.GetFirstCharIndexFromLine(line), line);
        }

        public void Undo()
        {
            if (undoStack.Count > 0)
            {
                redoStack.Push(lastText);
                SetText(undoStack.Pop());
            }
        }

        public void Redo()
        {
            if (redoStack.Count > 0)
            {
                undoStack.Push(lastText);
                SetText(redoStack.Pop());
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Replaces the text without an undo step; the caret goes to the first changed character.
        /// </summary>
        private void SetText(string text)
        {
            string old = lastText;
            settingText = true;
            rtb.Text = text;
            settingText = false;

            string now = rtb.Text;
            int pos = 0;
            while (pos < old.Length && pos < now.Length && old[pos] == now[pos])
                pos++;
            rtb.Select(pos, 0);
        }

        private void LoadDescriptionFile()
        {
            rules.Clear();
            string path = descriptionFile;
            if (!Path.IsPathRooted(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            if (!File.Exists(path))
                return;

            XmlDocument doc = new XmlDocument();
            doc.Load(path);

            Dictionary<string, Color> styles = new Dictionary<string, Color>();
            foreach (XmlElement style in doc.DocumentElement.SelectNodes("style"))
            {
                styles[style.GetAttribute("name")] = ColorTranslator.FromHtml(style.GetAttribute("color"));
            }
            foreach (XmlElement rule in doc.DocumentElement.SelectNodes("rule"))
            {
                ColorRule r = new ColorRule();
                r.Regex = new Regex(rule.InnerText, RegexOptions.Multiline);
                r.Color = styles[rule.GetAttribute("style")];
                rules.Add(r);
            }
        }

        /// <summary>
        /// Paints the whole text in the fore colour, then every rule's matches in its colour.
        /// </summary>
        private void Recolor()
        {
            coloring = true;
            int selStart = rtb.SelectionStart;
            int selLength = rtb.SelectionLength;
            string text = rtb.Text;

            rtb.SelectAll();
            rtb.SelectionColor = ForeColor;
            foreach (ColorRule rule in rules)
            {
                foreach (Match m in rule.Regex.Matches(text))
                {
                    if (m.Length > 0)
                    {
                        rtb.Select(m.Index, m.Length);
                        rtb.SelectionColor = rule.Color;
                    }
                }
            }
            rtb.Select(selStart, selLength);
            // Under Mono a line with tabs is otherwise repainted only in part.
            rtb.Invalidate();
            coloring = false;
        }

        private void rtb_TextChanged(object sender, EventArgs e)
        {
            if (coloring)
                return;

            string text = rtb.Text;
            bool typed = !settingText;
            // Every change made by the user is one undo step.
            if (typed && text != lastText)
            {
                undoStack.Push(lastText);
                redoStack.Clear();
            }
            lastText = text;

            Recolor();
            OnTextChanged(e);

            if (typed && autocompleteMenu != null)
                autocompleteMenu.TextTyped();
        }

        private void rtb_VisibleChanged(object sender, EventArgs e)
        {
            // Mono's RichTextBox drops the colours when it is first shown (e.g. a sheet loaded
            // before its page was visible), so they are painted again.
            if (rtb.Visible)
                Recolor();
        }

        private void rtb_KeyDown(object sender, KeyEventArgs e)
        {
            // While the autocomplete menu is open it takes the navigation keys.
            if (autocompleteMenu != null && autocompleteMenu.ProcessKey(e.KeyData))
            {
                e.Handled = true;
            }
            else
            {
                OnKeyDown(e);
            }
            if (e.Handled)
                e.SuppressKeyPress = true;
        }

        private void rtb_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, e.X + rtb.Left, e.Y + rtb.Top, e.Delta));
        }

        private void rtb_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            OnHelpRequested(hlpevent);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Each move restarts the wait; ToolTipNeeded comes once the mouse rests.
            if (e.Location != lastMouse)
            {
                lastMouse = e.Location;
                toolTipTimer.Stop();
                toolTipTimer.Interval = Math.Max(1, ToolTipDelay);
                toolTipTimer.Start();
            }
            base.OnMouseMove(e);
        }

        private void toolTipTimer_Tick(object sender, EventArgs e)
        {
            toolTipTimer.Stop();
            if (ToolTipNeeded != null)
                ToolTipNeeded(this, new ToolTipNeededEventArgs(PointToPlace(lastMouse)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTipTimer.Dispose();
                if (toolTip != null)
                    toolTip.Dispose();
                if (autocompleteMenu != null)
                    autocompleteMenu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
