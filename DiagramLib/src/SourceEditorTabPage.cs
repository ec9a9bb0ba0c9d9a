/*
 * Hosts a FastHighlightEditor that fills the tab page, for editing source text instead of a
 * diagram. Undo and Redo act only while the editor has focus. Saving writes a "sheet" element with
 * the tab name, sheet type "source" and the macro flag, then lets the editor write its own content
 * into the same element. Loading reads the name and macro flag back, passes the same node to the
 * editor, and then gives the editor the tab text as its sheet name. F1 help on the page is routed
 * to the editor.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


namespace DiagramLib
{
    public class SourceEditorTabPage : GraphDesignerTabPage
    {
        private FastHighlightEditor sourceEditor = new FastHighlightEditor();
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// The constructor that sets up the editor, the macro flag, the tab icon and the owning
        /// designer.
        /// </summary>
        public SourceEditorTabPage(bool isMacro, GraphicDesigner gd) 
        {            
            InitializeComponent();

            sourceEditor.Parent = this;
            sourceEditor.Dock = DockStyle.Fill;            
            sourceEditor.LineInterval = 4;
            this.IsMacroTabPage = isMacro;
            // Selects the tab's icon by index from the owning image list.
            base.ImageIndex = 1;

            TheDesigner = gd;
        }

        /// <summary>
        /// Only registers with the container; the editor is not docked here and no designer or icon
        /// is set.
        /// </summary>
        public SourceEditorTabPage(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        
        public void Undo()
        {
            // Undo and redo requests are dropped while focus is elsewhere.
            if (sourceEditor.Focused)
            {
                sourceEditor.Undo();
            }
        }

        public void Redo()
        {
            if (sourceEditor.Focused)
            {
                sourceEditor.Redo();;
            }
        }

        public override void SetTabText(string text)
        {
            this.Text = text;
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("sheet");
            writer.WriteElementString("name", this.Text);
            writer.WriteElementString("sheettype", "source");
            // bool.ToString writes "True" or "False", which Boolean.Parse reads back in any case.
            // Any other text makes loading throw.
            writer.WriteElementString("ismacro", IsMacroTabPage.ToString());

            sourceEditor.SaveToXml(writer);           
                            
            writer.WriteEndElement();
        }

        public override void LoadFromXmlNode(XmlNode node)
        {
            // The name is read first so the sheet name set below uses it; without a name element
            // the tab keeps its current text.
            XmlElement child = node["name"];
            if (child != null)
                SetTabText(child.InnerText);

            child = node["ismacro"];
            if (child != null)
                IsMacroTabPage = Boolean.Parse(child.InnerText);            

            sourceEditor.LoadFromXml(node);            
            sourceEditor.SheetName = this.Text;
        }

        public string[] GetLines()
        {
            // Returns a fresh array copied from the editor's lines.
            return sourceEditor.Lines.ToArray();
        }

        private void SourceEditorTabPage_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking help as handled keeps the request from also reaching parent controls.
            hlpevent.Handled = true;
            sourceEditor.ShowHelp();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SourceEditorTabPage_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
