using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using DejaVu;
using DiagramLib.Dialoge;

namespace DiagramLib
{
    /// <summary>
    /// The class contains the physical DiagramElement "LCDOut - number output". It provides all needed methods for full implementation
    /// of the diagram element. It will be added system wide in the user interface by using the diagram element ToolStrip.
    /// </summary>
    public class DeLcdOut : DiagramElement
    {
        /// <summary>
        /// Parent panel; getDeviceInfoList and GetConstants require that its Parent is a
        /// GraphDesignerTabPage.
        /// </summary>
        private DiagramPanel _panel;
        private UndoRedo<string> _description = new UndoRedo<string>("");
        private UndoRedo<DecisionOperandBase> _sourceObject = new UndoRedo<DecisionOperandBase>(new ConstantOperand());
        // holds how many chars or spaces will be used to display the value
        private UndoRedo<int> _fieldWidth = new UndoRedo<int>();
        private UndoRedo<enAlign> _align = new UndoRedo<enAlign>();
        private UndoRedo<bool> _showLeadingZeros = new UndoRedo<bool>();
        /// <summary>
        /// Selects LCDU32 for unsigned values and LCDS32 otherwise.
        /// </summary>
        private UndoRedo<enNumberType> _numberType = new UndoRedo<enNumberType>();
        // defines in which format the number will be displayed
        private UndoRedo<enBase> _base = new UndoRedo<enBase>();
        // Position for the LCD cursor
        private UndoRedo<int> _positionX = new UndoRedo<int>();
        // Position for the LCD cursor
        private UndoRedo<int> _positionY = new UndoRedo<int>();
        // if set to true the position will be set
        private UndoRedo<bool> _enablePosition = new UndoRedo<bool>();
        private string tempLabel = "";
        /// <summary>
        /// After LoadFromXml this may be a placeholder holding only a Name; ProjektLoadComplete
        /// replaces it with the matching entry from Devices.
        /// </summary>
        private UndoRedo<SmartStepDeviceInfo> _selectedDevice = new UndoRedo<SmartStepDeviceInfo>();
        // List of all available Smartstep devices in the project
        private List<SmartStepDeviceInfo> _devices;
        
        /// <summary>
        /// Constructor will set minimum size for the graph element and set link to parent diagram panel control.
        /// </summary>
        /// <param name="dpanel">DiagramPanel to use with this instance of the lcdout object.</param>
        public DeLcdOut(DiagramPanel dpanel)
        {
            // Fixed box size; Render and GetSize work from it.
            Size = new System.Drawing.Size(140, 40);
            Panel = dpanel;
        }

        // Properties of the LCD-Output.
        #region "Properties"
        /// <summary>
        /// Property get or set Panel
        /// </summary>
        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        /// <summary>
        /// Property get or set Description
        /// </summary>
        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        /// <summary>
        /// Property get or set SourceObject
        /// </summary>
        public DecisionOperandBase SourceObject
        {
            get { return _sourceObject.Value; }
            set { _sourceObject.Value = value; }
        }
        /// <summary>
        /// Property get or set FieldWidth
        /// Holds how much columns have to get printed.
        /// </summary>
        public int FieldWidth
        {
            get { return _fieldWidth.Value; }
            set { _fieldWidth.Value = value; }
        }
        /// <summary>
        /// Property get or set Align
        /// If AlignLeft: print the value at the beginnning of the Field,
        /// if AlignRight: print it at the end of the Field.
        /// </summary>
        public enAlign Align
        {
            get { return _align.Value; }
            set { _align.Value = value; }
        }
        /// <summary>
        /// Property get or set ShowLeadingZeros
        /// </summary>
        public bool ShowLeadingZeros
        {
            get { return _showLeadingZeros.Value; }
            set { _showLeadingZeros.Value = value; }
        }
        /// <summary>
        /// Property get or set NumberType
        /// Is the number signed or unsigned?
        /// </summary>
        public enNumberType NumberType
        {
            get { return _numberType.Value; }
            set { _numberType.Value = value; }
        }
        /// <summary>
        /// Property get or set Base
        /// in which base should the number be printet?
        /// </summary>
        public enBase Base
        {
            get { return _base.Value; }
            set { _base.Value = value; }
        }
        /// <summary>
        /// Property get or set PositionX
        /// </summary>
        public int PositionX
        {
            get { return _positionX.Value; }
            set { _positionX.Value = value; }
        }
        /// <summary>
        /// Property get or set PositionY
        /// </summary>
        public int PositionY
        {
            get { return _positionY.Value; }
            set { _positionY.Value = value; }
        }
        /// <summary>
        /// Property get or set EnablePosition
        /// Flags if we should set the Position
        /// </summary>
        public bool EnablePosition
        {
            get { return _enablePosition.Value; }
            set { _enablePosition.Value = value; }
        }

