using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using DejaVu;

namespace DiagramLib.StateDiagram.Elements
{
    /// <summary>
    /// Base of the elements of a state diagram. An element holds its connection points; the
    /// connections themselves live in the points' undoable lists.
    /// </summary>
    public class DiagramElement
    {
        #region Attributes

        private StateDiagramPanel _parentPanel;
        /// <summary>
        /// Location is undoable, so dragging and pasting can be taken back.
        /// </summary>
        private UndoRedo<Point> _location = new UndoRedo<Point>(Point.Empty);
        private Size _size = new Size(GraphConstants.StateDiameter, GraphConstants.StateDiameter);
        private Point _clickPoint;
        private ElementState _state = ElementState.NONE;
        private ConnectionPoint[] _inputConnectionPoints = new ConnectionPoint[0];
        private ConnectionPoint[] _outputConnectionPoints = new ConnectionPoint[0];

        /// <summary>
        /// Location at StartDrag; Drag offsets are measured from it.
        /// </summary>
        private Point dragStartLocation;

        #endregion

        public DiagramElement(StateDiagramPanel parentPanel)
        {
            _parentPanel = parentPanel;
        }

        #region Properties

        public StateDiagramPanel ParentPanel
        {
            get { return _parentPanel; }
            set { _parentPanel = value; }
        }

        public Point Location
        {
            get { return _location.Value; }
            set { _location.Value = value; }
        }

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Click position relative to Location, set by the panel on mouse down.
        /// </summary>
        public Point ClickPoint
        {
            get { return _clickPoint; }
            set { _clickPoint = value; }
        }

        public Rectangle Bounds
        {
            get { return new Rectangle(Location, Size); }
        }

        public ElementState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public ConnectionPoint[] InputConnectionPoints
        {
            get { return _inputConnectionPoints; }
            set { _inputConnectionPoints = value; }
        }

        public ConnectionPoint[] OutputConnectionPoints
        {
            get { return _outputConnectionPoints; }
            set { _outputConnectionPoints = value; }
        }

        #endregion

        #region Code generation

        /// <summary>
        /// Elements without code (text fields) give no lines.
        /// </summary>
        public virtual string[] WriteCode(CodeGenerator cg)
        {
            return new string[0];
        }

        #endregion

        #region Serialization

        public void WriteToXml(XmlWriter writer)
        {
            WriteToXml(writer, null);
        }

        /// <summary>
        /// A non-empty modifySignalName is written in front of every signal name of the points, as
        /// Connection.WriteToXml does, so copied elements and connections still match.
        /// </summary>
        public void WriteToXml(XmlWriter writer, string modifySignalName)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("identifier", GetIdentifier());
            writer.WriteElementString("x", Location.X.ToString());
            writer.WriteElementString("y", Location.Y.ToString());
            WriteParametersToXml(writer);

            writer.WriteStartElement("inputs");
            WritePointsToXml(writer, InputConnectionPoints, modifySignalName);
            writer.WriteEndElement();

