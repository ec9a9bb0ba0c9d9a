namespace DiagramLib
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Diagnostics;
    using System.Windows.Forms;
    using DejaVu;
    using DiagramLib.AdditionalControls;
    using System.Xml;
    using HostItem = IP.Components.HostToolbox.HostItem;
    using DejaVu.Collections.Generic;
    using DiagramLib.Properties;

    /// <summary>
    /// 
    /// </summary>
    [Serializable()]
    public class DiagramPanel : Control
    {
        #region Variablen
        /// <summary>
        /// An UndoRedoList, so adding or removing paths inside an UndoRedoManager command can be
        /// undone. Index 0 is the main path: painting, layout and the selection search all start
        /// from DiagramPaths[0]. The other paths are drawn only when some decision's
        /// DestinationPath leads to them.
        /// </summary>
        private readonly UndoRedoList<DiagramPath> _diagramPath = new UndoRedoList<DiagramPath>();
        /// <summary>
        /// Declared as object, but OnMouseMove, OnMouseUp and FindAddControl iterate it with an
        /// AddControlBase loop variable, which casts each entry, so every entry must be an
        /// AddControlBase. It is a plain List, so its changes are never recorded by the undo
        /// manager.
        /// </summary>
        private List<object> _miscElementsList = new List<object>();
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private DataFormats.Format myFormat;
        private Graphics myGraphics = null;
        /// <summary>
        /// PaintGrid steps its lines by these values, so both must be positive; with zero a grid
        /// loop would never advance.
        /// </summary>
        private Size _gridSize = new Size(GraphConstants.GridSize, GraphConstants.GridSize);
        private Bitmap gridBitmap = null;
        private string id;
        private System.Drawing.Color _gridColor = System.Drawing.Color.LightBlue;
        /// <summary>
        /// A rectangle of the system drag size, centred on the press point in diagram coordinates.
        /// Once the cursor leaves it while an element is pressed, OnMouseMove starts a drag.
        /// Rectangle.Empty means that no drag is pending.
        /// </summary>
        private System.Drawing.Rectangle dragBoxFromMouseDown;
        /// <summary>
        /// The laid-out diagram size plus a 40 pixel margin, multiplied by the zoom, so it is in
        /// screen pixels. SetScrollBarValues compares it with the control's Width and Height.
        /// </summary>
        private System.Drawing.Size currentDiagramSize;
        /// <summary>
        /// The element hit by the last MakeSelection, or null after a click on empty space. It
        /// stays set after the button is released, so the menu handlers and the double-click act on
        /// it.
        /// </summary>
        private DiagramElement selectedElement = null;
        private AddControlBase selectedAddControl = null;
        /// <summary>
        /// Set together with selectedElement on a press, but cleared on mouse up and on drop, so it
        /// marks only a press that is still held and drives the start of a drag.
        /// </summary>
        private DiagramElement pressedElement = null;
        /// <summary>
        /// The element under the cursor at the last OnDragOver. OnDragDrop inserts before or after
        /// it; when it is null, the drop landed on empty space and only a text box is accepted
        /// there.
        /// </summary>
        private DiagramElement dragOverElement = null;
        /// <summary>
        /// Where the green insertion arrow is drawn, in diagram coordinates. Point.Empty hides it,
        /// so a marker at exactly (0,0) would also be hidden.
        /// </summary>
        private Point markerPosition = Point.Empty;
        /// <summary>
        /// Holds the elements between cutElements and pasteElements while a move is carried out.
        /// The menu copy and paste use GraphicDesigner.copyPasteBuffer instead.
        /// </summary>
        private List<DiagramElement> clipBoardList = new List<DiagramElement>();
        /// <summary>
        /// Rebuilt on each OnDragOver for a move: it holds every element that a move may not be
        /// dropped on.
        /// </summary>
        private List<DiagramElement> dragList = new List<DiagramElement>();
        /// <summary>
        /// Scroll offsets in screen pixels. OnPaint subtracts them before scaling, and the input
        /// conversions add them before dividing by the zoom.
        /// </summary>
        private int verticalScrollValue = 0;
        private int horizontalScrollValue = 0;
        /// <summary>
        /// The zoom factor. It is used as a divisor in every conversion from screen to diagram
        /// coordinates.
        /// </summary>
        private float _scaleFactor = 1.0f;
        private Font FontZoomInfo;
        private Brush BrushZoomInfo;
        private Point _startPos;
        private string _sheetname;
        /// <summary>
        /// The previous drag point, so that repeated DragOver events without movement are ignored.
        /// </summary>
        private Point lastDragOverPoint;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Konstr und Destr
        /// <summary>
        /// Sets up double-buffered user painting, hooks the undo manager, and builds the two scroll
        /// bars as child controls docked right and bottom.
        /// </summary>
        public DiagramPanel()
        {
            this.InitializeComponent();
            // Opaque and AllPaintingInWmPaint stop a separate background erase; OnPaint clears to
            // white itself. ResizeRedraw repaints after every resize.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.Selectable |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            // CommandDone is a static event, so every panel is told about undo and redo of any
            // command, including commands of other panels, and the static event keeps a reference
            // to this panel.
            DejaVu.UndoRedoManager.CommandDone += new EventHandler<CommandDoneEventArgs>(UndoRedoManager_CommandDone);
            id = this.GetHashCode().ToString();
            this.myFormat = DataFormats.GetFormat("DiagramElementFormat");
            vScrollBar = new VScrollBar();
            vScrollBar.Parent = this;
            vScrollBar.Dock = DockStyle.Right;
            // Each bar's handler copies its value into the offset field that OnPaint and the
            // coordinate conversions read, then repaints.
            vScrollBar.ValueChanged += VScrollBar_ValueChanged;
            hScrollBar = new HScrollBar();
            hScrollBar.Parent = this;
            hScrollBar.Dock = DockStyle.Bottom;
            hScrollBar.ValueChanged += HScrollBar_ValueChanged;
            FontZoomInfo = new Font("Arial", 10.0f);
            // An alpha of 200 makes the red zoom text slightly translucent over the diagram.
            BrushZoomInfo = new SolidBrush(Color.FromArgb(200, Color.Red));
            // This Graphics object is kept for the life of the control and is used only to measure
            // element sizes, for example during the layout pass where DrawPath gets a null
            // Graphics. Created last, as its SizeChanged and Paint handlers use the fields above.
            this.myGraphics = CreateGraphics();
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AllowDrop = true;
            this.SizeChanged += new System.EventHandler(this.DiagramPanel_SizeChanged);
            this.DoubleClick += new System.EventHandler(this.DiagramPanel_DoubleClick);
            this.ResumeLayout(false);
        }
        #endregion
        
        #region Functions and Procedures
        /// <summary>
        /// 
        /// </summary>
        public DejaVu.Collections.Generic.UndoRedoList<DiagramPath> DiagramPaths { get { return _diagramPath; } }
        /// <summary>
        /// 
        /// </summary>
        public List<object> MiscElementsList { get { return this._miscElementsList; } set { _miscElementsList = value; } }
        /// <summary>
        /// 
        /// </summary>
        public System.Drawing.Size GridSize { get { return _gridSize; } set { _gridSize = value; } }
        /// <summary>
        /// 
        /// </summary>
        public System.Drawing.Color GridColor { get { return _gridColor; } set { _gridColor = value; Invalidate(); } }
        /// <summary>
        /// 
        /// </summary>
        public event delegateOnSelectMacro OnSelectMacro;

        public Point StartPos { get { return _startPos; } set { _startPos = value; } }
        /// <summary>
        /// Besides storing the name, the setter copies it into the text of the main path's first
        /// element when that element is a DeStart, so the start block shows the sheet name. With no
        /// paths, an empty main path or another first element, only the field changes.
        /// </summary>
        public string SheetName { get { return _sheetname; } set { _sheetname = value; if (DiagramPaths.Count > 0) { var dp = DiagramPaths[0]; if (dp.Items.Count > 0) { if (dp.Items[0] is DeStart) { (dp.Items[0] as DeStart).Text = value; } } } } }
        /// <summary>
        /// Skalierungsfaktor des gedruckten Schaltplans
        /// </summary>
        public float ScaleFactor
        {
            get { return _scaleFactor; }
            set
            {
                // setSize multiplies the unscaled layout size by the new factor, so the scroll
                // ranges follow the zoom.
                _scaleFactor = value;
                setSize();
                this.SetScrollBarValues();
                Invalidate();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="delta"></param>
        public void SetTranslate(int delta)
        {
            // Scrolls by one LargeChange per call, horizontally only when Shift is the sole
            // modifier, otherwise vertically, and only when that bar is visible. A negative delta
            // moves forward. The value is clamped to Minimum and Maximum. For example, with a
            // height of 600 the LargeChange is 60, so value 100 and delta -120 give 160.
            int val = 0;
            if (Control.ModifierKeys == Keys.Shift)
            {
                val = hScrollBar.Value;
                if (hScrollBar.Visible)
                {
                    if (delta < 0)
                        val += hScrollBar.LargeChange;
                    else
                        val -= hScrollBar.LargeChange;
                    if (val > hScrollBar.Maximum) val = hScrollBar.Maximum;
                    if (val < hScrollBar.Minimum) val = hScrollBar.Minimum;
                    hScrollBar.Value = val;
                }
            }
            else
            {
                val = vScrollBar.Value;
                if (vScrollBar.Visible)
                {
                    if (delta < 0)
                        val += vScrollBar.LargeChange;
                    else
                        val -= vScrollBar.LargeChange;
                    if (val > vScrollBar.Maximum) val = vScrollBar.Maximum;
                    if (val < vScrollBar.Minimum) val = vScrollBar.Minimum;
                    vScrollBar.Value = val;
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            verticalScrollValue = vScrollBar.Value;
            Invalidate();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            horizontalScrollValue = hScrollBar.Value;
            Invalidate();
        }
        /// <summary>
        /// 
        /// </summary>
        public void SetScrollBarValues()
        {
            // A bar is shown when the diagram is at least as large as the control in that
            // direction; a hidden bar sets its offset back to 0, so the diagram is drawn from its
            // origin.
            bool vScrollVisible = false;
            bool hScrollVisible = false;

            if (currentDiagramSize.Height < Height)
            {
                vScrollBar.Visible = false;
                verticalScrollValue = 0;
            }
            else
            {
                vScrollBar.Visible = true;
                vScrollVisible = true;
            }

            if (currentDiagramSize.Width < Width)
            {
                hScrollBar.Visible = false;
                horizontalScrollValue = 0;
            }
            else
            {
                hScrollBar.Visible = true;
                hScrollVisible = true;
            }

            // A WinForms scroll bar can be dragged only up to Maximum - LargeChange + 1, so
            // LargeChange is added to let the full overflow be reached. For example, a diagram of
            // height 1000 in a control 600 high, with a horizontal bar 17 high: LargeChange 60,
            // Maximum = 400 + 17 + 60 = 477, reachable value 418.
            if (vScrollVisible)
            {
                vScrollBar.Minimum = 0;
                vScrollBar.SmallChange = Height / 20;
                vScrollBar.LargeChange = Height / 10;
                vScrollBar.Maximum = currentDiagramSize.Height - Height;
                // Visible was set earlier in this call, so this reads the new state of the other
                // bar.
                if (hScrollBar.Visible)
                {
                    vScrollBar.Maximum += hScrollBar.Height;
                }
                vScrollBar.Maximum += vScrollBar.LargeChange;
            }
            if (hScrollVisible)
            {
                hScrollBar.Minimum = 0;
                hScrollBar.SmallChange = Height / 20;
                hScrollBar.LargeChange = Height / 10;
                hScrollBar.Maximum = currentDiagramSize.Width - Width;
                if (vScrollBar.Visible)
                {
                    hScrollBar.Maximum += vScrollBar.Height;
                }
                hScrollBar.Maximum += hScrollBar.LargeChange;
            }
        }
        /// <summary>
        /// Eindeutigen Programmnamen erstellen
        /// </summary>
        /// <returns></returns>
        public string CreatePathName()
        {
            // Tries path_1, path_2 and so on and returns the first name that no path has; with
            // path_1 and path_3 present, the result is path_2.
            int num = 1;
            bool exists = false;
            string new_name;

            do
            {
                new_name = "path_" + num.ToString();
                exists = false;
                foreach (DiagramPath dp in DiagramPaths)
                {
                    if (dp.Name == new_name)
                    {
                        exists = true;
                        break;
                    }
                }
                num++;
            } while (exists);
            return new_name;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public DiagramPath CreateNewPath()
        {
            // The new path goes into the undoable list, so it is undone with an enclosing command,
            // as when a paste copies decision branches.
            DiagramPath newPath = new DiagramPath(this, false);
            DiagramPaths.Add(newPath);
            return newPath;
        }
        /// <summary>
        /// 
        /// </summary>
        private void BuildContextMenuElement()
        {
            MenuItem mi1 = new MenuItem("löschen", OnMenuItemLoeschen);
            MenuItem mi2 = new MenuItem("Eigenschaften", OnMenuItemProperty);
            MenuItem mi3 = new MenuItem("ausschneiden", OnMenuItemCut);
            MenuItem mi4 = new MenuItem("kopieren", OnMenuItemCopy);
            MenuItem mi5 = new MenuItem("einfügen", new EventHandler(OnMenuItemPaste));
            // The start block gets only Paste, so it cannot be deleted, cut, copied or edited, but
            // elements can be pasted after it.
            if (!(pressedElement is DeStart))
                ContextMenu = new ContextMenu(new MenuItem[] { mi1, mi2, mi3, mi4, mi5 });
            else
                ContextMenu = new ContextMenu(new MenuItem[] { mi5 });
        }
        /// <summary>
        /// 
        /// </summary>
        private void BuildContextMenuTextBox()
        {
            MenuItem mi1 = new MenuItem("löschen", new EventHandler(OnMenuItemLoeschenTb));
            MenuItem mi2 = new MenuItem("Eigenschaften", new EventHandler(OnMenuItemPropertyTb));

            ContextMenu = new ContextMenu(new MenuItem[] { mi1, mi2 });
        }
        /// <summary>
        /// Removes the text box from the plain list, so the removal is not undoable.
        /// </summary>
        private void OnMenuItemLoeschenTb(object sender, EventArgs e)
        {
            if (selectedAddControl != null)
            {
                MiscElementsList.Remove(selectedAddControl);
                selectedAddControl = null;
                Invalidate();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemLoeschen(object sender, EventArgs e)
        {
            // The whole deletion, including removed branch paths, is one undo command.
            using (UndoRedoManager.Start("Delete Element"))
            {
                // Only the first path, searched depth-first, that holds a selection is handled;
                // selected elements in other paths stay.
                DiagramPath path = getHighesPriorityPathWithSelectedElement(DiagramPaths[0]);
                int i = 0;

                // The index advances only past elements that are not deleted. After a removal the
                // same index is checked again, because the next item has shifted into it. Selected
                // start and end blocks are kept and skipped. Without a selection (the last one
                // taken away by Ctrl+click) nothing is deleted.
                while (path != null && i < path.Items.Count)
                {
                    DiagramElement el = path.Items[i];
                    if (el.State == ElementState.SELECTED)
                    {
                        if (!((el is DeStart) || (el is DeEnd)))
                        {
                            int index;
                            // Searches all paths by reference; because el was taken from path, the
                            // path found is the one that holds it.
                            DiagramPath elementPath = FindPathAndIndex(el, out index);
                            if (el is DeDecisionEnd || el is DeDecisionS)
                            {
                                DeDecisionS decisionStart; DeDecisionEnd decisionEnd;
                                // Decision start or end
                                if (el is DeDecisionEnd)
                                {
                                    decisionStart = (el as DeDecisionEnd).DecisionStart;
                                    decisionEnd = (DeDecisionEnd)el;
                                }
                                else
                                {
                                    decisionStart = (DeDecisionS)el;
                                    decisionEnd = (el as DeDecisionS).DecisionEnd;
                                }
                                // MakeSelection selects a start and its end together, so the start
                                // is reached first at index i and its end lies later. The branch
                                // path and all of its nested branch paths leave DiagramPaths
                                // before the pair is removed.
                                if (decisionStart != null)
                                {
                                    removeNestedPaths(decisionStart.DestinationPath);
                                    elementPath.Remove(decisionStart);
                                }
                                if (decisionEnd != null)
                                {
                                    elementPath.Remove(decisionEnd);
                                }
                            }
                            else if (el is DeLoopEnd || el is DeLoopStart)
                            {
                                DeLoopStart deloopstart; DeLoopEnd deloopend;
                                if (el is DeLoopEnd)
                                {
                                    deloopstart = (el as DeLoopEnd).LoopStart;
                                    deloopend = (DeLoopEnd)el;
                                }
                                else
                                {
                                    deloopstart = (DeLoopStart)el;
                                    deloopend = (el as DeLoopStart).LoopEnd;
                                }
                                if (deloopstart != null)
                                {
                                    elementPath.Remove(deloopstart);
                                }
                                if (deloopend != null)
                                {
                                    elementPath.Remove(deloopend);
                                }
                            }
                            else
                            {
                                // The state is cleared before removal, so the element no longer
                                // counts as selected.
                                el.State = ElementState.NONE;

                                elementPath.Remove(el);
                                el = null;
                            }
                            // The layout is recomputed after each removal, so scroll ranges match
                            // the shrunken diagram.
                            setSize();
                        }
                        else i++;
                    }
                    else i++;
                }
                UndoRedoManager.Commit();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="pathToRemove"></param>
        private void removeNestedPaths(DiagramPath pathToRemove)
        {
            // Recurses into every decision in the branch before removing the branch itself, so the
            // inner paths go first. The elements stay in the branch's Items; only the path is
            // taken out of DiagramPaths.
            foreach (DiagramElement el in pathToRemove.Items)
            {
                if (el is DeDecisionS)
                {
                    removeNestedPaths((el as DeDecisionS).DestinationPath);
                }
            }
            DiagramPaths.Remove(pathToRemove);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemCut(object sender, EventArgs e)
        {
            GraphDesignerTabPage tabPage = (GraphDesignerTabPage)Parent;
            // The copy must run first: the delete removes the selected elements that the copy
            // reads.
            OnMenuItemCopy(sender, e);
            OnMenuItemLoeschen(sender, e);
            Invalidate();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="startPath"></param>
        /// <returns></returns>
        private DiagramPath getHighesPriorityPathWithSelectedElement(DiagramPath startPath)
        {
            // Checks the given path first, then searches each branch path depth-first in order.
            // Returns null when nothing is selected anywhere.
            foreach (DiagramElement el in startPath.Items)
            {
                if (el.State == ElementState.SELECTED)
                {
                    return startPath;
                }
            }
            foreach (DiagramElement el in startPath.Items)
            {
                if (el is DeDecisionS)
                {
                    DiagramPath p = getHighesPriorityPathWithSelectedElement((el as DeDecisionS).DestinationPath);
                    if (p != null) return p;
                }
            }
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemCopy(object sender, EventArgs e)
        {
            // The buffer holds references to the selected elements, not copies; the paste clones
            // them. GraphicDesigner.copyPasteBuffer is accessed through the type, so it is shared
            // by every panel, which lets elements be pasted into another sheet.
            DiagramPath path = getHighesPriorityPathWithSelectedElement(DiagramPaths[0]);

            if (path != null)
            {
                List<DiagramElement> copyPasteList = new List<DiagramElement>();
                foreach (DiagramElement el in path.Items)
                {
                    // Start and end blocks stay out, as the delete keeps them.
                    if (el.State == ElementState.SELECTED && !(el is DeStart || el is DeEnd))
                    {
                        copyPasteList.Add(el);
                    }
                }
                GraphDesignerTabPage tabPage = (GraphDesignerTabPage)Parent;
                GraphicDesigner.copyPasteBuffer = copyPasteList;
            }
        }

        /// <summary>
        /// Returns the first DeDecisionEnd in the list whose DestinationPathName equals the name,
        /// or null.
        /// </summary>
        private DeDecisionEnd findDecisionEndInList(string destPathName, List<DiagramElement> list)
        {
            foreach (DiagramElement el in list)
            {
                if (el is DeDecisionEnd)
                {
                    if ((el as DeDecisionEnd).DestinationPathName == destPathName) return el as DeDecisionEnd;
                }
            }
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="pathToCopy"></param>
        /// <param name="newPath"></param>
        /// <returns></returns>
        private DiagramPath copyCompletePath(DiagramPath pathToCopy, DiagramPath newPath)
        {
            // Deep-copies a list: each element is cloned into newPath as unselected, and each
            // decision's branch is copied recursively into a new path in DiagramPaths. refPaths
            // works as a stack pairing each start with the next end, so nesting follows last-in,
            // first-out. For example, [D, L, LE, DE]: D and L are pushed, LE pops L, DE pops D. An
            // end with no start before it throws ArgumentOutOfRangeException, and an end that pops
            // the other kind of start throws InvalidCastException.
            List<RefPath> refPaths = new List<RefPath>();

            foreach (DiagramElement el in pathToCopy.Items)
            {
                // The clone's branch path and its pair links are set below, so the copy points at
                // copied elements and at a copied branch.
                DiagramElement newEl = (DiagramElement)el.Clone();
                newPath.AddItem(newEl);
                newEl.State = ElementState.NONE;
                if (newEl is DeDecisionS)
                {
                    RefPath rp = new RefPath();
                    DiagramPath newPathEL = CreateNewPath();
                    DiagramPath newPathtmp = copyCompletePath((el as DeDecisionS).DestinationPath, newPathEL);
                    (newEl as DeDecisionS).DestinationPath = newPathtmp;

                    (newEl as DeDecisionS).DestinationPathName = newPathtmp.Name;
                    rp.Path = newPathtmp;
                    rp.StartElement = newEl;
                    refPaths.Add(rp);
                }
                else if (newEl is DeDecisionEnd)
                {
                    int resIndex = refPaths.Count - 1;
                    RefPath rp = refPaths[resIndex];
                    (newEl as DeDecisionEnd).DestinationPathName = rp.Path.Name;
                    (newEl as DeDecisionEnd).DecisionStart = (DeDecisionS)rp.StartElement;
                    (rp.StartElement as DeDecisionS).DecisionEnd = (DeDecisionEnd)newEl;
                    refPaths.RemoveAt(resIndex);
                }
                else if (newEl is DeLoopStart)
                {
                    RefPath rp = new RefPath();
                    rp.StartElement = newEl;
                    refPaths.Add(rp);
                }
                else if (newEl is DeLoopEnd)
                {
                    int resIndex = refPaths.Count - 1;
                    RefPath rp = refPaths[resIndex];
                    (newEl as DeLoopEnd).LoopStart = (DeLoopStart)rp.StartElement;
                    (rp.StartElement as DeLoopStart).LoopEnd = (DeLoopEnd)newEl;
                    refPaths.RemoveAt(resIndex);
                }
            }
            return newPath;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemPaste(object sender, EventArgs e)
        {
            // Works in two steps: an invisible command builds the deep copy, whose new branch
            // paths go into DiagramPaths, and prepares the target; the visible Paste command then
            // inserts the copies.
            List<DiagramElement> list = new List<DiagramElement>();
            DiagramPath path = new DiagramPath(this, true);
            DiagramPath completePath = null;
            int dstPathIndex;
            DiagramPath dstPath = null;

            // Nothing is pasted without a selected element, for example after a right-click on
            // empty space.
            if (selectedElement != null)
            {
                GraphDesignerTabPage tabPage = (GraphDesignerTabPage)Parent;
                using (UndoRedoManager.StartInvisible("Invisible"))
                {
                    foreach (DiagramElement el in GraphicDesigner.copyPasteBuffer)
                    {
                        list.Add(el);
                        path.AddItem(el);
                    }
                    // kompletten Pfad der Decisions erstellen
                    completePath = copyCompletePath(path, new DiagramPath(this, true));
                    // Position herausfinden
                    dstPath = FindPathAndIndex(selectedElement, out dstPathIndex);
                    
                    // Dropping onto a DeEmpty clears the whole destination path, and insertion
                    // starts at the DeEmpty's former index; for any other element, insertion
                    // starts right after it.
                    if (selectedElement is DeEmpty)
                    {
                        dstPath.Items.Clear();
                    }
                    else dstPathIndex++;
                    UndoRedoManager.Commit();
                }
                using (UndoRedoManager.Start("Paste"))
                {
                    // Einfügen im Pfad
                    foreach (DiagramElement el in completePath.Items)
                    {
                        // The increment keeps the order: with the selection at index 2, copies go
                        // to 3, 4, 5.
                        dstPath.Insert(dstPathIndex++, el);
                    }

                    UndoRedoManager.Commit();
                }
                setSize();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemPropertyTb(object sender, EventArgs e)
        {
            if (selectedAddControl != null)
            {
                selectedAddControl.EditProperties(this);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemProperty(object sender, EventArgs e)
        {
            if (selectedElement != null)
            {
                // Parent is passed with as, so it is null when the parent is not a
                // GraphDesignerTabPage. The panel repaints only when the dialog returns OK.
                if (selectedElement.ShowDialog(Parent as GraphDesignerTabPage) == DialogResult.OK) Invalidate();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        private void setSize()
        {
            // The layout pass: DrawPath runs with no Graphics, places the branch paths and returns
            // the extent. A 40 pixel margin is added and the result is scaled; 500 x 800 at zoom
            // 1.5 gives 810 x 1260. It must follow every structural change, so that branch
            // positions and scroll ranges are current.
            currentDiagramSize = this.getCurrentDiagramSize();
            currentDiagramSize.Height += 40;
            currentDiagramSize.Width += 40;
            currentDiagramSize.Height = (int)(currentDiagramSize.Height * _scaleFactor);
            currentDiagramSize.Width = (int)(currentDiagramSize.Width * _scaleFactor);
            this.SetScrollBarValues();
            Invalidate();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UndoRedoManager_CommandDone(object sender, CommandDoneEventArgs e)
        {
            // Only undo and redo are handled: they can add or remove elements and paths without
            // any panel code calling setSize.
            if ((e.CommandDoneType == CommandDoneType.Undo) || (e.CommandDoneType == CommandDoneType.Redo))
            {
                setSize();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="element"></param>
        public void AddElement(DiagramElement element)
        {

        }
        /// <summary>
        /// Gitternetz zeichnen
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="g"></param>
        private void PaintGrid(Rectangle bounds, Graphics g)
        {
            // The Graphics is already translated and scaled, so the covered area is widened by the
            // scroll offset and a 40 pixel margin and divided by the zoom. A clip width of 800, a
            // scroll of 100 and zoom 2 give (800 + 100 + 40) / 2 = 470 diagram units. Lines start
            // at 0, so the grid is anchored to the diagram's origin.
            bounds.Width = (int)((bounds.Width + horizontalScrollValue + 40) / ScaleFactor);
            bounds.Height = (int)((bounds.Height + verticalScrollValue + 40) / ScaleFactor);

            Pen p = new Pen(GridColor);
            for (int yPos = 0; yPos < bounds.Height; yPos += GridSize.Height)
            {
                g.DrawLine(p, 0, yPos, bounds.Width, yPos);
            }
            for (int xPos = 0; xPos < bounds.Width; xPos += GridSize.Width)
            {
                g.DrawLine(p, xPos, 0, xPos, bounds.Height);
            }
            p.Dispose();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private DiagramElement FindElement(Point location)
        {
            // Returns the first hit, in path order and then in element order, so the main path
            // wins where elements overlap. The location must already be in diagram coordinates.
            foreach (DiagramPath dp in DiagramPaths)
            {
                foreach (DiagramElement el in dp.Items)
                {
                    if (el.GetElement(location) != null)
                    {
                        return el;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private AddControlBase FindAddControl(Point location)
        {
            foreach (AddControlBase mel in MiscElementsList)
            {
                if (mel.GetElement(location) != null)
                {
                    return mel;
                }
            }
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="element"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private DiagramPath FindPathAndIndex(DiagramElement element, out int index)
        {
            // Compares with Equals across all paths and returns the path and the position in it.
            // When the element is not found, the result is null and index keeps the count of the
            // last path scanned, so callers must check for null before using the index.
            index = 0;
            DiagramPath foundPath = null;
            foreach (DiagramPath dp in DiagramPaths)
            {
                index = 0;
                foreach (DiagramElement el in dp.Items)
                {
                    if (el.Equals(element))
                    {
                        foundPath = dp;
                        break;
                    }
                    index++;
                }
                if (foundPath != null)
                {
                    break;
                }
            }
            return foundPath;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private int getPathWidth(DiagramPath path, enPathWidthSide pathWidthSide)
        {
            // The widest element on the given side, measured with the panel's own Graphics; an
            // empty path gives 0.
            int maxWidth = 0;
            foreach (DiagramElement el in path.Items)
            {
                if (el.GetSize(myGraphics, pathWidthSide).Width > maxWidth) maxWidth = el.GetSize(myGraphics, pathWidthSide).Width;
            }
            return maxWidth;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="g"></param>
        /// <returns></returns>
        private Size DrawPath(DiagramPath path, Graphics g)
        {
            // Serves both as the layout pass (g null) and as the paint pass; each drawing call is
            // guarded by g != null, while branch locations are set in both. iP is the moving
            // insertion point, lP the bottom of the previous element, nextX the right edge since
            // the last decision start, and lokWidth the width of the inner branches. The returned
            // height adds each element and its spacing, plus any branch that reaches lower.
            Point iP = path.Location;
            Point lP = new Point(iP.X, iP.Y);
            Pen p = new Pen(Brushes.Black);
            int loc = 0;
            int nextX = 0;
            int lokWidth = 0;
            int maxWidthOverall = 0;
            DeDecisionS nestedDecision = null;
            Size maxSize = new Size(0, 0);

            foreach (DiagramElement el in path.Items)
            {
                Point nP;
                // The branch is placed at the decision end: to the right of nextX, or of lokWidth
                // for an outer decision, plus the branch's left width and the spacing, and just
                // below the decision. For [D1, D2, E2, E1], D1 is marked nested at D2, so its
                // branch lands right of D2's branch.
                if (el is DeDecisionEnd) // Im Falle eines Entscheidungsendes muss die Entscheidungslinie gezeichnet werden
                {
                    DeDecisionS deds = (el as DeDecisionEnd).DecisionStart;
                    if (deds != null)
                    {
                        Point subPathLocation;
                        subPathLocation = new Point();
                        DiagramPath subPath = deds.DestinationPath;
                        // createReferencesInAPath leaves this link null when no path has the
                        // stored name, and the layout then throws here.
                        if (subPath == null) throw new Exception("DestinationPath Ref in DecisionStart-Element = null");
                        int maxSubPathWidth = getPathWidth(subPath, enPathWidthSide.Left);
                        if (deds.IsNested) subPathLocation.X = lokWidth + maxSubPathWidth + GraphConstants.ELEMENTSPACING_X;
                        else subPathLocation.X = nextX + maxSubPathWidth + GraphConstants.ELEMENTSPACING_X;
                        subPathLocation.Y = deds.Location.Y;
                        subPathLocation.Y = subPathLocation.Y + deds.GetSize(myGraphics, enPathWidthSide.All).Height;
                        // Position des Pfades festlegen
                        subPath.Location = subPathLocation;
                        // Pfad rendern
                        Size subPathSize = DrawPath(subPath, g);
                        if (subPathSize.Width > lokWidth)
                        {
                            lokWidth = subPathSize.Width;
                            if (lokWidth > maxWidthOverall) maxWidthOverall = lokWidth;
                        }
                        // When the branch ends below the cursor, the main column jumps down so the
                        // end block sits under it: iP.Y 300 and a branch at Y 120 with height 260
                        // give a bottom of 380, so the height grows by 80 and iP.Y becomes 380.
                        if (subPath.Location.Y + subPathSize.Height > iP.Y)
                        {
                            int dist = (subPath.Location.Y + subPathSize.Height) - iP.Y;
                            maxSize.Height += dist;
                            iP.Y = subPath.Location.Y + subPathSize.Height;
                        }
                        if (nextX > lokWidth)
                        {
                            lokWidth = nextX;
                            if (lokWidth > maxWidthOverall)
                            {
                                maxWidthOverall = lokWidth;
                                if (lokWidth > maxWidthOverall) maxWidthOverall = lokWidth;
                            }
                        }
                        // Linie vom asc. Element zur anderen Seite
                        Point[] pp = new Point[3];
                        Size size = deds.GetSize(myGraphics, enPathWidthSide.All);
                        pp[0] = new Point(deds.Location.X + size.Width, deds.Location.Y + size.Height / 2);
                        pp[1] = new Point(subPath.Location.X, deds.Location.Y + size.Height / 2);
                        pp[2] = new Point(subPath.Location.X, subPath.Location.Y);
                        if (g != null) g.DrawLines(Pens.Black, pp);
                        // Linie vom Unterpfad zum Ende (nächstes Element)
                        Point[] pp2 = new Point[3];
                        Size size2 = el.GetSize(myGraphics, enPathWidthSide.All);
                        pp2[0] = new Point(subPath.Location.X, subPath.Location.Y + subPathSize.Height);
                        pp2[1] = new Point(subPath.Location.X, iP.Y + size2.Height / 2);
                        pp2[2] = new Point(path.Location.X + size2.Width / 2, iP.Y + size2.Height / 2);
                        if (g != null) g.DrawLines(Pens.Black, pp2);
                        // The main line is drawn from the element above the branch straight down
                        // to the end block, past the branch.
                        if (g != null) g.DrawLine(Pens.Black, lP, iP);
                        // Decision starts raise and decision ends lower the path's NestingLevel,
                        // so balanced pairs bring it back to its value on entry; lokWidth is reset
                        // only when it reaches 0.
                        path.NestingLevel--;
                        if (path.NestingLevel == 0)
                        {
                            lokWidth = 0;
                        }
                        nestedDecision = null;
                    }
                    else
                        throw new Exception("DecisionStart Ref in DecisionEnd-Element = null");
                }
                // A new decision is marked not nested and resets nextX, so its extent is measured
                // from here; a decision that is still open becomes nested, which moves its branch
                // further right at its end.
                if (el is DeDecisionS) // Im Falle einer Entscheidung muss eine Pfadkennung gesetzt werden
                {
                    (el as DeDecisionS).IsNested = false;
                    nextX = 0;
                    path.NestingLevel++;
                    if (nestedDecision != null) nestedDecision.IsNested = true;
                    nestedDecision = (DeDecisionS)el;
                }

                el.Render(g, iP);

                nP = new Point(iP.X, iP.Y + el.Size.Height);

                lP.Y = nP.Y;
                // The cursor moves down by the element height plus ELEMENTSPACING_Y, and the same
                // amount is added to the returned height.
                iP.Y = iP.Y + (el.GetSize(myGraphics, enPathWidthSide.All).Height + GraphConstants.ELEMENTSPACING_Y);
                maxSize.Height = maxSize.Height + el.GetSize(myGraphics, enPathWidthSide.All).Height;
                maxSize.Height += GraphConstants.ELEMENTSPACING_Y;
                // nextX tracks the right-side extent of the elements, offset by the path's X, and
                // feeds the returned width.
                if (el.GetSize(myGraphics, enPathWidthSide.Right).Width + path.Location.X > nextX)
                {
                    nextX = el.GetSize(myGraphics, enPathWidthSide.Right).Width + path.Location.X;
                    if (nextX > maxWidthOverall) maxWidthOverall = nextX;
                }

                // No connector is drawn below an end block.
                if (!(el is DeEnd))
                {
                    if (g != null) g.DrawLine(p, nP, iP);
                }
                loc++;
            }
            p.Dispose();
            maxSize.Width = maxWidthOverall;
            return maxSize;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="writer"></param>
        public void SaveToXml(System.Xml.XmlWriter writer)
        {
            // Writes a controls element holding only PanelTextBox entries, then each path in list
            // order. Several siblings are written, so the caller must supply the enclosing
            // element. LoadFromXml reads the same layout.
            writer.WriteStartElement("controls");
            foreach (object mel in MiscElementsList)
            {
                if (mel is PanelTextBox)
                {
                    (mel as PanelTextBox).WriteToXml(writer);
                }
            }
            writer.WriteEndElement();
            foreach (DiagramPath dp in DiagramPaths)
            {
                dp.SaveToXml(writer);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public void NewProject()
        {
            // Only the paths are cleared; MiscElementsList keeps its text boxes.
            DiagramPaths.Clear();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="node"></param>
        public void LoadFromXml(System.Xml.XmlNode node)
        {
            // The text box list is not cleared, so loaded text boxes are added to any existing
            // ones. The links are rebuilt only after all paths are read, because a branch may
            // appear after the path that refers to it.
            DiagramPaths.Clear();
            // The loop variable is an XmlElement, so every child of node must be an element; a
            // comment or text node would throw InvalidCastException.
            foreach (XmlElement dNode in node)
            {
                if (dNode.Name == "path")
                {
                    DiagramPath newPath = new DiagramPath(this, false);
                    newPath.Name = dNode.GetAttribute("name");
                    newPath.LoadFromXml(dNode);
                    DiagramPaths.Add(newPath);
                }
                else if (dNode.Name == "controls")
                {
                    foreach (XmlNode cNode in dNode)
                    {
                        if (cNode.Name == "textbox")
                        {
                            PanelTextBox ptb = new PanelTextBox();
                            ptb.ReadFromXmlNode(cNode);
                            MiscElementsList.Add(ptb);
                        }
                    }
                }
            }
            foreach (DiagramPath dp in DiagramPaths)
            {
                this.createReferencesInAPath(dp);
            }

            // Only the main path gets a fixed position; branch positions come from the layout in
            // setSize.
            if (DiagramPaths.Count > 0) DiagramPaths[0].Location = new Point(200, 20);
            setSize();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private Size getCurrentDiagramSize()
        {
            PathSizeInfo sizeInfo = new PathSizeInfo();

            Size maxSize = new Size();
            if (DiagramPaths.Count > 0)
            {
                // The layout pass with no Graphics; with no paths, the size stays 0 x 0.
                maxSize = DrawPath(DiagramPaths[0], null);
            }

            return maxSize;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="deStart"></param>
        private bool searchEndElementAndPath(DiagramPath path, DeDecisionS deStart)
        {
            // Links by name: the first path with DestinationPathName becomes the branch, then the
            // first DeDecisionEnd in this path with the same name becomes the end. Both sides are
            // linked and the branch gets its ParentElement. It returns false at the first missing
            // link, leaving the later links unset.
            string destPathName = deStart.DestinationPathName;
            int index = 0;

            foreach (DiagramPath dp in DiagramPaths)
            {
                if (dp.Name == destPathName)
                {
                    deStart.DestinationPath = dp;
                    break;
                }
            }

            if (deStart.DestinationPath == null) return false;

            while (index < path.Items.Count)
            {
                if (path.Items[index] is DeDecisionEnd)
                {
                    if ((path.Items[index] as DeDecisionEnd).DestinationPathName == destPathName)
                    {
                        deStart.DecisionEnd = (DeDecisionEnd)path.Items[index];
                        break;
                    }
                }
                index++;
            }

            if (deStart.DecisionEnd == null) return false;

            deStart.DecisionEnd.DecisionStart = deStart;
            deStart.DestinationPath.ParentElement = deStart;
            return true;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="deStart"></param>
        private bool searchLoopEndElement(DiagramPath path, DeLoopStart deStart)
        {
            // Finds the matching end by counting: scanning forward, each further loop start adds
            // one and each loop end subtracts one until one is met at zero. For [L1, L2, E, E], L1
            // is paired with the second E. It returns false only when the start is in no path; a
            // missing end still gives true.
            int foundCnt = 0;
            int index;
            if (FindPathAndIndex(deStart, out index) != null)
            {
                index++;
                while (index < path.Items.Count)
                {
                    if (path.Items[index] is DeLoopStart) foundCnt++;
                    else if (path.Items[index] is DeLoopEnd)
                    {
                        if (foundCnt == 0)
                        {
                            deStart.LoopEnd = (DeLoopEnd)path.Items[index];
                            (path.Items[index] as DeLoopEnd).LoopStart = deStart;
                            break;
                        }
                        foundCnt--;
                    }
                    index++;
                }
            }
            else
                return false;

            return true;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        private void createReferencesInAPath(DiagramPath path)
        {
            // Called for every loaded path, so each decision and loop start in the diagram gets
            // its links.
            foreach (DiagramElement el in path.Items)
            {
                if (el is DeDecisionS)
                {
                    searchEndElementAndPath(path, el as DeDecisionS);
                }
                else if (el is DeLoopStart)
                {
                    searchLoopEndElement(path, el as DeLoopStart);
                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Diagramm zeichnen
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The translation and scale map a diagram point to screen as point * zoom - scroll;
            // the input conversions invert this.
            if (e.Graphics == null) return;
            e.Graphics.Clear(System.Drawing.Color.White);

            e.Graphics.TranslateTransform(-horizontalScrollValue, -verticalScrollValue);
            e.Graphics.ScaleTransform(_scaleFactor, _scaleFactor);

            // Paint grid

            PaintGrid(e.ClipRectangle, e.Graphics);

            // Only the main path is painted directly; branch paths are painted by DrawPath's
            // recursion.
            if (DiagramPaths.Count > 0)
            {
                DiagramPath dp = DiagramPaths[0];
                Size ss = DrawPath(dp, e.Graphics);
            }
            // A green arrow, 7 pixels wide and 30 units long, drawn before the transform is reset,
            // so it scales with the diagram.
            if (markerPosition != Point.Empty)
            {
                Point ep = new Point(markerPosition.X + 30, markerPosition.Y);
                Pen p = new Pen(Brushes.Green, 7);
                p.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                e.Graphics.DrawLine(p, markerPosition, ep);
                p.Dispose();
            }
            // Only PanelTextBox entries are painted.
            foreach (object mel in MiscElementsList)
            {
                if (mel is PanelTextBox)
                {
                    (mel as PanelTextBox).Render(e.Graphics);
                }
            }
            // After the reset, the zoom text and the hint are drawn in screen pixels, placed from
            // the clip rectangle's height.
            e.Graphics.ResetTransform();
            // Zoom Information
            e.Graphics.DrawString(string.Format("Zoom x {0:F2}", ScaleFactor),
                FontZoomInfo, BrushZoomInfo, 10.0f, e.ClipRectangle.Height - 40);
            // Info
            e.Graphics.DrawString("Strg + Mausrad für Zoom", FontZoomInfo,
                Brushes.Black, 10.0f, e.ClipRectangle.Height - 20);
            // Logo (60%)
            e.Graphics.DrawImage(Properties.Resources.ROS_Logo_Welmera_60_13,
                 new Rectangle(10, 10, 80, 30));

            base.OnPaint(e);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        private MouseEventArgs GetScaledMouseEventArgs(MouseEventArgs e)
        {
            // Inverts the paint transform: at zoom 2 with a horizontal scroll of 100, mouse X 300
            // becomes (300 + 100) / 2 = 200, and 200 * 2 - 100 = 300. The wheel delta is scaled
            // too, and the results are truncated to int.
            return new MouseEventArgs(e.Button, e.Clicks,
                (int)((e.X + horizontalScrollValue) / _scaleFactor),
                (int)((e.Y + verticalScrollValue) / _scaleFactor),
                (int)(e.Delta / _scaleFactor));
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="screenPoint"></param>
        /// <returns></returns>
        private Point GetScaledPointToClient(Point screenPoint)
        {
            // For drag events, which report screen coordinates: the point is first made
            // client-relative, then converted like a mouse point.
            Point p = PointToClient(screenPoint);
            p.X = (int)((p.X + horizontalScrollValue) / _scaleFactor);
            p.Y = (int)((p.Y + verticalScrollValue) / _scaleFactor);
            return p;
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Entering the panel gives it the focus, so keyboard and wheel input go to it.
            Focus();
        }
        /// <summary>
        /// The drag data is a List of DiagramElement holding the selected elements of the first
        /// path with a selection, with Move as the only effect. The ends of decisions and loops
        /// never start a drag. Each extra control still gets the scaled move.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool hasMiscElements = false;
            base.OnMouseMove(e);
            MouseEventArgs em = GetScaledMouseEventArgs(e);
            if (pressedElement != null)
            {
                if (pressedElement is DeLoopEnd || pressedElement is DeDecisionEnd) return;
                if ((dragBoxFromMouseDown != Rectangle.Empty) && !dragBoxFromMouseDown.Contains(em.X, em.Y))
                {
                    List<DiagramElement> list = new List<DiagramElement>();
                    DiagramPath p = getHighesPriorityPathWithSelectedElement(DiagramPaths[0]);
                    // A Ctrl+click that took away the last selection leaves nothing to drag.
                    if (p == null) return;
                    foreach (DiagramElement el in p.Items)
                    {
                        if (el.State == ElementState.SELECTED) list.Add(el);
                    }
                    // Mouse moves reaching this handler during the drag must not start a second one.
                    dragBoxFromMouseDown = Rectangle.Empty;
                    // DoDragDrop returns only when the drag is over, after OnDragDrop has run.
                    DoDragDrop(list, DragDropEffects.Move);
                }
            }
            foreach (AddControlBase ac in MiscElementsList)
            {
                ac.OnMouseMove(em);
                hasMiscElements = true;
            }
            if ((pressedElement != null) || hasMiscElements)
            {
                Invalidate();
            }
        }


        /// <summary>
        /// Without Ctrl, every element is deselected first, so a plain click selects just the
        /// element hit; with Ctrl, the element's state is toggled and the other selections stay.
        /// With Shift, it is selected. The partner of a decision or loop pair gets the same state,
        /// so pairs are selected together.
        /// </summary>
        public void MakeSelection(MouseEventArgs e)
        {

            if (!(Control.ModifierKeys == Keys.Control))
            {
                // Alle auf unselected
                foreach (DiagramPath dp in DiagramPaths)
                {
                    foreach (DiagramElement el in dp.Items)
                    {
                        el.State = ElementState.NONE;
                    }
                }
            }
            Invalidate();
            // e must already be in diagram coordinates, as OnMouseDown passes it.
            selectedElement = FindElement(e.Location);
            pressedElement = selectedElement;
            ElementState toggleState = ElementState.NONE;
            if (selectedElement != null)
            {
                toggleState = selectedElement.State;
                if (!(Control.ModifierKeys == Keys.Shift))
                {
                    toggleState = (toggleState == ElementState.SELECTED) ? ElementState.NONE : ElementState.SELECTED;
                    selectedElement.State = toggleState;
                }
                else
                    selectedElement.State = ElementState.SELECTED;
                if (selectedElement is DeDecisionS)
                {
                    DeDecisionEnd dde = (selectedElement as DeDecisionS).DecisionEnd;
                    if (dde != null) dde.State = toggleState;
                }
                else if (selectedElement is DeDecisionEnd)
                {
                    DeDecisionS dds = (selectedElement as DeDecisionEnd).DecisionStart;
                    if (dds != null) dds.State = toggleState;
                }
                else if (selectedElement is DeLoopStart)
                {
                    DeLoopEnd dle = (selectedElement as DeLoopStart).LoopEnd;
                    if (dle != null) dle.State = toggleState;
                }
                else if (selectedElement is DeLoopEnd)
                {
                    DeLoopStart dls = (selectedElement as DeLoopEnd).LoopStart;
                    if (dls != null) dls.State = toggleState;
                }
            }
            else
            {
                // selectedAddControl is looked up only when no element is hit; when an element is
                // hit, it keeps its earlier value.
                selectedAddControl = FindAddControl(e.Location);
            }
        }
        /// <summary>
        /// The left button selects and arms a drag; the right button selects unless Ctrl or Shift
        /// is held, so a multi-selection survives, and builds the menu for what was hit. An end
        /// block and empty space get no menu.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Parent != null) Parent.Focus();
            base.OnMouseDown(e);
            MouseEventArgs ev = GetScaledMouseEventArgs(e);
            if (e.Button == MouseButtons.Left)
            {
                MakeSelection(ev);
                if (pressedElement != null)
                {
                    // The drag box is centred on the press point; with a drag size of 4 x 4, it
                    // spans from (x-2, y-2) with that size.
                    Size dragSize = SystemInformation.DragSize;
                    dragBoxFromMouseDown = new Rectangle(new Point(ev.X - (dragSize.Width / 2),
                                                                   ev.Y - (dragSize.Height / 2)), dragSize);
                }
                else
                {
                    MakeSelection(ev);
                }
                // The menu is removed on a left click, so a menu built by an earlier right click
                // does not appear.
                ContextMenu = null;
            }
            else if (ev.Button == MouseButtons.Right)
            {
                if ((Control.ModifierKeys != Keys.Control) && !(Control.ModifierKeys == Keys.Shift))
                MakeSelection(ev);

                if (selectedElement != null)
                {
                    if (!(selectedElement is DeEnd))
                        BuildContextMenuElement();
                    else
                        ContextMenu = null;
                }
                else if (selectedAddControl != null)
                {
                    this.BuildContextMenuTextBox();
                }
                else
                    ContextMenu = null;

            }
            if (selectedAddControl != null)
            {
                selectedAddControl.OnMouseDown(ev);
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MouseEventArgs ev = GetScaledMouseEventArgs(e);
            // Releasing the button ends any pending drag start: OnMouseMove begins a drag only
            // while pressedElement is set and dragBoxFromMouseDown is not empty.
            dragBoxFromMouseDown = System.Drawing.Rectangle.Empty;
            pressedElement = null;
            // Every extra control gets the release with scaled coordinates.
            foreach (AddControlBase ac in MiscElementsList)
            {
                ac.OnMouseUp(ev);
            }
        }
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Only toolbox items are accepted here; the effect for a move inside the panel is set
            // in OnDragOver.
            if (drgevent.Data.GetDataPresent(typeof(HostItem)))
            {
                drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move;
            }
        }


        /// <summary>
        /// Einfügen im Pfad VAR & DRIVE & Decision
        /// </summary>
        /// <param name="path"></param>
        /// <param name="element"></param>
        /// <param name="index"></param>
        private void insertDecision(DiagramPath path, DeDecisionS element, int index)
        {
            // Inserts the decision and, directly after it, its end, then creates an empty branch
            // path and links start, end and branch in both directions. It runs inside the caller's
            // command, so one undo removes all of it.
            path.Insert(index, element);
            DeDecisionEnd endDecision = new DeDecisionEnd();
            path.Insert(index + 1, endDecision);
            DiagramPath newPath = new DiagramPath(this, false);
            DiagramPaths.Add(newPath);
            element.DecisionEnd = endDecision;
            element.DestinationPath = newPath;
            element.DestinationPathName = newPath.Name;
            endDecision.DecisionStart = element;
            endDecision.DestinationPathName = newPath.Name;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="element"></param>
        /// <param name="index"></param>
        private void insertLoop(DiagramPath path, DeLoopStart element, int index)
        {
            // Inserts the loop start and, directly after it, its end, and links the two.
            path.Insert(index, element);
            DeLoopEnd endLoop = new DeLoopEnd();
            path.Insert(index + 1, endLoop);
            element.LoopEnd = endLoop;
            endLoop.LoopStart = element;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="firstElement"></param>
        /// <param name="lastElement"></param>
        private void cutElements(DiagramElement firstElement, DiagramElement lastElement)
        {
            // Removes the run from firstElement through lastElement, inclusive, into clipBoardList
            // in order; the index stays fixed because each removal shifts the next item into it.
            // [A, L, X, LE, B] cut from L to LE gives [L, X, LE] and leaves [A, B]. If lastElement
            // is not found, the run goes to the path's end; with null, only firstElement is taken.
            if (firstElement == null) return;

            int index;
            DiagramPath path = FindPathAndIndex(firstElement, out index);
            if (path != null)
            {
                clipBoardList.Clear();
                if (lastElement != null)
                {
                    do
                    {
                        DiagramElement el = path.Items[index];
                        clipBoardList.Add(el);
                        path.RemoveAt(index);
                        if (el.Equals(lastElement))
                        {
                            break;
                        }
                    } while (index < path.Items.Count);
                }
                else
                {
                    DiagramElement el = path.Items[index];
                    clipBoardList.Add(el);
                    path.RemoveAt(index);
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="firstElement"></param>
        /// <param name="lastElement"></param>
        private void copyElementsToDragList(DiagramElement firstElement, DiagramElement lastElement)
        {
            // Like cutElements, but it collects without removing and does not clear dragList; the
            // caller clears it.
            if (firstElement == null) return;
            int index;
            DiagramPath path = FindPathAndIndex(firstElement, out index);
            if (path != null)
            {
                if (lastElement != null)
                {
                    do
                    {
                        DiagramElement el = path.Items[index++];
                        dragList.Add(el);
                        // A decision's branch path is taken whole (the decision is not in it).
                        if (el is DeDecisionS) copyElementsToDragList((el as DeDecisionS).DestinationPath.Items[0], el);
                        if (el.Equals(lastElement))
                        {
                            break;
                        }
                    } while (index < path.Items.Count);
                }
                else
                {
                    DiagramElement el = path.Items[index];
                    dragList.Add(el);
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="destinationPath"></param>
        /// <param name="destinationIndex"></param>
        private void pasteElements(DiagramPath destinationPath, int destinationIndex)
        {
            // Inserts in order from destinationIndex and empties the buffer, so a second paste
            // does nothing.
            if (clipBoardList.Count > 0)
            {
                foreach (DiagramElement el in clipBoardList)
                {
                    destinationPath.Insert(destinationIndex, el);
                    destinationIndex++;
                }
                clipBoardList.Clear();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="element"></param>
        private void removeElementFromPaths(DiagramElement element, int excludeIndex)
        {
            // Removes the element from the first path that holds it at an index other than
            // excludeIndex, then stops; a path holding it at that index is skipped.
            foreach (DiagramPath dp in DiagramPaths)
            {
                if (dp.Items.Contains(element))
                {
                    if (dp.Items.IndexOf(element) != excludeIndex)
                    {
                        dp.Items.Remove(element);
                        break;
                    }
                }
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            DiagramElement newElement = null;
            pressedElement = null;
            Point p = GetScaledPointToClient(new Point(drgevent.X, drgevent.Y));

            // dragOverElement comes from the last OnDragOver; null means empty space, where only a
            // text box is placed.
            if (dragOverElement != null)
            {
                if (drgevent.Data.GetDataPresent(typeof(HostItem)))
                {
                    HostItem TBItem = (HostItem)drgevent.Data.GetData(typeof(HostItem));
                    // Maps the toolbox type name to a new element; an unknown name leaves
                    // newElement null.
                    switch (TBItem.ToolboxItem.TypeName)
                    {
                        case "DiagramLib.DeMacro": newElement = new DeMacro(this); break;
                        case "DiagramLib.DeDelay": newElement = new DeDelay(this); break;
                        case "DiagramLib.DeSetOutput": newElement = new DeSetOutput(this); break;
                        case "DiagramLib.DeLoopStart": newElement = new DeLoopStart(this); break;
                        case "DiagramLib.DeSetVar": newElement = new DeSetVar(this); break;
                        case "DiagramLib.DeDecisionS": newElement = new DeDecisionS(this); break;
                        case "DiagramLib.DeDrive": newElement = new DeDrive(this); break;
                        case "DiagramLib.DeDrivePara": newElement = new DeDrivePara(this); break;
                        case "DiagramLib.DeWaitFor": newElement = new DeWaitFor(this); break;
                        case "DiagramLib.DeDebugOut": newElement = new DeDebugOut(this); break;
                        case "DiagramLib.DeMathLogic": newElement = new DeMathLogic(this); break;
                        case "DiagramLib.DeIoOperations": newElement = new DeIoOperations(this); break;
                        case "DiagramLib.DeLcdOut": newElement = new DeLcdOut(this); break;
                        case "DiagramLib.DeLcdStrOut": newElement = new DeLcdStrOut(this); break;
                        case "DiagramLib.DeLcdClear": newElement = new DeLcdClear(this); break;
                        case "DiagramLib.DeLcdInit": newElement = new DeLcdInit(this); break;
                        case "DiagramLib.DeLcdXY": newElement = new DeLcdXY(this); break;
                    }
                }
                if (newElement != null || drgevent.Effect == DragDropEffects.Move)
                {
                    int index;
                    DiagramPath path = FindPathAndIndex(dragOverElement, out index);
                    if (path != null)
                    {
                        // Dropping on the upper part inserts before the element; dropping
                        // elsewhere inserts after it, so index is increased.
                        bool DropPosIsTop = dragOverElement.IsUpperArea(p);
                        System.Diagnostics.Debug.WriteLine("isTop:" + DropPosIsTop.ToString());

                        // A Copy bit marks a toolbox drop; a move inside the panel carries only
                        // Move.
                        if ((drgevent.Effect & DragDropEffects.Copy) == DragDropEffects.Copy)
                        {
                            using (UndoRedoManager.Start("Insert New element"))
                            {
                                if (!DropPosIsTop) index++;
                                if (newElement is DeDecisionS)
                                {
                                    insertDecision(path, newElement as DeDecisionS, index);
                                }
                                else if (newElement is DeLoopStart)
                                {
                                    insertLoop(path, newElement as DeLoopStart, index);
                                }
                                else
                                {
                                    path.Insert(index, newElement);
                                }
                                UndoRedoManager.Commit();
                                this.setSize();
                                markerPosition = Point.Empty;
                            }
                        }
                        else if ((drgevent.Effect & DragDropEffects.Move) == DragDropEffects.Move)
                        {
                            List<DiagramElement> li = null;
                            if (drgevent.Data.GetDataPresent(typeof(List<DiagramElement>)))
                            {
                                li = (List<DiagramElement>)drgevent.Data.GetData(typeof(List<DiagramElement>));
                            }
                            if (li == null) return;
                            // Dropping onto one of the dragged elements cancels the move.
                            if (li.Contains(dragOverElement))
                            {
                                drgevent.Effect = DragDropEffects.None;
                                Invalidate();
                                markerPosition = Point.Empty;
                                return;
                            }
                            if (!DropPosIsTop) index++;

                            // Each dragged element is moved in its own Move element command. A
                            // decision or loop brings its run up to its end.
                            foreach (DiagramElement el in li)
                            {
                                // An end block has been moved with its start; start and end blocks stay.
                                if (el is DeDecisionEnd || el is DeLoopEnd || el is DeStart || el is DeEnd) continue;
                                int rmIndex;
                                DiagramPath rmPath = FindPathAndIndex(el, out rmIndex);
                                if (rmPath != null)
                                {
                                    // Inserting at the element's own index in its own path would
                                    // change nothing, so it is skipped.
                                    if (index != rmIndex || !rmPath.Equals(path))
                                    {
                                        // The element now at the target is noted before the cut,
                                        // because cutting from the same path shifts indices. For
                                        // [S, A, B, C, E] with A dropped below C: the index is 4,
                                        // the noted element is E, the cut gives [S, B, C, E], E is
                                        // found at 3, and the paste gives [S, B, C, A, E].
                                        DiagramElement beforeStart = null;
                                        if (index < path.Items.Count) beforeStart = path.Items[index];
                                        using (UndoRedoManager.Start("Move element"))
                                        {
                                            if (el is DeDecisionS)
                                            {
                                                DeDecisionEnd decEnd = (el as DeDecisionS).DecisionEnd;
                                                this.cutElements(el, decEnd);
                                            }
                                            else if (el is DeLoopStart)
                                            {
                                                DeLoopEnd loopEnd = (el as DeLoopStart).LoopEnd;
                                                this.cutElements(el, loopEnd);
                                            }
                                            else
                                            {
                                                this.cutElements(el, null);
                                            }
                                            // Without such an element the target is the path's end.
                                            if (beforeStart != null) this.FindPathAndIndex(beforeStart, out index);
                                            else index = path.Items.Count;
                                            this.pasteElements(path, index);
                                            UndoRedoManager.Commit();
                                        }
                                        Invalidate();
                                        markerPosition = Point.Empty;
                                    }
                                }
                                // NEXT Element: after this one, or after the end of its decision or loop
                                FindPathAndIndex(el is DeDecisionS ? (el as DeDecisionS).DecisionEnd : el is DeLoopStart ? (el as DeLoopStart).LoopEnd : el, out index);
                                index++;
                            }
                        }
                        pressedElement = null;
                        drgevent.Effect = DragDropEffects.None;
                        markerPosition = Point.Empty;
                    }
                }
            }
            else
            {
                // A text box dropped on empty space is placed at the drop point in diagram
                // coordinates with placeholder text; the plain list makes this not undoable.
                if (drgevent.Data.GetDataPresent(typeof(HostItem)))
                {
                    HostItem TBItem = (HostItem)drgevent.Data.GetData(typeof(HostItem));
                    if (TBItem.ToolboxItem.TypeName == "DiagramLib.AdditionalControls.PanelTextBox")
                    {
                        markerPosition = Point.Empty;
                        PanelTextBox pt = new PanelTextBox();
                        pt.Text = "Durch Doppelklick bearbeiten";
                        pt.Location = p;
                        MiscElementsList.Add(pt);
                    }
                    else
                    {
                    }

                }
                else
                {
                }
            }
        }
        protected override void OnDragOver(DragEventArgs e)
        {
            // e.X and e.Y are screen coordinates here, so dragPoint only tells whether the cursor
            // moved since the last event; p is the converted point.
            Point dragPoint = new Point((int)((e.X + horizontalScrollValue) / _scaleFactor), (int)((e.Y + verticalScrollValue) / _scaleFactor));
            base.OnDragOver(e);
            if (lastDragOverPoint == dragPoint) return;
            lastDragOverPoint = dragPoint;

            Point p = PointToClient(new Point(e.X, e.Y));
            p.X = (int)((p.X + horizontalScrollValue) / _scaleFactor);
            p.Y = (int)((p.Y + verticalScrollValue) / _scaleFactor);
            DiagramElement el = FindElement(p);

            if (e.Data.GetDataPresent(typeof(HostItem)))
            {
                HostItem TBItem = (HostItem)e.Data.GetData(typeof(HostItem));
                // A text box may be dropped only on empty space, as a copy, and no insertion arrow
                // is shown.
                if (TBItem.ToolboxItem.TypeName == "DiagramLib.AdditionalControls.PanelTextBox")
                {
                    if (el != null)
                        e.Effect = DragDropEffects.None;
                    else
                        e.Effect = DragDropEffects.Copy;
                    dragOverElement = null;
                    markerPosition = Point.Empty;
                    return;
                }
            }
            if (el != null)
            {
                // The arrow goes 10 units above the element or 10 below it, depending on the half
                // under the cursor, and sits 40 units left of the element's centre.
                bool isUpper = el.IsUpperArea(p);
                dragOverElement = el;
                int posY;
                Graphics g = CreateGraphics();

                if (isUpper)
                {
                    posY = el.Location.Y - 10;
                }
                else
                {
                    posY = el.Location.Y + el.Size.Height + 10;
                }

                if (e.AllowedEffect == DragDropEffects.Move)
                {
                    if (e.Data.GetDataPresent(typeof(List<DiagramElement>)))
                    {
                        // Refused over the dragged elements and the contents of dragged decisions
                        // and loops.
                        dragList.Clear();
                        // For a dragged decision, dragList gets it, its branch contents and
                        // everything up to its end, so a drop anywhere inside that run is refused.
                        foreach (DiagramElement d in (List<DiagramElement>)e.Data.GetData(typeof(List<DiagramElement>)))
                            copyElementsToDragList(d, d is DeDecisionS ? (DiagramElement)(d as DeDecisionS).DecisionEnd : d is DeLoopStart ? (d as DeLoopStart).LoopEnd : null);
                        if (dragList.Contains(el))
                            e.Effect = DragDropEffects.None;
                        else
                            e.Effect = DragDropEffects.Move;
                    }
                    else if (e.Data.GetDataPresent(typeof(DeDecisionEnd)))
                    {
                        e.Effect = DragDropEffects.None;
                    }
                    else
                        e.Effect = DragDropEffects.Move;
                }
                if (e.Effect != DragDropEffects.None)
                    markerPosition = new Point(el.Location.X + el.Size.Width / 2 - 40, posY);
                else
                    markerPosition = Point.Empty;
                g.Dispose();
            }
            else
            {
                dragOverElement = null;
                markerPosition = Point.Empty;
            }
            Invalidate();
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiagramPanel_SizeChanged(object sender, EventArgs e)
        {
            // The scroll ranges depend on the control's Width and Height, so they are recomputed
            // after a resize.
            this.SetScrollBarValues();
            Invalidate();
        }

        private void DiagramPanel_DoubleClick(object sender, EventArgs e)
        {
            // Acts on the element from the preceding mouse down. A macro with a name raises
            // OnSelectMacro with that name; a macro without one and every other element open their
            // dialog. With no element, the selected extra control gets the double-click.
            if (selectedElement != null)
            {
                if (selectedElement is DeMacro)
                {
                    if (string.IsNullOrEmpty((selectedElement as DeMacro).MacroName))
                    {
                        if (Parent is GraphDesignerTabPage)
                            selectedElement.ShowDialog((GraphDesignerTabPage)Parent);
                    }
                    else
                    {
                        if (OnSelectMacro != null) OnSelectMacro((selectedElement as DeMacro).MacroName);
                    }
                }
                else
                {
                    if (Parent is GraphDesignerTabPage)
                        selectedElement.ShowDialog((GraphDesignerTabPage)Parent);
                }
            }
            else
            {
                if (selectedAddControl != null)
                {
                    selectedAddControl.OnDoubleClick(sender, e);
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="newName"></param>
        /// <param name="oldName"></param>
        public void RenameMacro(string newName, string oldName)
        {
            // Replaces exact matches of the old name in every path.
            foreach (DiagramPath path in DiagramPaths)
            {
                foreach (DiagramElement el in path.Items)
                {
                    if (el is DeMacro)
                    {
                        if ((el as DeMacro).MacroName == oldName) (el as DeMacro).MacroName = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Calls ProjektLoadComplete on every element of every path, for use once the whole project
        /// has been loaded.
        /// </summary>
        public void ProjectLoadComplete()
        {
            foreach (DiagramPath path in DiagramPaths)
            {
                foreach (DiagramElement el in path.Items)
                {
                    el.ProjektLoadComplete();
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private class RefPath
        {
            /// <summary>
            /// Pairs a start element with its copied branch while copyCompletePath walks a list;
            /// for loops, Path stays null.
            /// </summary>
            private DiagramPath _path;
            private DiagramElement _startElement;

            public DiagramPath Path { get { return _path; } set { _path = value; } }
            public DiagramElement StartElement { get { return _startElement; } set { _startElement = value; } }
        }

        /// <summary>
        /// Ruft eigene Delegate-Funktion auf und übergibt das zuschließende Makro
        /// </summary>
        /// <param name="macroName"></param>
        public delegate void delegateOnSelectMacro(string macroName);
    }
}
