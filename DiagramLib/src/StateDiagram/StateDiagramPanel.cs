/*
 * Hosts an editable state diagram in a Windows Forms control. It keeps the diagram's elements in
 * an undo-aware list and paints them in this order: grid, connection wires, elements, a temporary
 * wire or selection rectangle, then a zoom hint, all under a scroll offset and a scale transform.
 * Mouse input becomes selection, element or wire dragging, rubber-band selection, or a new
 * connection from one state's output point to another state's input point. Each mouse position is
 * first mapped into diagram coordinates by adding the scroll values and dividing by the scale
 * factor. Edits run inside UndoRedoManager commands, and after an undo or redo the panel refreshes
 * its elements, rebuilds wires and renumbers signal names. The diagram can be saved to and loaded
 * from XML, copied or pasted through the clipboard as XML text, and turned into a signal-index
 * table and a short source-code skeleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DejaVu;
using DejaVu.Collections.Generic;
using DiagramLib.StateDiagram.Elements;

namespace DiagramLib.StateDiagram {
    using DiagramElement = DiagramLib.StateDiagram.Elements.DiagramElement;
    using ElementState = DiagramLib.StateDiagram.Elements.ElementState;
    /// <summary>
    /// panel for a single state diagram
    /// </summary>
    public class StateDiagramPanel : Control {
        /// <summary>
        /// Setup order: InitializeComponent hooks SizeChanged, the styles give owner-drawn,
        /// double-buffered painting, and the scroll bars are docked children whose changes only
        /// store an offset and repaint.
        /// </summary>
        public StateDiagramPanel() {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint |
            ControlStyles.Opaque |
            ControlStyles.ResizeRedraw |
            ControlStyles.Selectable |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer, true);
            // UndoRedoManager is used through static members, so this handler runs after every
            // undo or redo in the process, not only those that touched this panel.
            UndoRedoManager.CommandDone += UndoRedoManager_CommandDone;

            // Both scroll bars start with default ranges; SetScrollBarValues later sets their
            // visibility, step sizes and maximum from the diagram size.
            vScrollBar = new VScrollBar();
            vScrollBar.Parent = this;
            vScrollBar.Dock = DockStyle.Right;
            vScrollBar.ValueChanged += VScrollBar_ValueChanged;

            hScrollBar = new HScrollBar();
            hScrollBar.Parent = this;
            hScrollBar.Dock = DockStyle.Bottom;
            hScrollBar.ValueChanged += HScrollBar_ValueChanged;

            // Font and brush for the zoom hint that OnPaint draws in untransformed pixel
            // coordinates.
            FontZoomInfo = new Font("Arial", 10);
            BrushZoomInfo = new SolidBrush(Color.FromArgb(200, Color.Red));
            myGraphics = CreateGraphics();

            //Hinzufuegen des StartSymbols
            var startElement = new StateElement(this);
            // A new panel always holds one start state at (200, 20); DeleteSelectedElements
            // refuses to delete a start state, so the diagram keeps one.
            startElement.Text = "Start";
            startElement.IsStartState = true;
            startElement.Location = new Point(200, 20);
            DiagramElements.Add(startElement);
        }

        /// <summary>
        /// Signature of the handler told which object was clicked; OnMouseDown raises it with the
        /// element under a left click.
        /// </summary>
        public delegate void onShowPropertiesDelegate(object ObjectToShow);

        public event onShowPropertiesDelegate OnShowProperties;

        #region Private member
        /// <summary>
        /// Rectangle of SystemInformation.DragSize centred on the last left press, in diagram
        /// coordinates; while it is non-empty and the cursor leaves it, OnMouseMove starts a drag,
        /// wire or rubber band. OnMouseUp resets it to Empty.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;
        /// <summary>
        /// Diagram coordinates of the last press of any button: origin of the temporary wire,
        /// target of a paste and location of an element added from the context menu.
        /// </summary>
        private Point lastMouseDownPoint;
        /// <summary>
        /// List order matters: OnPaint draws later entries on top, while every Find method returns
        /// the first match in list order, and RenameConnections numbers signals in this order.
        /// </summary>
        private UndoRedoList<DiagramElement> _diagramElements = new UndoRedoList<DiagramElement>();
        /// <summary>
        /// Diagram extent after padding and scaling, in pixels; SetScrollBarValues compares it with
        /// the control size.
        /// </summary>
        private Size currentDiagramSize;
        private Bitmap gridBitmap = null;
        /// <summary>
        /// Static, so shared by every panel; MakeSourceCode resets it to 0.
        /// </summary>
        private static int tempLabelIndex = 0;

        private DiagramElement selectedElement = null;
        private Connection selectedConnection = null;
        private List<DiagramElement> selectedElements = new List<DiagramElement>();
        /// <summary>
        /// Element pressed by the last left click; non-null means a move outside the drag box drags
        /// the selected elements.
        /// </summary>
        private DiagramElement pressedElement = null;
        /// <summary>
        /// Output point (or right-clicked point) where a wire started; OnMouseUp clears it.
        /// </summary>
        private ConnectionPoint pressedConnectionPoint = null;
        /// <summary>
        /// Input point currently highlighted as a valid wire target; OnMouseUp connects to it and
        /// then returns it to Normal.
        /// </summary>
        private ConnectionPoint lastMatchingConnectionPoint = null;
        /// <summary>
        /// Point.Empty means no temporary wire is drawn, so a wire end exactly at (0, 0) is not
        /// shown.
        /// </summary>
        private Point tempWireDestPoint = Point.Empty;
        private Rectangle tempSelectionRectangle = Rectangle.Empty;
        private bool isDragging = false;
        /// <summary>
        /// Filled only by MakeSourceCode through GetSignalDictionary; it stays null until then, and
        /// WriteAllSignalSymbols and GetIndexOfConnectionBySignalname depend on it.
        /// </summary>
        private Dictionary<string, int> connectionDictionary = null; //--- of type <name,index>
        /// <summary>
        /// Replaced with an empty list on each MakeSourceCode call.
        /// </summary>
        public List<string> usedRefList = new List<string>();
        /// <summary>
        /// Scroll offsets in screen pixels; they are added before dividing by the scale factor when
        /// mapping mouse positions, and subtracted after scaling when painting.
        /// </summary>
        private int verticalScrollValue = 0;
        private int horizontalScrollValue = 0;
        private Font FontZoomInfo;
        private Brush BrushZoomInfo;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Public properties
        private Graphics myGraphics = null;
        private string _diagramName;
        private string _sheetName;
        private Size _gridSize = new System.Drawing.Size(GraphConstants.GridSize, GraphConstants.GridSize);
        private Color _gridColor = System.Drawing.Color.LightBlue;
        private bool _showDetails = false;
        private GraphDesignerTabPage _parentTabPage;
        /// <summary>
        /// Zoom factor; 1.0 draws diagram units as pixels, 2.0 draws them twice as large.
        /// </summary>
        private float _scaleFactor = 1.0F;


        /// <summary>
        /// the list with the elements in the panel
        /// </summary>
        public UndoRedoList<DiagramElement> DiagramElements {
            // The setter swaps the list without repainting, resizing or rebuilding wires.
            get { return _diagramElements; }
            set { this._diagramElements = value; }
        }

        /// <summary>
        /// sice of the gridpoints
        /// </summary>
        public System.Drawing.Size GridSize {
            get { return _gridSize; }
            set { _gridSize = value; }
        }

        /// <summary>
        /// color of the gridpoints
        /// </summary>
        public System.Drawing.Color GridColor {
            get { return _gridColor; }
            set {
                _gridColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// The setter also renames the control and sets its parent's Text, so it needs a parent;
        /// ReadFromXml calls it when the node has a "name" child.
        /// </summary>
        public string DiagramName {
            get { return _diagramName; }
            set {
                _diagramName = value;
                Name = value;
                Parent.Text = value;
            }
        }

        /// <summary>
        /// if true all connection points will be shown
        /// </summary>
        public bool ShowDetails {
            // Passed to every Render and RenderConnections call; the setter does not repaint, so a
            // change shows on the next paint.
            get { return this._showDetails; }
            set { this._showDetails = value; }
        }

        public string SheetName {
            get { return _sheetName; }
            set {
                _sheetName = value;
            }
        }

        public GraphDesignerTabPage ParentTabPage {
            get { return _parentTabPage; }
            set {
                _parentTabPage = value;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The setter recomputes the scaled diagram size, which in turn updates the scroll bars and
        /// repaints.
        /// </summary>
        public float ScaleFactor {
            get { return _scaleFactor; }
            set {
                _scaleFactor = value;
                setSize();
                SetScrollBarValues();
                Invalidate();
            }
        }

        /// <summary>
        /// set size of diagram depending on DiagramElements
        /// </summary>
        /// <returns></returns>
        private void setSize() {
            // Example: elements reaching x 500, y 300 give 540x340 from getCurrentDiagramSize,
            // 580x380 after the extra 40 here, and 870x570 at scale 1.5.
            currentDiagramSize = getCurrentDiagramSize();
            currentDiagramSize.Height += 40;
            currentDiagramSize.Width += 40;

            // Scaling happens after padding, so the padding grows with the zoom as well.
            currentDiagramSize.Height = (int)(currentDiagramSize.Height * _scaleFactor);
            currentDiagramSize.Width = (int)(currentDiagramSize.Width * _scaleFactor);
            SetScrollBarValues();
            Invalidate();
        }
        /// <summary>
        /// Berechnen der aktuellen Diagrammgröße anhand der vorhandenen Elemente
        /// </summary>
        /// <returns></returns>
        private Size getCurrentDiagramSize() {
            // Starting from 0 means elements at negative coordinates never enlarge the result.
            int width = 0;
            int height = 0;

            foreach (var element in DiagramElements) {
                if (element.Location.X + element.Size.Width > width) width = element.Location.X + element.Size.Width;
                if (element.Location.Y + element.Size.Height > height) height = element.Location.Y + element.Size.Height;
                // Only the first output point of each state is checked, which assumes every state
                // has at least one output point.
                if (element is StateElement) {
                    //Berücksichtigung Wire wenn State unmittelbar links neben einem anderem State
                    if (element.OutputConnectionPoints[0].ConnectionList.Count > 0) {
                        foreach (var connection in element.OutputConnectionPoints[0].ConnectionList) {
                            // A connection's DragPoint is taken as an offset from its output
                            // point's client position, so a wire bent far to the right or below
                            // its state still fits inside the scrollable area.
                            if (connection.DragPoint.X + element.OutputConnectionPoints[0].GetClientPoint().X > width) width = connection.DragPoint.X + element.OutputConnectionPoints[0].GetClientPoint().X;
                            if (connection.DragPoint.Y + element.OutputConnectionPoints[0].GetClientPoint().Y > height) height = connection.DragPoint.Y + element.OutputConnectionPoints[0].GetClientPoint().Y;
                        }
                    }
                }
            }
            // A further 40 pixels of padding on top of the element extent.
            return new Size(width + 40, height + 40);
        }

        /// <summary>
        /// Steps one LargeChange per call, clamped to the bar's range; only an exact Shift modifier
        /// scrolls horizontally, so Shift+Ctrl still scrolls vertically. A negative delta moves
        /// right or down, a positive one left or up, and a hidden bar is left untouched.
        /// </summary>
        public void SetTranslate(int delta) {
            int value;
            // Example: vertical Value 100, LargeChange 40, delta -120 gives 140; with Maximum 130
            // it is clamped to 130.
            if (Control.ModifierKeys == Keys.Shift) {
                value = this.hScrollBar.Value;
                if (this.hScrollBar.Visible) {
                    if (delta < 0) value += this.hScrollBar.LargeChange; else value -= this.hScrollBar.LargeChange;
                    if (value > this.hScrollBar.Maximum) value = this.hScrollBar.Maximum;
                    if (value < this.hScrollBar.Minimum) value = this.hScrollBar.Minimum;
                    this.hScrollBar.Value = value;
                }
            }
            else {
                value = this.vScrollBar.Value;
                if (this.vScrollBar.Visible) {
                    if (delta < 0) value += this.vScrollBar.LargeChange; else value -= this.vScrollBar.LargeChange;
                    if (value > this.vScrollBar.Maximum) value = this.vScrollBar.Maximum;
                    if (value < this.vScrollBar.Minimum) value = this.vScrollBar.Minimum;
                    this.vScrollBar.Value = value;
                }
            }
        }
        private void VScrollBar_ValueChanged(object sender, EventArgs e) {
            // Only stores the offset and repaints; OnPaint and the mouse mapping read
            // verticalScrollValue, not the bar.
            verticalScrollValue = vScrollBar.Value;
            Invalidate();
        }
        private void HScrollBar_ValueChanged(object sender, EventArgs e) {
            // Same as the vertical handler, for the horizontal offset.
            horizontalScrollValue = hScrollBar.Value;
            Invalidate();
        }
        /// <summary>
        /// Visibility is decided by comparing the scaled diagram size with the full control size,
        /// including the area the bars cover; hiding a bar also resets its stored offset to 0.
        /// </summary>
        public void SetScrollBarValues() {
            if (currentDiagramSize.Height < Height) {
                vScrollBar.Visible = false;
                verticalScrollValue = 0;
            }
            else {
                vScrollBar.Visible = true;
            }

            if (currentDiagramSize.Width < Width) {
                hScrollBar.Visible = false;
                horizontalScrollValue = 0;
            }
            else {
                hScrollBar.Visible = true;
            }

            if (vScrollBar.Visible) {
                vScrollBar.Minimum = 0;
                // Example: Height 400 gives SmallChange 20 and LargeChange 40; a 1000-pixel-high
                // diagram with the horizontal bar (17 high) shown gives Maximum 600 + 17 + 40 =
                // 657.
                vScrollBar.SmallChange = Height / 20;
                vScrollBar.LargeChange = Height / 10;
                vScrollBar.Maximum = currentDiagramSize.Height - Height;
                if (hScrollBar.Visible) {
                    // Adds room for the strip covered by the other bar, so the bottom of the
                    // diagram can be scrolled past it.
                    vScrollBar.Maximum += hScrollBar.Height;
                }
                // Adding LargeChange lets the thumb reach the full overhang, since a WinForms
                // bar's user-reachable value stops at Maximum - LargeChange + 1.
                vScrollBar.Maximum += vScrollBar.LargeChange;

            }

            if (hScrollBar.Visible) {
                hScrollBar.Minimum = 0;
                // Same computation as the vertical bar, using widths.
                hScrollBar.SmallChange = Width / 20;
                hScrollBar.LargeChange = Width / 10;
                hScrollBar.Maximum = currentDiagramSize.Width - Width;
                if (vScrollBar.Visible) {
                    hScrollBar.Maximum += vScrollBar.Width;
                }
                hScrollBar.Maximum += hScrollBar.LargeChange;
            }
        }

        /// <summary>
        /// creates the next auomatic generated name for a templabel
        /// </summary>
        /// <returns></returns>
        public static string GetNextTempLabel() {
            // Returns "_temp0", "_temp1" and so on; the counter is static and only MakeSourceCode
            // resets it.
            return "_temp" + tempLabelIndex++;
        }

        /// <summary>
        /// set the size of the whole panel to value of the visible part of the diagram
        /// </summary>
        public void SetSize() {
            // Grows the control itself to at least its parent's size; it needs a parent.
            System.Drawing.Size clientSize = Parent.Size;
            // Width and height are each extended by 40. Example: elements spanning (100, 50) to
            // (600, 400) give Right 640 and Bottom 440, so inside an 800x600 parent the size stays
            // 800x600.
            System.Drawing.Rectangle b = GetRectangleAroundElements(false);
            b.Width += 40;
            b.Height += 40;

            int newWidth = Math.Max(clientSize.Width, b.Right);
            int newHeight = Math.Max(clientSize.Height, b.Bottom);
            this.Size = new System.Drawing.Size(newWidth, newHeight);
        }

        private void UndoRedoManager_CommandDone(object sender, CommandDoneEventArgs e) {
            // Order matters: elements restore their own state first, wires are then rebuilt from
            // the restored positions, and signal names are renumbered before the repaint.
            if (e.CommandDoneType == CommandDoneType.Undo || e.CommandDoneType == CommandDoneType.Redo) {
                UpdateElementsAfterUndoRedo();
                UpdateWires();
                RenameConnections();
                Invalidate();
            }
        }

        /// <summary>
        /// Menus are rebuilt on each right press, so the shown menu matches what was clicked.
        /// </summary>
        private void BuildContextMenuForSelectedElement() {
            var itmCut = new MenuItem("Ausschneiden", OnMenuItemCut);
            var itmCopy = new MenuItem("Kopieren", OnMenuItemCopy);
            var itmDelete = new MenuItem("Löschen", OnMenuItemLoeschen);
            var itmProperties = new MenuItem("Eigenschaften", OnMenuItemEigenschaften);
            var subMenu = new MenuItem[] { itmCut, itmCopy, itmDelete, itmProperties };
            ContextMenu = new ContextMenu(subMenu);
        }
        private void BuildContextMenuForSelectedConnection() {
            var itmDelete = new MenuItem("Löschen", OnMenuItemLoeschen);
            var itmProperties = new MenuItem("Eigenschaften", OnMenuItemEigenschaften);
            var subMenu = new MenuItem[] { itmDelete, itmProperties };
            ContextMenu = new ContextMenu(subMenu);
        }

        private void BuildContextMenuForNoSelectedElement() {
            // The "State" and "Textfeld" texts are the keys OnAddLogicItem switches on, so
            // renaming an item breaks adding that element.
            var itmPaste = new MenuItem("Einfügen", OnMenuItemPaste);
            var itmFunctions = new MenuItem("Funktionen");
            var itmState = new MenuItem("State", OnAddLogicItem);
            itmFunctions.MenuItems.Add(itmState);
            //Next logicmenu
            var itmMisc = new MenuItem("Verschiedenes");
            var itmTextField = new MenuItem("Textfeld", OnAddLogicItem);
            itmMisc.MenuItems.Add(itmTextField);

            // Enabled is only changed when the clipboard holds text; paste is allowed when the
            // text starts with the UTF-16 declaration that an XmlWriter over a StringBuilder
            // writes and contains the LogicCutCopy root used by WriteSelectedElementsToClipBoard.
            if (Clipboard.ContainsText()) {
                string clipboardText = Clipboard.GetText();
                if (clipboardText.StartsWith(@"<?xml version=""1.0"" encoding=""utf-16""?>") && clipboardText.Contains(@"<LogicCutCopy>")) itmPaste.Enabled = true; else itmPaste.Enabled = false;
            }

            var subMenu = new MenuItem[] { itmPaste, itmFunctions, itmMisc };
            ContextMenu = new ContextMenu(subMenu);
        }

        private void OnMenuItemLoeschen(object sender, EventArgs e) {
            // The whole deletion, including removal of connections, is one undo step.
            using (UndoRedoManager.Start("Delete")) {
                DeleteSelectedElements();
                UndoRedoManager.Commit();
            }
            Invalidate();
        }

        private void DeleteSelectedElements() {
            // Holds selected elements and at most one selected connection per element, in list
            // order.
            List<object> selectedObjects = FindSelectedObjects();
            foreach (var selectedObject in selectedObjects) {
                //Startelement kann nicht gelöscht werden
                if (selectedObject is StateElement) {
                    if ((selectedObject as StateElement).IsStartState) {
                        MessageBox.Show(@"Start-Zustand kann nicht gelöscht werden");
                        // Hitting a start state ends the whole method: objects earlier in the list
                        // are already deleted, later ones stay, and the renumbering below is
                        // skipped.
                        return;
                    }
                }

                if (selectedObject is Connection) {
                    (selectedObject as Connection).Delete();
                }
                else if (selectedObject is DiagramElement) {
                    DiagramElement diagramElement = selectedObject as DiagramElement;
                    // Connections are deleted before the element is removed, so no remaining point
                    // keeps a connection to an element that is gone.
                    List<Connection> connections = diagramElement.GetAllConnections(enSearchConnectionType.InputsAndOutputs);
                    foreach (Connection connection in connections) {
                        connection.Delete();
                    }
                    DiagramElements.Remove(diagramElement);
                }
            }
            // Renumbers the remaining outputs as Sig_1, Sig_2 and so on.
            RenameConnections();
        }

        private void OnMenuItemCut(object sender, EventArgs e) {
            //Cut, copy all selected DiagramElements
            WriteSelectedElementsToClipBoard();
            using (UndoRedoManager.Start("Cut")) {
                DeleteSelectedElements();
                UndoRedoManager.Commit();
            }
            Invalidate();
        }

        private void WriteSelectedElementsToClipBoard() {
            List<object> selectedObjects = FindSelectedObjects();
            // With nothing selected, the clipboard is left unchanged.
            if (selectedObjects.Count == 0) return;

            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            XmlWriter xw = XmlWriter.Create(sb, xmlSettings);
            xw.WriteStartElement("LogicCutCopy");

            //Connections
            xw.WriteStartElement("Connections");
            // Connections from every state's first output point are written, not only those
            // between selected elements; on paste, connections whose ends are not both pasted keep
            // a null end and are removed.
            foreach (var diagramElement in DiagramElements) {
                if (diagramElement is StateElement) {
                    if (diagramElement.OutputConnectionPoints[0].ConnectionList.Count > 0) {
                        foreach (var connection in diagramElement.OutputConnectionPoints[0].ConnectionList) {
                            // Connections and elements are written with a "CCP_" prefix here,
                            // while a file save passes null.
                            connection.WriteToXml(xw, "CCP_");
                        }
                    }
                }
            }

            xw.WriteEndElement();

            //Diagramelements
            xw.WriteStartElement("DiagramElements");
            // Only selected elements are written; selected connections in the list are skipped.
            foreach (object selectedObject in selectedObjects) {
                if (selectedObject is DiagramElement) {
                    DiagramElement diagramElement = selectedObject as DiagramElement;
                    diagramElement.WriteToXml(xw, "CCP_");

                }
            }
            xw.WriteEndElement();

            xw.WriteEndElement();
            xw.Flush();
            xw.Close();

            // XmlWriter over a StringBuilder declares utf-16, which the paste check in
            // BuildContextMenuForNoSelectedElement expects.
            Clipboard.SetText(sb.ToString());
        }

        private void OnMenuItemCopy(object sender, EventArgs e) {
            WriteSelectedElementsToClipBoard();
        }

        private System.Drawing.Rectangle GetRectangleAroundElements(bool onlySelectedElements) {
            // -1 marks left and top as unset; with no matching element the result is (-1, -1, 1,
            // 1).
            int left = -1;
            int top = -1;
            int right = 0;
            int bottom = 0;
            foreach (DiagramElement element in DiagramElements) {
                // With onlySelectedElements false every element counts; with true only SELECTED
                // ones.
                if (!onlySelectedElements || (onlySelectedElements && element.State == ElementState.SELECTED))
                {
                    if (element.Bounds.Left < left || left == -1) left = element.Bounds.Left;
                    if (element.Bounds.Top < top || top == -1) top = element.Bounds.Top;
                    if (element.Bounds.Right > right) right = element.Bounds.Right;
                    if (element.Bounds.Bottom > bottom) bottom = element.Bounds.Bottom;
                }
            }
            return new System.Drawing.Rectangle(left, top, right - left, bottom - top);
        }
        private void OnMenuItemPaste(object sender, EventArgs e) {
            if (Clipboard.ContainsText(TextDataFormat.Text)) {
                using (UndoRedoManager.Start("Paste")) {
                    //if start element already exists set property false
                    bool hasStartElement = false;
                    foreach (var element in DiagramElements) {
                        if (element is StateElement) {
                            if ((element as StateElement).IsStartState) hasStartElement = true;
                        }
                    }

                    string clipboardText = Clipboard.GetText();
                    // Parse or load errors are shown in a message box; the remaining steps still
                    // run inside the same Paste command.
                    try {
                        XmlDocument document = new XmlDocument();
                        document.XmlResolver = null;
                        document.LoadXml(clipboardText);
                        XmlNode node = document.DocumentElement;
                        // Passing true appends the elements without clearing the diagram and marks
                        // each one SELECTED.
                        ReadFromXml(node, true);
                    }
                    catch (Exception ex) {
                        MessageBox.Show(ex.Message);
                    }

                    int xDist = 0;
                    int yDist = 0;
                    // Every SELECTED element is moved, so elements kept selected by holding Ctrl
                    // during the right click move along with the pasted ones.
                    Rectangle rectAroundSelectedElements = GetRectangleAroundElements(true);
                    // Moves the pasted group's top-left corner to the right-click point. Example:
                    // click at (300, 200) and group corner at (100, 50) give an offset of (200,
                    // 150).
                    xDist = lastMouseDownPoint.X - rectAroundSelectedElements.Left;
                    yDist = lastMouseDownPoint.Y - rectAroundSelectedElements.Top;
                    foreach (DiagramElement element in DiagramElements) {
                        if (element.State == ElementState.SELECTED) {

                            //remove start element property
                            if (element is StateElement & hasStartElement) {
                                (element as StateElement).IsStartState = false;
                            }
                            // StartDrag is called before Drag, the same pairing the mouse drag
                            // uses.
                            element.StartDrag();
                            element.Drag(xDist, yDist);
                        }
                    }
                    // Removes clipboard connections that did not find both ends among the pasted
                    // elements.
                    DeleteAllConnectionsWithOneEndpoint();
                    UpdateWires();
                    // Resizes the control to hold the pasted elements at their new position.
                    SetSize();
                    UndoRedoManager.Commit();
                }
            }
        }
        private void OnMenuItemEigenschaften(object sender, EventArgs e) {
            // Takes the first selected element or selected connection in list order.
            var foundObject = FindSelectedElement();
            if (foundObject is DiagramElement) {
                (foundObject as DiagramElement).ShowPropertyDialog(ParentTabPage);
            }
            else if (foundObject is Connection) {
                (foundObject as Connection).ShowPropertyDialog();
            }
        }
        private void DeleteAllConnectionsWithOneEndpoint() {
            foreach (DiagramElement element in DiagramElements) {
                List<Connection> connections = element.GetAllConnections(enSearchConnectionType.InputsAndOutputs);
                foreach (Connection connection in connections) {
                    // A connection with one end is removed from the list of the end it still has,
                    // so it is neither painted nor saved.
                    if (connection.InputConnectionPoint == null || connection.OutputConnectionPoint == null) {
                        if (connection.InputConnectionPoint != null) connection.InputConnectionPoint.ConnectionList.Remove(connection);
                        if (connection.OutputConnectionPoint != null) connection.OutputConnectionPoint.ConnectionList.Remove(connection);
                    }
                }
            }
        }

        /// <summary>
        /// Counts state elements; used so the first state added to an empty diagram becomes the
        /// start state.
        /// </summary>
        private int GetNumberOfStateElements() {
            int iRet = 0;
            foreach (var element in DiagramElements) {
                if (element is StateElement) iRet++;
            }
            return iRet;
        }
        #region Add Element
        private void OnAddLogicItem(object sender, EventArgs e) {
            using (UndoRedoManager.Start("Add Element")) {
                if (sender is MenuItem) {
                    // The case labels must match the menu texts built in
                    // BuildContextMenuForNoSelectedElement; an unknown text commits an empty
                    // command.
                    switch ((sender as MenuItem).Text) {
                        case "State":
                            // The element goes to the right-click point snapped down to the grid.
                            var newElement = new StateElement(this) { Location = alignToGrid(lastMouseDownPoint) };
                            if (GetNumberOfStateElements() == 0) newElement.IsStartState = true; //if this element is the first one, make it a startstate
                            DiagramElements.Add(newElement); //Hinzufügen des Symbols als DiagramElement zur Datensteuerung
                            break;
                        case "Textfeld":
                            var textField = new TextField(this) { Location = alignToGrid(lastMouseDownPoint) };
                            DiagramElements.Add(textField);
                            break;
                    }
                }
                UndoRedoManager.Commit();
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// generates XML code from the current diagram and outputs it to the XMLstream
        /// </summary>
        /// <param name="writer"></param>
        public void WriteToXml(XmlWriter writer) {
            // Connections are written first, then the elements.
            writer.WriteStartElement("Connections");
            // Each connection is written once, from the first output point of its source state;
            // ReadFromXml later links both ends by SignalName.
            foreach (var diagramElement in DiagramElements) {
                if (diagramElement is StateElement) {
                    if (diagramElement.OutputConnectionPoints[0].ConnectionList.Count > 0) {
                        foreach (var connection in diagramElement.OutputConnectionPoints[0].ConnectionList) {
                            connection.WriteToXml(writer, null);
                        }
                    }
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("DiagramElements");
            // Every element is written, each with its own connection references.
            foreach (var diagramElement in DiagramElements) {
                diagramElement.WriteToXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Load diagram from XML node
        /// </summary>
        /// <param name="diagramNode"></param>
        public void ReadFromXml(XmlNode diagramNode, bool selectElements) {
            // Maps SignalName to the Connection read from the Connections section; a repeated name
            // makes Add throw.
            var connectionDictionary = new Dictionary<string, Connection>();

            if (diagramNode != null) {
                // false replaces the diagram; true appends to it, as a paste does.
                if (!selectElements) DiagramElements.Clear();

                var diagNameNode = diagramNode["name"];
                if (diagNameNode != null) {
                    DiagramName = diagNameNode.InnerText;
                }

                //load connections
                var diagramConnectionsNode = diagramNode["Connections"];
                if (diagramConnectionsNode != null) {
                    foreach (XmlNode connectionNode in diagramConnectionsNode) {
                        var connection = new Connection();
                        connection.ReadFromXml(connectionNode);
                        connectionDictionary.Add(connection.SignalName, connection);
                    }
                }

                //Load all elements for diagram

                var diagramElementsNode = diagramNode["DiagramElements"];
                if (diagramElementsNode != null) {
                    foreach (XmlNode elementNode in diagramElementsNode) {
                        // Each element node needs an identifier child; unknown identifiers are
                        // skipped silently.
                        var type = elementNode["identifier"].InnerText;
                        if (!String.IsNullOrEmpty(type)) {
                            DiagramElement newElement = null;
                            switch (type) {
                                case "State":
                                    newElement = new StateElement(this);
                                    break;
                                case "TextField":
                                    newElement = new TextField(this);
                                    break;

                            }

                            if (newElement != null) {
                                // Element data is read first, then its output and input connection
                                // lists, whose entries are then swapped for the shared Connection
                                // objects below.
                                newElement.ReadFromXml(elementNode);

                                //read connections of element                            
                                newElement.ReadFromXmlOutputs(elementNode);
                                newElement.ReadFromXmlInputs(elementNode);

                                //if you want to copy a segment the new element should by selected
                                if (selectElements) newElement.State = ElementState.SELECTED;

                                //connect connectionpoints
                                if (newElement.InputConnectionPoints != null) {
                                    foreach (var inputConnectionPoint in newElement.InputConnectionPoints) {
                                        if (inputConnectionPoint.ConnectionList != null) {
                                            for (int i = 0; i < inputConnectionPoint.ConnectionList.Count; i++) {
                                                // The indexer throws KeyNotFoundException for a
                                                // signal name missing from the Connections section.
                                                var oldConnection = connectionDictionary[inputConnectionPoint.ConnectionList[i].SignalName];
                                                if (oldConnection != null) {
                                                    // The same Connection object replaces the matching
                                                    // entries on both ends. Example: if Sig_3 is in A's
                                                    // output list and B's input list, both lists end up
                                                    // holding one object whose OutputConnectionPoint is
                                                    // A's and InputConnectionPoint is B's.
                                                    oldConnection.InputConnectionPoint = inputConnectionPoint;
                                                    inputConnectionPoint.ConnectionList[i] = oldConnection;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (newElement.OutputConnectionPoints != null) {
                                    foreach (var outputConnectionPoint in newElement.OutputConnectionPoints) {
                                        if (outputConnectionPoint.ConnectionList != null) {
                                            for (int i = 0; i < outputConnectionPoint.ConnectionList.Count; i++) {
                                                var oldConnection = connectionDictionary[outputConnectionPoint.ConnectionList[i].SignalName];
                                                if (oldConnection != null) {
                                                    oldConnection.OutputConnectionPoint = outputConnectionPoint;
                                                    outputConnectionPoint.ConnectionList[i] = oldConnection;
                                                }
                                            }
                                        }
                                    }
                                }

                                //Add element to list
                                DiagramElements.Add(newElement);
                            }
                        }
                    }
                }

                // Loaded signal names only link the two ends; RenameConnections then renumbers
                // them from Sig_1 in list order.
                setSize();
                UpdateWires();
                RenameConnections();
                Invalidate();
            }
        }

        /// <summary>
        /// recomputes the wire curve of every connection from its end points and DragPoint
        /// </summary>
        public void UpdateWires() {
            foreach (DiagramElement element in DiagramElements) {
                element.MakeConnectionWires();
            }
        }

        /// <summary>
        /// Each element re-syncs after the undo manager restored its data; CommandDone calls this
        /// before rebuilding wires.
        /// </summary>
        public void UpdateElementsAfterUndoRedo() {
            foreach (var element in DiagramElements) {
                element.UpdateAfterUndoRedo();
            }
        }
        #endregion

        #region Finding elemnts

        /// <summary>
        /// find a connection in the current diagram based on its signalname
        /// </summary>
        /// <param name="signalName">name of the connection</param>
        /// <returns>returns a connection object, null otherwise</returns>
        public Connection FindConnection(string signalName) {
            // Returns the first match in list order.
            foreach (var element in DiagramElements) {
                var connection = element.FindConnection(signalName);
                if (connection != null) return connection;
            }
            return null;
        }
        /// <summary>
        /// find a connection in the current diagram based on the position
        /// </summary>
        /// <param name="location">location do use as search base</param>
        /// <returns>returns a connections object, null otherwise</returns>
        public Connection FindConnection(System.Drawing.Point location) {
            // First element whose own search hits the location wins; OnMouseDown and
            // FindObjectAtPoint use this to pick a wire.
            foreach (var element in DiagramElements) {
                var connection = element.FindConnection(location);
                if (connection != null) return connection;
            }
            return null;
        }


        /// <summary>
        /// gibt alle Connection der vorhandenen Diagramme in eine Liste aus
        /// </summary>
        /// <param name="whichConnectionType">welche Connections gesucht werden</param>
        /// <param name="deleteDoubleNames">Connections mit gleichem Namen löschen</param>
        /// <returns></returns>

        public List<Connection> GetAllConnections(enSearchConnectionType whichConnectionType, bool deleteDoubleNames) {
            // Records every name seen, even when deleteDoubleNames is false, in which case it does
            // not filter anything.
            System.Collections.Hashtable seenNames = new System.Collections.Hashtable();
            List<Connection> cons = new List<Connection>();
            foreach (var element in DiagramElements) {
                var elementConnections = element.GetAllConnections(whichConnectionType);
                foreach (var con in elementConnections) {
                    // With deleteDoubleNames true only the first connection per name is kept.
                    // Example: A's output Sig_1 and B's input Sig_1 yield one entry when searching
                    // inputs and outputs.
                    if (!(seenNames.ContainsKey(con.SignalName) & deleteDoubleNames)) { //mehrere Verwendungen mit gleichem Namen
                        cons.Add(con);
                    }
                    if (!seenNames.ContainsKey(con.SignalName)) seenNames.Add(con.SignalName, con);
                }
            }
            return cons;
        }

        /// <summary>
        /// Static and never reset in this class; AddConnection uses it to give a new connection a
        /// name before RenameConnections replaces it.
        /// </summary>
        public static int nextNewSignalNumber = 1;

        /// <summary>
        /// Numbers every output connection from 1 in list order. Example: A with two outputs and B
        /// with one give Sig_1, Sig_2, Sig_3; reordering elements changes the names.
        /// </summary>
        private void RenameConnections() {
            int counter = 1;
            foreach (var element in DiagramElements) {
                List<Connection> outputs = element.GetAllConnections(enSearchConnectionType.OnlyOutputs);
                if (outputs.Count > 0) {
                    foreach (var output in outputs) {
                        output.SignalName = "Sig_" + counter.ToString();
                        counter++;
                    }
                }
            }
        }

        /// <summary>
        /// generates a grid-bitmap for faster redraw
        /// </summary>
        private void updateGridBitmap() {
            gridBitmap = new Bitmap(Width, Height);
            Graphics gfx = Graphics.FromImage(gridBitmap);
            Pen pen = new Pen(GridColor);
            for (int y = 0; y < this.Height; y = y + this.GridSize.Height) {
                gfx.DrawLine(pen, 0, y, this.Width, y);
            }
            for (int x = 0; x < this.Width; x = x + this.GridSize.Width) {
                gfx.DrawLine(pen, x, 0, x, this.Height);
            }
        }

        /// <summary>
        /// find element of list at a given location
        /// </summary>
        /// <param name="location">location of the element</param>
        /// <returns></returns>
        private DiagramElement FindElement(Point location) {
            foreach (var item in DiagramElements) {
                if (item.GetElement(location) != null) return item;
            }
            return null;
        }

        private ConnectionPoint FindConnectionPoint(Point location) {
            foreach (var item in DiagramElements) {
                var point = item.GetConnectionPointFromPoint(location);
                if (point != null) return point;
            }
            return null;
        }

        private ConnectionPoint FindConnectionPoint(Point location, enConnectionPointType type) {
            foreach (var element in DiagramElements) {
                var point = element.GetConnectionPointFromPoint(location, type);
                if (point != null) return point;
            }
            return null;
        }

        /// <summary>
        /// find currently selected element or connection
        /// </summary>
        /// <returns></returns>
        private object FindSelectedElement() {
            foreach (var diagelement in DiagramElements) {
                if (diagelement.State == ElementState.SELECTED) return diagelement;
                var con = diagelement.FindSelectedConnection();
                if (con != null) return con;
            }
            return null;
        }

        /// <summary>
        /// find currently selected elements and connections
        /// </summary>
        /// <returns>list of objects of type DiagramElement or Connection</returns>
        private List<object> FindSelectedObjects() {
            var selectedobjects = new List<object>();
            foreach (var diagelement in DiagramElements) {
                if (diagelement.State == ElementState.SELECTED) selectedobjects.Add(diagelement);
                var con = diagelement.FindSelectedConnection();
                if (con != null) selectedobjects.Add(con);
            }
            return selectedobjects;
        }

        private void ClearAllConnectionPointSelections() {
            foreach (var element in DiagramElements) {
                element.ClearAllConnectionPointSelections();
            }
        }

        private void ClearAllSelections() {
            foreach (var element in DiagramElements) {
                element.State = ElementState.NONE;
                element.ClearAllConnectionPointSelections();
                var list = element.GetAllConnections(enSearchConnectionType.InputsAndOutputs);
                foreach (var connection in list) {
                    connection.IsSelected = false;
                }
            }
        }

        private void BringToFront(DiagramElement element) {
            using (UndoRedoManager.StartInvisible("BringToFront")) {
                DiagramElements.Remove(element);
                DiagramElements.Add(element);
                UndoRedoManager.Commit();
            }
        }
        #endregion

        #endregion

        #region User drawing
        /// <summary>
        /// Gitter im sichtbaren Bereich zeichnen
        /// </summary>
        private void PaintGrid(Rectangle bounds, Graphics g) {
            // The Graphics is already scaled, so the clip extent plus scroll offset and a 40-pixel
            // margin is turned into diagram units. Example: width 800, scroll 200, scale 2 give
            // 520 units, reaching screen x 2*520 - 200 = 840.
            bounds.Width = (int)((bounds.Width + horizontalScrollValue + 40) / ScaleFactor);
            bounds.Height = (int)((bounds.Height + verticalScrollValue + 40) / ScaleFactor);
            Pen pen = new Pen(GridColor);
            // Lines start at diagram origin 0, so the part scrolled off to the left or top is
            // drawn too and clipped.
            for (int y = 0; y < bounds.Height; y = y + this.GridSize.Height) {
                g.DrawLine(pen, 0, y, bounds.Width, y);
            }
            for (int x = 0; x < bounds.Width; x = x + this.GridSize.Width) {
                g.DrawLine(pen, x, 0, x, bounds.Height);
            }
            pen.Dispose();
        }
        protected override void OnPaint(PaintEventArgs e) {
            if (e.Graphics == null) return;
            // Opaque style means the whole background is painted here.
            e.Graphics.Clear(Color.White);
            // Translation is set first and scaling after; with the default prepend order a diagram
            // point p lands at p * scale - scroll on screen, the inverse of
            // GetScaledMouseEventArgs.
            e.Graphics.TranslateTransform(-horizontalScrollValue, -verticalScrollValue);
            e.Graphics.ScaleTransform(this._scaleFactor, this._scaleFactor);

            PaintGrid(e.ClipRectangle, e.Graphics);

            // Wires are drawn before the elements so elements cover wire ends; an exception from
            // any wire is swallowed so the elements still paint.
            try {
                foreach (var diagramElement in DiagramElements) {
                    diagramElement.RenderConnections(e.Graphics, this._showDetails);
                }
            }
            catch (Exception ex) {
                string s = ex.Message;
            }

            foreach (var diagramElement in DiagramElements) {
                diagramElement.Render(e.Graphics, this._showDetails);
            }

            //Tempwire
            if (tempWireDestPoint != Point.Empty) {
                // The temporary wire starts at the press point, not at the centre of the output
                // point.
                e.Graphics.DrawLine(Pens.Red, lastMouseDownPoint, tempWireDestPoint);
            }

            Brush brush = new SolidBrush(Color.Red);
            Pen pen = new Pen(brush);
            pen.DashStyle = DashStyle.Dash;
            if (tempSelectionRectangle != Rectangle.Empty) {
                e.Graphics.DrawRectangle(pen, tempSelectionRectangle);
            }
            pen.Dispose();
            brush.Dispose();
            //Scaling Info
            e.Graphics.ResetTransform();
            e.Graphics.DrawString(string.Format("Zoom x {0:F2}", this.ScaleFactor), FontZoomInfo, BrushZoomInfo, 10, e.ClipRectangle.Height - 40);
            e.Graphics.DrawString("Strg + Mausrad für Zoom", FontZoomInfo, Brushes.Black, 10, e.ClipRectangle.Height - 20);
            
            base.OnPaint(e);
        }

        /// <summary>
        /// Example: X 150, horizontal scroll 50, scale 2 gives diagram X 100; results are truncated
        /// to int, and the wheel delta is divided as well.
        /// </summary>
        private MouseEventArgs GetScaledMouseEventArgs(MouseEventArgs e) {
            return new MouseEventArgs(e.Button, e.Clicks, 
                (int)((e.X + horizontalScrollValue) / _scaleFactor), (int)((e.Y + verticalScrollValue) / _scaleFactor), 
                (int)(e.Delta / _scaleFactor));
        }

        /// <summary>
        /// Same mapping as GetScaledMouseEventArgs, starting from a screen point.
        /// </summary>
        private Point GetScaledPointToClient(Point screenPoint)
        {
            Point retPoint = PointToClient(screenPoint);
            retPoint.X = (int)((retPoint.X + horizontalScrollValue) / _scaleFactor);
            retPoint.Y = (int)((retPoint.Y + verticalScrollValue) / _scaleFactor);
            return retPoint;
        }
        private Point alignToGrid(Point p) {
            // Integer division snaps down to the grid. Example: with a 10-pixel grid, (37, 54)
            // becomes (30, 50); negative values snap toward zero.
            return new Point { X = p.X / GridSize.Width * GridSize.Width, Y = p.Y / GridSize.Height * GridSize.Height };
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            MouseEventArgs scaledMouseEventArgs = GetScaledMouseEventArgs(e);

            if (e.Button == MouseButtons.Left) {
                // Nothing happens until the cursor leaves the drag box, so small jitter during a
                // click is ignored.
                if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(scaledMouseEventArgs.X, scaledMouseEventArgs.Y)) {
                    if (pressedElement != null) {
                        // The Drag command is opened here on the first real move and committed in
                        // OnMouseUp, so a whole drag undoes as one step.
                        if (!isDragging) UndoRedoManager.Start("Drag");
                        isDragging = true;
                        // Offsets are taken from the drag box corner, not the original click, so
                        // elements are shifted by half of SystemInformation.DragSize from the cursor.
                        int xDist = scaledMouseEventArgs.Location.X - dragBoxFromMouseDown.X;
                        int yDist = scaledMouseEventArgs.Location.Y - dragBoxFromMouseDown.Y;
                        foreach (DiagramElement element in DiagramElements) {
                            if (element.State == ElementState.SELECTED) {
                                // Moves every SELECTED element, so a multi-selection moves
                                // together, and rebuilds its wires immediately.
                                element.Drag(xDist, yDist);
                                element.MakeConnectionWires();
                            }
                        }
                        setSize();
                        Invalidate();
                    }
                    else if (pressedConnectionPoint != null) {
                        //zeichen der temporären Linie
                        if (e.Button == MouseButtons.Left) {
                            ConnectionPoint foundconnectionPoint = null;
                            //pressedConnectionPoint ist immer ein ConnectionPoint (Output), ziehen des Endpunktes zu einem Input
                            //Gleicher Parent nicht erlaubt bzw. keine Neueingabe der bestehenden Connection
                            foundconnectionPoint = FindConnectionPoint(scaledMouseEventArgs.Location, enConnectionPointType.CPT_INPUT);
                            if (foundconnectionPoint != null) {
                                // A target must be of another type, belong to another element and
                                // not already receive a connection from the pressed state.
                                if (foundconnectionPoint.Type != pressedConnectionPoint.Type && !pressedConnectionPoint.Parent.Equals(foundconnectionPoint.Parent)) {
                                    if (!AreStatesConnected(pressedConnectionPoint.Parent as StateElement, foundconnectionPoint.Parent as StateElement)) {
                                        foundconnectionPoint.State = enConnectionPointState.IsMatching;
                                        lastMatchingConnectionPoint = foundconnectionPoint;
                                        Cursor.Current = Cursors.Cross;
                                    }
                                }
                            }
                            else {
                                // Leaving all input points clears the highlight, so OnMouseUp then
                                // creates no connection.
                                if (lastMatchingConnectionPoint != null) lastMatchingConnectionPoint.State = enConnectionPointState.Normal;
                                lastMatchingConnectionPoint = null;
                                Cursor.Current = Cursors.Default;
                            }

                            tempWireDestPoint = scaledMouseEventArgs.Location;
                            Invalidate();
                        }
                    }
                    else if (selectedConnection != null) {
                        int xDist = scaledMouseEventArgs.Location.X - dragBoxFromMouseDown.X;
                        int yDist = scaledMouseEventArgs.Location.Y - dragBoxFromMouseDown.Y;
                        // Offset from the drag box corner, as for element dragging.
                        selectedConnection.Drag(xDist, yDist);
                        setSize();
                        Invalidate();
                    }
                    else {
                        // Rubber-band selection: every element is set from its intersection with
                        // the rectangle, so elements outside lose a selection made earlier with
                        // Ctrl.
                        tempSelectionRectangle = getSelectionRectangle(scaledMouseEventArgs.Location);
                        foreach (DiagramElement element in DiagramElements) {
                            element.State = element.Bounds.IntersectsWith(tempSelectionRectangle) ? ElementState.SELECTED : ElementState.NONE;
                        }
                        Invalidate();
                    }
                }
            }
            else {
                //look for ConnectionPoints
                ConnectionPoint connectionPoint = FindConnectionPoint(scaledMouseEventArgs.Location, enConnectionPointType.CPT_OUTPUT);
                if (connectionPoint != null) {
                    Cursor.Current = Cursors.Cross;
                }

                if (connectionPoint == null) {
                    Cursor.Current = Cursors.Default;
                }

                Invalidate();
            }

        }
        /// <summary>
        /// Are there a connection between this states
        /// </summary>
        /// <param name="sourceElement">sourcestate</param>
        /// <param name="destinationElement">deststate</param>
        /// <returns></returns>
        private bool AreStatesConnected(StateElement sourceElement, StateElement destinationElement) {
            // Checks one direction only, by comparing signal names in the source's first output
            // list and the destination's first input list; a connection B to A does not count as A
            // to B.
            if (sourceElement.OutputConnectionPoints != null && destinationElement.InputConnectionPoints != null) {
                foreach (Connection conOut in sourceElement.OutputConnectionPoints[0].ConnectionList) {
                    foreach (Connection conIn in destinationElement.InputConnectionPoints[0].ConnectionList) {
                        if (conOut.SignalName == conIn.SignalName) return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// calculate the rectangle for multiple selection
        /// </summary>
        /// <param name="location">mouse position</param>
        /// <returns></returns>
        private Rectangle getSelectionRectangle(Point location) {
            // Normalises the rectangle between the drag box corner and the cursor. Example: corner
            // (100, 100) and cursor (60, 130) give x 60, y 100, width 40, height 30.
            int x = location.X >= dragBoxFromMouseDown.X ? dragBoxFromMouseDown.X : location.X;
            int y = location.Y >= dragBoxFromMouseDown.Y ? dragBoxFromMouseDown.Y : location.Y;
            int width = location.X >= dragBoxFromMouseDown.X ? location.X - dragBoxFromMouseDown.X : dragBoxFromMouseDown.X - location.X;
            int height = location.Y >= dragBoxFromMouseDown.Y ? location.Y - dragBoxFromMouseDown.Y : dragBoxFromMouseDown.Y - location.Y;
            return new Rectangle(x, y, width, height);
        }
        /// <summary>
        /// Priority is connection point, then connection, then element, so a point on an element's
        /// edge is picked first.
        /// </summary>
        private object FindObjectAtPoint(Point p) {
            var conPoint = FindConnectionPoint(p);
            if (conPoint != null) return conPoint;

            var connection = FindConnection(p);
            if (connection != null) return connection;

            var diagramElement = FindElement(p);
            if (diagramElement != null) return diagramElement;

            return null;
        }
        private int GetNumberOfSelectedElements()
        {
            int iRet = 0;
            foreach (var element in DiagramElements)
            {
                // Used so that a click inside a multi-selection keeps it for a group drag.
                if (element.State == ElementState.SELECTED) iRet++;
            }
            return iRet;
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            // Focus goes to the parent, so the parent receives the keyboard and wheel input.
            if (Parent!=null) Parent.Focus();
            base.OnMouseDown(e);
            MouseEventArgs scaledMouseEventArgs = GetScaledMouseEventArgs(e);

            // Stored in diagram coordinates for the temporary wire, pasting and new elements.
            lastMouseDownPoint = scaledMouseEventArgs.Location;
            isDragging = false;

            if (e.Button == MouseButtons.Left) {
                // Without Ctrl and with at most one selected element, the earlier selection is
                // cleared first.
                if (Control.ModifierKeys != Keys.Control && !(GetNumberOfSelectedElements() > 1) ) //Means no multiselection, so deselect first
                {
                    ClearAllSelections();
                }
                // An output point takes priority over the element that holds it, so pressing it
                // starts a wire instead of a move.
                var pressedOutputPoint = FindConnectionPoint(scaledMouseEventArgs.Location, enConnectionPointType.CPT_OUTPUT);
                if (pressedOutputPoint == null) {
                    selectedElement = FindElement(scaledMouseEventArgs.Location);


                    if (selectedElement != null) {
                        if (OnShowProperties != null) OnShowProperties(selectedElement);

                        pressedElement = selectedElement;

                        selectedElement.State = ElementState.SELECTED;
                        ClearAllConnectionPointSelections();
                        pressedConnectionPoint = null;

                        // Offset of the press inside the element's own coordinates.
                        selectedElement.ClickPoint = new Point(scaledMouseEventArgs.Location.X - selectedElement.Location.X, scaledMouseEventArgs.Location.Y - selectedElement.Location.Y);

                        // StartDrag is called on every element, so Drag offsets in OnMouseMove
                        // apply from this moment to any selected one.
                        foreach (var element in DiagramElements) {
                            element.StartDrag();
                        }
                    }
                    else {
                        // Empty space or a wire: everything is deselected and a wire under the
                        // cursor becomes draggable.
                        ClearAllSelections();
                        selectedConnection = FindConnection(scaledMouseEventArgs.Location);
                        if (selectedConnection != null) {
                            selectedConnection.StartDrag();
                            selectedConnection.IsSelected = true;
                        }

                    }
                }
                else {
                    ClearAllConnectionPointSelections();
                    pressedOutputPoint.State = enConnectionPointState.IsSelected;
                    pressedConnectionPoint = pressedOutputPoint;
                }

                Size dragSize = SystemInformation.DragSize;
                // Example: DragSize 4x4 and press at (100, 80) give a box from (98, 78) of size
                // 4x4.
                dragBoxFromMouseDown = new System.Drawing.Rectangle(new Point(scaledMouseEventArgs.X - (dragSize.Width / 2), scaledMouseEventArgs.Y - (dragSize.Height / 2)), dragSize);
                Invalidate();
            }
            else if (e.Button == MouseButtons.Right) {

                // Ctrl keeps the existing selection, which a later paste then moves too.
                if (Control.ModifierKeys != Keys.Control) ClearAllSelections();
                pressedConnectionPoint = null;
                pressedElement = null;
                object clickedObject = FindObjectAtPoint(scaledMouseEventArgs.Location);

                if (clickedObject == null) {
                    // Empty space gets the paste and add menu; lastMouseDownPoint marks where new
                    // content goes.
                    BuildContextMenuForNoSelectedElement();
                }
                else {
                    if (clickedObject is Connection) {
                        (clickedObject as Connection).IsSelected = true;
                        BuildContextMenuForSelectedConnection();
                    }
                    else if (clickedObject is DiagramElement) {
                        BuildContextMenuForSelectedElement();
                        pressedElement = clickedObject as DiagramElement;
                        pressedElement.State = ElementState.SELECTED;
                    }
                    else if (clickedObject is ConnectionPoint) {
                        pressedConnectionPoint = clickedObject as ConnectionPoint;
                        pressedConnectionPoint.State = enConnectionPointState.IsSelected;
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Recomputes all wires and repaints; no undo command is opened and names are not
        /// renumbered.
        /// </summary>
        public void PropertyChanged() {
            UpdateWires();
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            if (isDragging) {
                isDragging = false;
                foreach (DiagramElement element in DiagramElements) {
                    element.EndDrag();
                    // Selection is kept after a drag only with Ctrl held or more than one element
                    // selected.
                    if (Control.ModifierKeys != Keys.Control && !(GetNumberOfSelectedElements() > 1)) element.State = ElementState.NONE;
                }
                // Closes the Drag command opened in OnMouseMove.
                UndoRedoManager.Commit();
            }

            dragBoxFromMouseDown = Rectangle.Empty;
            pressedElement = null;

            // A wire is created only when a press on an output point ended over a highlighted
            // input point.
            if (pressedConnectionPoint != null && lastMatchingConnectionPoint != null) {
                AddConnection();
                RenameConnections();
            }
            //reset selected connectionpoint
            pressedConnectionPoint = null;
            // The matched input is used once; a later click on an output must not connect to it again.
            if (lastMatchingConnectionPoint != null) lastMatchingConnectionPoint.State = enConnectionPointState.Normal;
            lastMatchingConnectionPoint = null;
            // Clears the temporary wire and rubber band before the repaint.
            tempWireDestPoint = Point.Empty;
            tempSelectionRectangle = Rectangle.Empty;
            Invalidate();
        }

        private void AddConnection() {
            var newCon = new Connection();
            // Example: nextNewSignalNumber 5 gives "Sig_5" and advances to 6; OnMouseUp renumbers
            // names right afterwards.
            newCon.SignalName = "Sig_" + nextNewSignalNumber.ToString();
            nextNewSignalNumber++;
            //--- entweder startet das mousedown am output oder startet am input und endet am output (!= parent)
            if (pressedConnectionPoint.Type == enConnectionPointType.CPT_OUTPUT && !pressedConnectionPoint.Parent.Equals(lastMatchingConnectionPoint.Parent)) {
                newCon.OutputConnectionPoint = pressedConnectionPoint;
                if (lastMatchingConnectionPoint.Type == enConnectionPointType.CPT_INPUT)
                    newCon.InputConnectionPoint = lastMatchingConnectionPoint;
                else
                    newCon.OutputConnectionPoint = lastMatchingConnectionPoint;
                using (UndoRedoManager.Start("AddNewConnection")) {
                    // The same Connection object is added to both points inside one undo command.
                    if (pressedConnectionPoint != null) pressedConnectionPoint.AddConnection(newCon);
                    if (lastMatchingConnectionPoint != null) lastMatchingConnectionPoint.AddConnection(newCon);
                    UndoRedoManager.Commit();
                }
                UpdateWires();
            }
        }
        #endregion

        #region Scrolling
        private void StateDiagramPanel_SizeChanged(object sender, EventArgs e) {
            // Only visibility and ranges are recomputed; the scaled diagram size from the last
            // setSize is reused.
            SetScrollBarValues();
            Invalidate();
        }
        #endregion
        #region Commandline generator
        private void WriteAllDatapointNames(StringBuilder sb) {
        }
        private void WriteAllSignalSymbols(StringBuilder sb) {
            // Writes one "#define\tname\tindex" line per signal. Example: Sig_1 at index 0 gives
            // "#define\tSig_1\t0".
            foreach (KeyValuePair<string, int> kvp in connectionDictionary) {
                sb.AppendLine("#define\t" + kvp.Key + "\t" + kvp.Value.ToString());
            }
        }
      
        /// <summary>
        /// generates source code from the current diagram and appends it to the given StringBuilder
        /// </summary>
        /// <param name="sourceCode"></param>
        public void MakeSourceCode(StringBuilder sourceCode) {
            // Resets per-run state and rebuilds the signal table, so the index lookup reflects the
            // current diagram.
            tempLabelIndex = 0;
            usedRefList = new List<string>();

            connectionDictionary = GetSignalDictionary();

            // Fixed columns: a 12-wide label, an 8-wide opcode, then the operand; the first line
            // jumps past the defines to the _start label.
            sourceCode.AppendLine(string.Format("{0,-12} {1,-8} {2}", " ", "JUMP", "_start"));
            WriteAllDatapointNames(sourceCode);
            sourceCode.AppendLine("");
            WriteAllSignalSymbols(sourceCode);
            sourceCode.AppendLine(string.Format("{0,-12} {1}", "_start", ""));
            sourceCode.AppendLine("");
            sourceCode.AppendLine(string.Format("{0,-12} {1}", " ", "EXIT"));
            sourceCode.AppendLine();
        }

        public void WriteProgToXmlStream(XmlWriter wr, string sourcePath) {
        }

        #endregion

        /// <summary>
        /// connectionDictionary laden
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, int> GetSignalDictionary() {
            // Keyed by output signal name with consecutive indices from 0; names are deduplicated
            // first, so Add does not meet a repeated key.
            Dictionary<string, int> connectionDictionary = new Dictionary<string, int>();
            var outputConnections = this.GetAllConnections(enSearchConnectionType.OnlyOutputs, true);
            int counter = 0;
            foreach (Connection result in outputConnections) {
                connectionDictionary.Add(result.SignalName, counter++);
            }
            return connectionDictionary;
        }

        /// <summary>
        /// Index des Eintrages der Signalname in der connectionDictionary liegt
        /// </summary>
        /// <param name="name">Name des Signals</param>
        /// <returns>Index des Signals aus Dictionary</returns>
        public int GetIndexOfConnectionBySignalname(string name) {
            // Throws KeyNotFoundException for an unknown name and needs MakeSourceCode to have
            // filled the table.
            return connectionDictionary[name];
        }

        protected override void Dispose(bool disposing) {
            // Child controls such as the scroll bars are disposed by the base Control.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only hooks SizeChanged so the scroll bars follow control resizes.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            this.SizeChanged += new System.EventHandler(this.StateDiagramPanel_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