            writer.WriteStartElement("outputs");
            WritePointsToXml(writer, OutputConnectionPoints, modifySignalName);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        private void WritePointsToXml(XmlWriter writer, ConnectionPoint[] points, string modifySignalName)
        {
            foreach (ConnectionPoint point in points)
            {
                writer.WriteStartElement("point");
                writer.WriteElementString("name", point.Name);
                foreach (Connection connection in point.ConnectionList)
                {
                    writer.WriteElementString("signalname", modifySignalName + connection.SignalName);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Type name the panel reads back in "identifier" to create the element.
        /// </summary>
        protected virtual string GetIdentifier()
        {
            return "";
        }

        /// <summary>
        /// Writes the parameters of the derived element.
        /// </summary>
        protected virtual void WriteParametersToXml(XmlWriter writer)
        {
        }

        public virtual void ReadFromXml(XmlNode node)
        {
            XmlElement xel = node["x"];
            XmlElement yel = node["y"];
            if (xel != null && yel != null)
                Location = new Point(int.Parse(xel.InnerText), int.Parse(yel.InnerText));
        }

        /// <summary>
        /// Fills each input point with placeholder connections that carry only the signal name;
        /// the panel swaps them for the connections read under "Connections".
        /// </summary>
        public void ReadFromXmlInputs(XmlNode node)
        {
            ReadPointsFromXml(node["inputs"], InputConnectionPoints);
        }

        public void ReadFromXmlOutputs(XmlNode node)
        {
            ReadPointsFromXml(node["outputs"], OutputConnectionPoints);
        }

        private void ReadPointsFromXml(XmlNode pointsNode, ConnectionPoint[] points)
        {
            if (pointsNode == null)
                return;

            // Points are matched by their order, which is fixed by the element type.
            int i = 0;
            foreach (XmlNode pointNode in pointsNode.SelectNodes("point"))
            {
                if (i >= points.Length)
                    break;
                ConnectionPoint point = points[i++];
                point.ConnectionList.Clear();
                foreach (XmlNode signalNode in pointNode.SelectNodes("signalname"))
                {
                    Connection placeholder = new Connection();
                    placeholder.SignalName = signalNode.InnerText;
                    point.ConnectionList.Add(placeholder);
                }
            }
        }

        #endregion

        #region Dragging

        public void StartDrag()
        {
            dragStartLocation = Location;
        }

        /// <summary>
        /// diffx and diffy are totals since StartDrag, as with Connection.Drag.
        /// </summary>
        public void Drag(int diffx, int diffy)
        {
            Location = new Point(dragStartLocation.X + diffx, dragStartLocation.Y + diffy);
        }

        public void EndDrag()
        {
            // Further Drag calls without a new StartDrag go on from the reached place.
            dragStartLocation = Location;
        }

        #endregion

        public virtual void ShowPropertyDialog(GraphDesignerTabPage tabPage)
        {
        }

        #region Connections

        public List<Connection> GetAllConnections(enSearchConnectionType whichConnectionType)
        {
            List<Connection> result = new List<Connection>();
            if (whichConnectionType != enSearchConnectionType.OnlyOutputs)
            {
                foreach (ConnectionPoint point in InputConnectionPoints)
                    result.AddRange(point.ConnectionList);
            }
            if (whichConnectionType != enSearchConnectionType.OnlyInputs)
            {
                foreach (ConnectionPoint point in OutputConnectionPoints)
                    result.AddRange(point.ConnectionList);
            }
            return result;
        }

        public void MakeConnectionWires()
        {
            foreach (Connection connection in GetAllConnections(enSearchConnectionType.InputsAndOutputs))
            {
                connection.GenerateWires();
            }
        }

        /// <summary>
        /// The connection lists are undone, the ends held by the connections are not: they are
        /// pointed back to the points whose lists hold them.
        /// </summary>
        public void UpdateAfterUndoRedo()
        {
            foreach (ConnectionPoint point in InputConnectionPoints)
            {
                foreach (Connection connection in point.ConnectionList)
                    connection.InputConnectionPoint = point;
            }
            foreach (ConnectionPoint point in OutputConnectionPoints)
            {
                foreach (Connection connection in point.ConnectionList)
                    connection.OutputConnectionPoint = point;
            }
        }

        public Connection FindConnection(string signalName)
        {
            foreach (Connection connection in GetAllConnections(enSearchConnectionType.InputsAndOutputs))
            {
                if (connection.SignalName == signalName)
                    return connection;
            }
            return null;
        }

        /// <summary>
        /// Only outgoing connections are searched, so each connection is found at its source alone.
        /// </summary>
        public Connection FindConnection(Point location)
        {
            foreach (Connection connection in GetAllConnections(enSearchConnectionType.OnlyOutputs))
            {
                if (connection.ContainsPoint(location))
                    return connection;
            }
            return null;
        }

        public Connection FindSelectedConnection()
        {
            foreach (Connection connection in GetAllConnections(enSearchConnectionType.OnlyOutputs))
            {
                if (connection.IsSelected)
                    return connection;
            }
            return null;
        }

        #endregion

        #region Hit tests

        public virtual DiagramElement GetElement(Point location)
        {
            if (Bounds.Contains(location))
                return this;
            return null;
        }

        /// <summary>
        /// Point bounds are relative to the element, so the location is moved into that space.
        /// </summary>
        public ConnectionPoint GetConnectionPointFromPoint(Point location)
        {
            ConnectionPoint point = GetConnectionPointFromPoint(location, enConnectionPointType.CPT_OUTPUT);
            if (point == null)
                point = GetConnectionPointFromPoint(location, enConnectionPointType.CPT_INPUT);
            return point;
        }

        public ConnectionPoint GetConnectionPointFromPoint(Point location, enConnectionPointType type)
        {
            Point relative = new Point(location.X - Location.X, location.Y - Location.Y);
            ConnectionPoint[] points = type == enConnectionPointType.CPT_INPUT ? InputConnectionPoints : OutputConnectionPoints;
            foreach (ConnectionPoint point in points)
            {
                if (point.Bounds.Contains(relative))
                    return point;
            }
            return null;
        }

        public void ClearAllConnectionPointSelections()
        {
            foreach (ConnectionPoint point in InputConnectionPoints)
                point.State = enConnectionPointState.Normal;
            foreach (ConnectionPoint point in OutputConnectionPoints)
                point.State = enConnectionPointState.Normal;
        }

        #endregion

        #region Render

        public virtual void Render(Graphics g, bool showDetails)
        {
        }

        /// <summary>
        /// Draws the outgoing connections; the panel calls this for all elements before Render,
        /// so the elements lie on top of the wires.
        /// </summary>
        public void RenderConnections(Graphics g, bool showDetails)
        {
            foreach (Connection connection in GetAllConnections(enSearchConnectionType.OnlyOutputs))
            {
                connection.Render(g, showDetails);
            }
        }

        #endregion
    }
}
