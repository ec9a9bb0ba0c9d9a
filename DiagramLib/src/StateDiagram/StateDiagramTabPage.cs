/*
 * A tab page hosting one StateDiagramPanel, which it creates itself and wires up in its
 * constructor. It forwards zoom, scroll and resize input to the panel, relays the panel's
 * show-properties event to its own subscribers, and remembers the vertical scroll position so
 * Activated can restore it. SaveToXml writes a "sheet" element with name, type and macro flag,
 * followed by the panel's content, and LoadFromXmlNode reads the same layout back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace DiagramLib.StateDiagram
{
    public class StateDiagramTabPage : GraphDesignerTabPage
    {
        public delegate void onShowPropertiesDelegate( object ObjectToShow );
        public event onShowPropertiesDelegate OnShowProperties;

        private int lastScrollPosition;
        /// <summary>
        /// Created by the field initializer, so it exists before InitializeComponent subscribes to
        /// its event.
        /// </summary>
        private StateDiagramPanel diagramPanel = new StateDiagramPanel();
        private float currentScaleFactor = 1.0f;

        private string _name;
        private IContainer components = null;

        public StateDiagramTabPage( bool isMacro, GraphicDesigner gd ) : base()
        {
            InitializeComponent();
            diagramPanel.Parent = this;
            diagramPanel.GridColor = System.Drawing.Color.LightBlue;
            diagramPanel.GridSize = new Size(10, 10);
            IsMacroTabPage = isMacro;

            diagramPanel.ParentTabPage = this;
            this.ImageIndex = 3;
            this.TheDesigner = gd;
        }

        /// <summary>
        /// Container-based constructor; unlike the other constructor, it does not attach the panel
        /// as a child or set the panel's ParentTabPage.
        /// </summary>
        public StateDiagramTabPage( IContainer container )
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Setting the name also pushes it to the panel's DiagramName.
        /// </summary>
        public string Name
        {
            set
            {
                _name = value;
                diagramPanel.DiagramName = value;
            }
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Restores only the vertical position, captured by the Scroll handler; horizontal scroll
        /// resets to 0.
        /// </summary>
        public override void Activated()
        {
            this.AutoScrollPosition = new Point(0, lastScrollPosition);
        }

        private void StateDiagramTabPage_Scroll( object sender, ScrollEventArgs e )
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                this.lastScrollPosition = e.NewValue;
        }

        public void SetScale( float scale )
        {
            this.currentScaleFactor = scale;
            this.diagramPanel.ScaleFactor = scale;
        }

        private void SetTranslate( int delta )
        {
            diagramPanel.SetTranslate(delta);
        }

        private void diagramPanel_OnShowProperties(object ObjectToShow)
        {
            if( OnShowProperties != null )
                OnShowProperties(ObjectToShow);
        }

        private void StateDiagramTabPage_SizeChanged(object sender, EventArgs e)
        {
            this.diagramPanel.SetSize();
        }

        /// <summary>
        /// Clears existing elements before reading. LoadFromXmlNode does not clear, and it also
        /// applies the name and macro flag.
        /// </summary>
        public void ReadFromXml( XmlNode node )
        {
            diagramPanel.DiagramElements.Clear();
            diagramPanel.ReadFromXml( node, false );
        }

        public void WriteToXml( XmlWriter writer )
        {
            this.diagramPanel.WriteToXml( writer );
        }

        override public void LoadFromXmlNode( XmlNode node )
        {
            XmlElement nameel = node["name"];
            if( nameel != null ) this.SetTabText( nameel.InnerText );

            XmlElement ismacro = node["ismacro"];
            if (ismacro != null)
            {
                this.IsMacroTabPage = bool.Parse(ismacro.InnerText);
            }
            diagramPanel.ReadFromXml(node, false);
            // Runs after SetTabText, so the panel's sheet name matches the loaded tab text.
            diagramPanel.SheetName = this.Text;
        }

        override public void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("sheet");
            writer.WriteElementString("name", this.Text);
            writer.WriteElementString("sheettype", "statediagram");
            writer.WriteElementString("ismacro", this.IsMacroTabPage.ToString() );
            this.diagramPanel.WriteToXml(writer);
            writer.WriteEndElement();        
        }

        public void WriteDebugInformation( XmlWriter writer )
        {
        }

        public override void SetTabText(string text)
        {
            this.diagramPanel.Invalidate();
            this.Text = text;
        }

        /// <summary>
        /// Ctrl+wheel zooms in steps of 0.05, clamped to 0.5–3.0; for example, 2.98 plus one notch
        /// gives 3.03, which is clamped to 3.0. Without Ctrl, the wheel delta is passed to the
        /// panel's translation.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if( Control.ModifierKeys == Keys.Control )
            {
                if (e.Delta > 0)
                {
                    currentScaleFactor += 0.05f;
                    if (currentScaleFactor > 3.0f)
                        currentScaleFactor = 3.0f;
                }
                else
                {
                    currentScaleFactor -= 0.05f;
                    if (currentScaleFactor < 0.5f)
                        currentScaleFactor = 0.5f;
                }
                this.SetScale(currentScaleFactor);
            }
            else
            {
                this.SetTranslate(e.Delta);
            }

        }

        public StateDiagramPanel GetDiagramPanel()
        {
            return diagramPanel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks the scroll, resize and panel property events that the handlers above depend on.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StateDiagramTabPage
            // 
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.StateDiagramTabPage_Scroll);
            this.SizeChanged += new System.EventHandler(this.StateDiagramTabPage_SizeChanged);
            this.diagramPanel.OnShowProperties += new StateDiagramPanel.onShowPropertiesDelegate(this.diagramPanel_OnShowProperties);
            this.ResumeLayout(false);

        }
    }
}
