/*
 * An anchor on a diagram element that connections attach to. It keeps a location relative to its
 * parent element, a 6x6 default size, its type, position, state, a name-display flag and the
 * connections attached to it in an UndoRedoList. Bounds combines Location and Size into one
 * rectangle, and GetClientPoint adds the parent's location to give the centre in panel
 * coordinates. Replacing the whole connection list asks the parent's panel to redraw its wires,
 * while AddConnection only appends to the existing list. Render currently draws nothing.
 */
using System;
using System.Drawing;
using DejaVu.Collections.Generic;

using DiagramLib.StateDiagram.Elements;

namespace DiagramLib.StateDiagram
{
    using DiagramElement = DiagramLib.StateDiagram.Elements.DiagramElement;

    public class ConnectionPoint
    {
        #region Attributes

        private string _name;
        /// <summary>
        /// Relative to the parent element's Location, as GetClientPoint adds the two together.
        /// </summary>
        private Point _location;
        private Size _size = new Size(6, 6);        
        private DiagramElement _parent;
        private enConnectionPointType _type;
        private enConnectionPointPosition _connectionPointPosition;
        /// <summary>
        /// Starts as an empty list so AddConnection works without any setup.
        /// </summary>
        private UndoRedoList<Connection> _connectionList = new UndoRedoList<Connection>();        
        private enConnectionPointState _state;
        private bool _showName;

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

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

        public Rectangle Bounds
        {
            get 
            {
                return new Rectangle(Location, Size);
            }

            set
            {
                // Writes through the Location and Size properties, so setting Bounds equals
                // setting both.
                this.Location = value.Location;
                this.Size = value.Size;
            }
        }

        public DiagramElement Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public enConnectionPointType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public enConnectionPointPosition ConnectionPointPosition
        {
            get { return _connectionPointPosition; }        
            set
            {
                _connectionPointPosition = value;
            }        
        }

        public UndoRedoList<Connection> ConnectionList
        {
            get { return _connectionList; }
            set 
            { 
                _connectionList = value;
                // Parent and its ParentPanel must already be set before a list is assigned, since
                // the wires are refreshed right away.
                Parent.ParentPanel.UpdateWires();
            }
        }

        public enConnectionPointState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public bool ShowName
        {
            get { return _showName; }
            set { _showName = value; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Centre of the point in panel coordinates. With Location (10,20), parent at
        /// (100,50) and size 6x6, the result is (113,73). Odd sizes round down by integer division.
        /// </summary>
        public Point GetClientPoint()
        {
            Point res = this.Location;
            // Requires Parent to be set.
            res.X = res.X + (this.Parent.Location.X + this.Bounds.Width / 2);
            res.Y = res.Y + (this.Parent.Location.Y + this.Bounds.Height / 2);                      

            return res;
        }

        public void AddConnection(Connection connection)
        {
            // Appending to the existing list does not trigger the wire refresh that replacing the
            // list does.
            ConnectionList.Add(connection);
        }

        #endregion

        #region Render

        
        public void Render(Graphics g, bool showDetails)
        {            
        }


        #endregion
    }
}
