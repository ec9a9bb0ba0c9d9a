/*
 * Base class for additional panel controls. It holds a location and a size, which defaults to
 * 80×20. Its mouse, double-click and edit hooks are empty virtual methods for subclasses to
 * override.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace DiagramLib.AdditionalControls
{
    public class AddControlBase
    {
        private Size _size = new Size(80, 20);
        private Point _location;
        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }
        
        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {

        }

        public virtual void OnMouseUp(MouseEventArgs e)
        { 
        
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {

        }

        public virtual void OnDoubleClick(object sender, EventArgs e) {
        }

        public virtual void EditProperties(object sender) { 
        
        }

        public Rectangle Bounds {
            get {
                return new Rectangle(Location, Size);
            }
        }

        /// <summary>
        /// Returns this control when position lies inside its own rectangle, otherwise null. The
        /// right and bottom edges count as outside, so at (0,0) with size 80×20 a point at x 80
        /// misses.
        /// </summary>
        public virtual object GetElement(Point position) {
            Rectangle elementRect = new Rectangle(Bounds.Left, Bounds.Top, Size.Width, Size.Height);
            if (elementRect.Contains(position)) return this;
            else return null;
        }


    }
}
