/*
 * Base class for diagram elements. It holds the position, size, selection state and click point,
 * and gives default drawing, hit testing, code generation and XML behaviour that subclasses
 * override. The subclasses shown set Location during Render, so Bounds and the hit tests reflect
 * the last layout.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace DiagramLib
{
    [Serializable]
    public class DiagramElement : ICloneable
    {
        #region private variables
        private Point _location;
        private Point _clickPoint;
        /// <summary>
        /// Used unless a subclass constructor sets its own size.
        /// </summary>
        private Size _size = new Size(80, 20);
        private ElementState _state;
        #endregion

        #region properties
        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }
        public Point ClickPoint
        {
            get { return _clickPoint; }
            set { _clickPoint = value; }
        }
        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }
        public ElementState State
        {
            get { return _state; }
            set { _state = value; }
        }
        public Rectangle Bounds
        {
            get
            {
                return new Rectangle(Location, Size);
            }
        }
        #endregion

        #region constructor/destructor

        public DiagramElement()
        {
        }
        #endregion

        #region public members

        /// <summary>
        /// Null means the element emits no code lines. GetConstants likewise returns null when an
        /// element defines no constants.
        /// </summary>
        public virtual string[] WriteCode(CodeGenerator cg)
        {
            return null;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference fields are shared with the original.
        /// The subclasses with settings build a new instance instead.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
        public virtual void Render(Graphics g, Point pos)
        {
            Pen pen = new Pen(Brushes.Red);
            pen.DashStyle = DashStyle.Solid;
            pen.Dispose();
        }
        /// <summary>
        /// The hit box reaches 10 pixels above and below the shape. Location (160, 50) with size
        /// 80x30 gives a box from y = 40 to y = 90, and Rectangle.Contains excludes 90 itself.
        /// </summary>
        public virtual object GetElement(Point position)
        {
            Rectangle rec = Bounds;
            rec = new Rectangle(Bounds.Left, Bounds.Top - 10, Size.Width, Size.Height+20);
            if (rec.Contains(position))
                return this;
            else
                return null;
        }
        /// <summary>
        /// Tests the top half of that same enlarged box. For the example above, that is y from 40
        /// up to but not including 65.
        /// </summary>
        public virtual bool IsUpperArea(Point position)
        {
            Rectangle rec = Bounds;
            rec = new Rectangle(Bounds.Left, Bounds.Top - 10, Size.Width, Size.Height + 20);
            rec.Height /= 2;
            return rec.Contains(position);
        }

        public virtual DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            return DialogResult.Cancel;
        }

        public virtual Size GetSize(Graphics g, enPathWidthSide pathWidthSide)
        {
            return Size;
        }
        public virtual void SaveToXml(XmlWriter writer)
        {

        }

        public virtual void LoadFromXml(XmlNode node)
        {

        }
        public virtual bool IsDefinitionOk()
        {
            return true;
        }

        public virtual void ProjektLoadComplete()
        {
        }

        public virtual List<KeyValuePair<string,string>> GetConstants()
        {
            return null;
        }


        #endregion
    }
}
