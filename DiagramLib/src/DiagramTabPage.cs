using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace DiagramLib
{
    public class DiagramTabPage : GraphDesignerTabPage
    {
        DiagramPanel diagramPanel = new DiagramPanel();
        float currentScaleFactor = 1f;
        private System.ComponentModel.IContainer components = null;

        public DiagramTabPage(bool isMacro, GraphicDesigner gd)
        {
            InitializeComponent();

            diagramPanel.Parent = this;
            diagramPanel.GridColor = Color.LightBlue;
            diagramPanel.GridSize = new Size(10, 10);

            // Handler installieren
            diagramPanel.OnSelectMacro += new DiagramPanel.delegateOnSelectMacro(diagramPanel_OnSelectMacro);

            // The page starts with a prebuilt empty diagram. LoadFromXmlNode later fills the same
            // panel.
            TestCases.BuildEmptyDiagram(diagramPanel.DiagramPaths, diagramPanel);
            SetTabText("Main");
            IsMacroTabPage = isMacro;

            if (isMacro)
                ImageIndex = 0;     // image zur Anzeige ob Macro 
            else
                ImageIndex = 2;

            TheDesigner = gd;       // Damit man herankommt, falls man eine Nachrichtenbox anzeigen will.

            // Trick um das Fenster zu aktualisieren, normalerweise
            // wird dies erkannt und das Fenster bleibt unveraendert
            float savedScale = currentScaleFactor;
            SetScale(currentScaleFactor);
            System.Threading.Thread.Sleep(10);
            SetScale(0.9f);
            System.Threading.Thread.Sleep(10);
            SetScale(savedScale);
        }

        private void Vsb_ValueChanged(object sender, EventArgs e)
        {
            using (Graphics g = diagramPanel.CreateGraphics())
            {
                g.FillRectangle(Brushes.White, 10, 10, 30, 20);
                g.DrawString((sender as VScrollBar).Value.ToString(), this.Font, Brushes.Black, 10f, 10f);
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Tabpage aktiv wird. Der letzte Scroll-Wert wird auf die zuletzt
        /// verwendete Tabpage uebernommen.
        /// </summary>
        public override void Activated()
        {
            // Only the vertical position is restored from the last vertical Scroll event, and the
            // horizontal scroll is always reset to 0.
            AutoScrollPosition = new Point(0, lastScrollPosition);
        }

        int lastScrollPosition;

        private void DiagramTabPage_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                lastScrollPosition = e.NewValue;
        }

        private void DiagramTabPage_ClientSizeChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Liefert das DiagramPanel zurueck, das innerhalb dieser Tabpage
        /// verwaltet wird.
        /// </summary>
        /// <returns></returns>
        public DiagramPanel GetDiagramPanel()
        {
            return diagramPanel;
        }

        /// <summary>
        /// Skalierungsfaktor setzen z.B. 1 fuer 100%
        /// </summary>
        /// <param name="scale"></param>
        public void SetScale(float scale)
        {
            currentScaleFactor = scale;
            diagramPanel.ScaleFactor = scale;
        }

        /// <summary>
        /// Verschiebung setzen (delta ist der MouseDelta z.B. 120)
        /// </summary> 
        /// <param name="delta"></param>
        private void SetTranslate(int delta)
        {
            diagramPanel.SetTranslate(delta);
        }


        public override void SetTabText(string text)
        {
            // das Panel darf auch die Reiter-Bezeichung erfahren
            diagramPanel.SheetName = text;
            diagramPanel.Invalidate();
            Text = text;
        }

        public void RenameMacro(string newName, string oldName)
        {
            diagramPanel.RenameMacro(newName, oldName);
        }

        public void ProjectLoadComplete()
        {
            diagramPanel.ProjectLoadComplete();
        }

        void diagramPanel_OnSelectMacro(string macroName)
        {
            // im aktuellen GraphDesigner das 
            // entsprechende Tab-Sheet aktivieren
            if (String.IsNullOrEmpty(macroName))
            {
                MessageBox.Show("Kein Macro zugewiesen");
                return;
            }

            TabPage tabToSelect = null;
            // This assumes the page sits directly inside a TabControl. Macros are matched by the
            // exact tab text, and the first match wins.
            TabControl tc = (TabControl) this.Parent;
            foreach (TabPage tabPage in tc.TabPages)
            {
                if (tabPage.Text == macroName)
                {
                    tabToSelect = tabPage;
                    break;
                }
            }

            if (tabToSelect != null)
                tc.SelectTab(tabToSelect);
            else
                MessageBox.Show("Macro \"" + macroName + "\" nicht gefunden");
        }

        public override void LoadFromXmlNode(XmlNode node)
        {
            XmlElement child = node["name"];
            if (child != null)
                SetTabText(child.InnerText);

            child = node["ismacro"];
            if (child != null)
            {
                // bool.Parse takes "True" or "False" in any case, which is the form SaveToXml
                // writes; any other text throws.
                IsMacroTabPage = bool.Parse(child.InnerText);
                if (IsMacroTabPage)
                    ImageIndex = 0;     
                else
                    ImageIndex = 2;
            }

            diagramPanel.LoadFromXml(node);

            // das Panel darf auch die Reiter-Bezeichung erfahren
            diagramPanel.SheetName = Text;
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("sheet");
            writer.WriteElementString("name", Text);
            writer.WriteElementString("sheettype", "diagram");
            writer.WriteElementString("ismacro", IsMacroTabPage.ToString());

            diagramPanel.SaveToXml(writer);

            writer.WriteEndElement();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Holding Ctrl while scrolling the wheel zooms by 0.05 per notch, clamped to the range
            // 0.5 to 3.0. For example, 1.0 goes to 1.05 on one notch up. Without Ctrl the wheel
            // delta scrolls the diagram instead.
            if (Control.ModifierKeys == Keys.Control)
            {
                if (e.Delta > 0)
                {
                    currentScaleFactor += 0.05f;
                    if (currentScaleFactor > 3f)
                        currentScaleFactor = 3f;
                }
                else
                {
                    currentScaleFactor -= 0.05f;
                    if (currentScaleFactor < 0.5f)
                        currentScaleFactor = .5f;
                }
                SetScale(currentScaleFactor);
            }
            else
            {
                SetTranslate(e.Delta);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new Size(391, 420);
            this.Text = "owHelp";
            this.Scroll += new ScrollEventHandler(this.DiagramTabPage_Scroll);
            this.ClientSizeChanged += new EventHandler(this.DiagramTabPage_ClientSizeChanged);
            this.ResumeLayout(false);
        }
    }
}
