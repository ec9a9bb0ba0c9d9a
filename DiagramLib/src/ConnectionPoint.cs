using System;
using System.Drawing;
using System.Windows.Forms;

namespace DiagramLib
{
    /// <summary>
    /// Repräsentiert einen Verbindungspunkt 
    /// </summary>
    public class ConnectionPoint
    {
        /// <summary>
        /// Fixed 6 by 6 pixel marker by default.
        /// </summary>
        private Size _size = new Size(6, 6);
        private Point _location;
        private DiagramElement _parent;
        private enConnectionPointType _type;
        private enConnectionPointPosition _connectionPointPosition;

        /// <summary>
        /// Gets or sets Location 
        /// </summary>
        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// Gets or sets Size 
        /// </summary>
        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }
        /// <summary>
        /// Gets or sets Bounds 
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // Location is relative to the parent element; Render shifts it into panel
                // coordinates.
                return new Rectangle(this.Location, this.Size);
            }
            set
            {
                this.Location = value.Location;
                this.Size = value.Size;
            }
        }

        /// <summary>
        /// Gets or sets Parent 
        /// </summary>
        public DiagramElement Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Gets or sets type 
        /// </summary>
        public enConnectionPointType Type
        {
            get { return _type; }
            set { _type = value; }
        }


        /// <summary>
        /// Gets or sets ConnectionPointPosition
        /// </summary>
        public enConnectionPointPosition ConnectionPointPosition
        {
            get { return _connectionPointPosition; }
            set { _connectionPointPosition = value; }
        }

        /// <summary>
        /// Zeichenet sich selbst
        /// </summary>
        public void Render(Graphics g)
        {
            Pen pen = new Pen(Color.Black);
            Brush brush = new SolidBrush(Color.Gray);
            Rectangle rect = this.Bounds;
            // Parent must be set before rendering, or this throws.
            rect.Offset(Parent.Location);

            g.FillRectangle(brush, rect);
            g.DrawRectangle(pen, rect);
            pen.Dispose();
            brush.Dispose();
        }

    }
}
