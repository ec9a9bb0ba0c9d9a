/*
 * Base class for the designer's sheet pages: it keeps a macro flag and the owning GraphicDesigner,
 * and its empty virtual hooks for tab text, XML load and save, and activation do nothing unless a
 * subclass overrides them; GraphicDesigner calls SaveToXml on every page when saving and Activated
 * when a tab header is clicked.
 */
using System.Windows.Forms;
using System.Xml;

namespace DiagramLib
{
    public class GraphDesignerTabPage : TabPage
    {
        private bool _isMacroTabPage;
        private GraphicDesigner _theDesigner;


        public bool IsMacroTabPage
        {
            get
            {
                return _isMacroTabPage;
            }
            set
            {
                _isMacroTabPage = value;
            }
        }

        public GraphicDesigner TheDesigner
        {
            get { return _theDesigner; }
            set { _theDesigner = value; }
        }

        public virtual void SetTabText(string text)
        {
        }

        public virtual void LoadFromXmlNode(XmlNode node)
        {
        }

        public virtual void SaveToXml(XmlWriter writer)
        {
        }

        public virtual void Activated()
        {
        }
    }
}