        /// <summary>
        /// Property get or set SelectedDevice
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice.Value; }
            set { _selectedDevice.Value = value; }
        }

        /// <summary>
        /// Property get or set Devices
        /// </summary>
        public List<SmartStepDeviceInfo> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }
        #endregion "Properties"

        /// <summary>
        /// Method check if all required parameters are available.
        /// </summary>
        /// <returns>True if configuration is ok.</returns>
        public override bool IsDefinitionOk()
        {
            // Only the operand is required; position, width and format always have values.
            if (SourceObject == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method will clone the lcdout object. It will return a new instance of type DeLcdOut.
        /// </summary>
        /// <returns>new instance of DeLcdOut</returns>
        public override Object Clone()
        {
            DeLcdOut de = new DeLcdOut(Panel);
            de.Description = Description;
            // The operand is deep-cloned, while SelectedDevice is shared by reference with the
            // original.
            de.SourceObject = (DecisionOperandBase)SourceObject.Clone();
            de.FieldWidth = FieldWidth;
            de.ShowLeadingZeros = ShowLeadingZeros;
            de.Align = Align;
            de.NumberType = NumberType;
            de.Base = Base;
            de.PositionX = PositionX;
            de.PositionY = PositionY;
            de.SelectedDevice = SelectedDevice;
            de.EnablePosition = EnablePosition;
            return de;
        }

        /// <summary>
        /// Opens dialoge "LCDOut Number" to set corresponding parameters.
        /// </summary>
        /// <returns>Result of selected dialoge button.</returns>
        public override System.Windows.Forms.DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            DialogLcdOut ds = new DialogLcdOut(tabPage);

            ds.SourceObject = SourceObject;
            ds.Comment = Description;
            ds.PositionX = PositionX;
            ds.PositionY = PositionY;
            ds.FieldWidth = FieldWidth;
            ds.NumberType = NumberType;
            ds.Base = Base;
            ds.Align = Align;
            ds.ShowLeadingZeros = ShowLeadingZeros;
            // The device list is refreshed before the dialog opens, so the selection offers the
            // project's current devices.
            getDeviceInfoList();
            ds.SelectedDevice = SelectedDevice;
            ds.Devices = Devices;
            ds.EnablePosition = EnablePosition;
            if (ds.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // All settings are assigned inside one transaction so that they are applied as a
                // single step.
                using (UndoRedoManager.Start("SetParameter DeLcdOut"))
                {
                    SourceObject = ds.SourceObject;
                    Description = ds.Comment;
                    PositionX = ds.PositionX;
                    PositionY = ds.PositionY;
                    FieldWidth = ds.FieldWidth;
                    NumberType = ds.NumberType;
                    Base = ds.Base;
                    Align = ds.Align;
                    ShowLeadingZeros = ds.ShowLeadingZeros;
                    SelectedDevice = ds.SelectedDevice;
                    EnablePosition = ds.EnablePosition;
                    UndoRedoManager.Commit();
                }
                ds.Dispose();
                if (Panel != null)
                    Panel.Invalidate();

                return System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                ds.Dispose();
                return System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Method will return all used local constants in the current diagram element. This constant rely on the global constants and will
        /// be added as local constants in the assembler code.
        /// </summary>
        /// <returns>List of constants.</returns>
        public override List<KeyValuePair<string, string>> GetConstants()
        {
            List<KeyValuePair<string, string>> constants = new List<KeyValuePair<string, string>>();

            if (SelectedDevice != null)
            {
                // Panel.Parent must be a GraphDesignerTabPage; the cast throws if it is not.
                if (((GraphDesignerTabPage)Panel.Parent).TheDesigner.HostDevice.Name != SelectedDevice.Name)
                {
                    // The constant is added only when a StateOperand is read from a device other
                    // than the host device.
                    if (SourceObject is StateOperand)
                    {
                        constants.Add(new KeyValuePair<string, string>("_c_txd_1_1_29", "1, 1, 29"));
                    }
                }
            }
            return constants;
        }

        /// <summary>
        /// Method create a string array with all generated codelines&Comments.
        /// It will be used through the process of code generation.
        /// </summary>
        /// <param name="cg">The code generator in use.</param>
        /// <returns>string array with all generated lines of code</returns>
        public override String[] WriteCode(CodeGenerator cg)
        {
            // Format byte for the print instruction. Bit 4 is left-align, bit 5 is leading zeros,
            // bit 6 is hex, and bits 0 to 3 are the field width. For left-aligned, zero-padded hex
            // with width 5: 16|32|64|5 = 117.
            int ByteArg = 0;

            if (Align == enAlign.AlignLeft)
                ByteArg|=16;
            if (ShowLeadingZeros)
                ByteArg|=32;
            if (Base == enBase.BaseHex)
                ByteArg|=64;
            // Width is masked to 4 bits, so a width of 20 is emitted as 4.
            ByteArg|=FieldWidth & 15;

            List<String> AssemblerLines = new List<String>();

            if (SourceObject != null)
            {
                // The value to print is loaded into R13 first; the operand may use the selected
                // device and the generator to reach it.
                SourceObject.AddCodeLines(AssemblerLines, "R13", "LcdOut", Panel, SelectedDevice, cg);
                // The cursor is positioned after the value is loaded and before printing, using
                // R0/R1, so the number appears at (PositionX, PositionY).
                if (EnablePosition)
                {
                    AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.B", "R0", PositionX.ToString()));
                    AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.B", "R1", PositionY.ToString()));
                    AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "LCDXY", "R0", "R1"));
                }
                AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.B", "R12", ByteArg));
                // Printing uses the value in R13 and the format byte in R12.
                if (NumberType == enNumberType.NtUnsigned)
                    AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "LCDU32", "R13", "R12"));
                else
                    AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "LCDS32", "R13", "R12"));
            }
            else
            {
                // A null result means no code for this element.
                return null;
            }

            return AssemblerLines.ToArray();
        }

        /// <summary>
        /// This is the renderer for the LCD-Output diagram element. When it comes to adding new diagram 
        /// elements, here is the place to start, where the new graph representation will be drawn.
        /// </summary>
        /// <param name="g">The graphics to use for drawing.</param>
        /// <param name="pos">Position this element will be displayed.</param>
        public override void Render(System.Drawing.Graphics g, System.Drawing.Point pos)
        {
            // pos is the top centre, which is turned into the top-left corner. For width 140 and
            // pos.X 300, the left edge is 230.
            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            Location = pos;
            // Draw nothing if there is no valid graphics.
            if (g == null) return;
            System.Drawing.Drawing2D.GraphicsPath path = GraphRenderer.CreateInOut(Size, Location);
            Brush mybrush = new SolidBrush(Color.LightGray);
            Pen mypen;
            if (State == ElementState.SELECTED)
                mypen = new Pen(Brushes.Red, 2);
            else
                mypen = new Pen(Color.Gray);

            SolidBrush stringBrush = new SolidBrush(Color.Black);
            Color labelBackColor = System.Drawing.Color.Violet;
            Color labelTextColor = System.Drawing.Color.Black;

            g.FillPath(mybrush, path);
            g.DrawPath(mypen, path);

            Font font = new Font("Verdana", 8);
            Point position = new Point();
            // Two lines are centred on the box: the fixed title sits above centerY and the operand
            // symbol sits below it.
            string data = "LCD Wertausgabe";
            SizeF stringSize = g.MeasureString(data, font);
            position.X = centerX - (int)stringSize.Width / 2;
            position.Y = centerY - (int)stringSize.Height;
            g.DrawString(data, font, stringBrush, position);
            data = (SourceObject != null) ? SourceObject.SymbolName : "Unassigned";
            stringSize = g.MeasureString(data, font);
            position.X = centerX - (int)stringSize.Width / 2;
            position.Y = centerY;
            g.DrawString(data, font, stringBrush, position);

            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size, labelBackColor, labelTextColor);
            }
            font.Dispose();
            stringBrush.Dispose();
            mypen.Dispose();
            mybrush.Dispose();
            path.Dispose();
            base.Render(g, pos);
        }

        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "lcdout");
            writer.WriteElementString("description", Description);
            writer.WriteStartElement("object");
            if (SourceObject != null)
                SourceObject.WriteToXml(writer);
            writer.WriteEndElement();
            // devname is written only when a device is selected; LoadFromXml then creates a
            // placeholder device from it.
            if (SelectedDevice != null)
                writer.WriteElementString("devname", SelectedDevice.Name);
            writer.WriteElementString("leadingzeros", ShowLeadingZeros.ToString());
            writer.WriteElementString("positionx", PositionX.ToString());
            writer.WriteElementString("positiony", PositionY.ToString());
            writer.WriteElementString("base", Base.ToString());
            writer.WriteElementString("positionx", PositionX.ToString());
            writer.WriteElementString("fieldwidth", FieldWidth.ToString());
            writer.WriteElementString("positionx", PositionX.ToString());
            writer.WriteElementString("align", Align.ToString());
            writer.WriteElementString("numbertype", NumberType.ToString());
            writer.WriteElementString("enablepos", EnablePosition.ToString());
            writer.WriteEndElement();
        }

        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                //Read description
                XmlElement dnode = node["description"];
                if (dnode != null)
                {
                    Description = dnode.InnerText;
                }

                //Read node assignment
                XmlNode onode = node["object"];
                if (onode != null)
                {
                    dnode = onode["optype"];
                    if (dnode != null)
                    {
                        switch (dnode.InnerText)
                        {
                            case "variable":
                                SourceObject = new VariableOperand();
                                break;

                            case "input":
                                SourceObject = new DigitalInputOperand();
                                break;

                            case "constant":
                                SourceObject = new ConstantOperand();
                                break;

                            case "timer":
                                SourceObject = new TimerOperand();
                                break;

                            case "state":
                                SourceObject = new StateOperand();
                                break;
                        }
                    }
                    // An unknown optype keeps the existing operand and reads the node into it.
                    if (SourceObject != null)
                        SourceObject.ReadFromXmlNode(onode);
                }
                dnode = node["leadingzeros"];
                if (dnode != null)
                {
                    ShowLeadingZeros = Boolean.Parse(dnode.InnerText);
                }
                dnode = node["positionx"];
                if (dnode != null)
                {
                    PositionX = Int32.Parse(dnode.InnerText);
                }
                dnode = node["positiony"];
                if (dnode != null)
                {
                    PositionY = Int32.Parse(dnode.InnerText);
                }
                dnode = node["base"];
                if (dnode != null)
                {
                    Base = (enBase)Enum.Parse(typeof(enBase), dnode.InnerText);
                }
                dnode = node["enablepos"];
                if (dnode != null)
                {
                    EnablePosition = Boolean.Parse(dnode.InnerText);
                }
                dnode = node["fieldwidth"];
                if (dnode != null)
                {
                    FieldWidth = Int32.Parse(dnode.InnerText);
                }
                dnode = node["align"];
                if (dnode != null)
                {
                    Align = (enAlign)Enum.Parse(typeof(enAlign), dnode.InnerText);
                }
                dnode = node["numbertype"];
                if (dnode != null)
                {
                    NumberType = (enNumberType)Enum.Parse(typeof(enNumberType), dnode.InnerText);
                }
                // we have to create a new devices here to avoid errors if no projektloadcomplete was called
                // the devices will be set in ProjektLoadComplete into the smartstep node
                XmlElement enode = node["devname"];
                if (enode != null)
                {
                    SmartStepDeviceInfo d = new SmartStepDeviceInfo();
                    d.Name = enode.InnerText;
                    SelectedDevice = d;
                }
            }
        }

        /// <summary>
        /// Widths in px for a 140-wide box. All gives 140, or 250 with a description. Left gives
        /// 70. Right gives 70, or 180 with a description.
        /// </summary>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int textWidth = 110;
            int width = Size.Width;

            switch (side)
            {
                case enPathWidthSide.All:
                    if (Description != "")
                        width = width + textWidth;
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "")
                        width = (width / 2) + textWidth;
                    else
                        width = width / 2;
                    break;
            }
            return new Size(width, Size.Height);
        }

        /// <summary>
        /// Method will be called after the loading of the project complete.
        /// </summary>
        public override void ProjektLoadComplete()
        {
            // if we loaded a project and we want to display a symbol name
            // the smartstep device list is empty. We have to copy the devices list
            // in order to add the correct symbol names to the dropdown list
            getDeviceInfoList();
            // Matching is by Name. If no device matches, the placeholder from LoadFromXml stays
            // selected.
            if (SelectedDevice != null && SelectedDevice.Name != null)
            {
                foreach (SmartStepDeviceInfo dev in Devices)
                {
                    if (dev.Name == SelectedDevice.Name)
                        SelectedDevice = dev;
                }
            }
            else if (Devices != null && Devices.Count > 0)
            {
                // With no saved device, the first entry of Devices is taken; with no board listed
                // the element stays without one.
                SelectedDevice = Devices[0];
            }
        }

        private void getDeviceInfoList()
        {
            GraphDesignerTabPage t = (GraphDesignerTabPage)Panel.Parent;

            // GetDevices is a delegate and may be unset; in that case Devices keeps its previous
            // value.
            if (t.TheDesigner.GetDevices != null)
                Devices = t.TheDesigner.GetDevices();
        }
    }
}
