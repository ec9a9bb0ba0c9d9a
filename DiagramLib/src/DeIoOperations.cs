/*
 * Represents one diagram block that reads a digital input, sets a digital output or reads an
 * analog input, and turns it into assembler lines for the code generator. The settings are held in
 * UndoRedo wrappers: the dialog writes them back in one undo transaction, and the XML load fills
 * them before ProjektLoadComplete swaps the saved device name for a live device from the designer.
 * Render draws the block and a caption built from the same settings that WriteCode uses, so both
 * always show one state. GetConstants must be consulted alongside WriteCode, since the analog path
 * refers to a named constant that only it declares.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using DiagramLib.Dialoge;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// Ablaufelement für I/O Operationen: digitalen Eingang lesen, digitalen Ausgang setzen oder
    /// analogen Eingang lesen. Beim Lesen ist SourceObject die Zielvariable, beim Setzen der
    /// Operand, dessen Wert ausgegeben wird.
    /// </summary>
    public class DeIoOperations : DiagramElement
    {
        #region private variables

        /// <summary>
        /// Hosting panel; getDeviceInfoList casts its Parent to GraphDesignerTabPage, and
        /// ShowDialog invalidates it so the new caption is drawn.
        /// </summary>
        private DiagramPanel _panel;
        /// <summary>
        /// The editable settings sit in UndoRedo wrappers so that the assignments inside the
        /// UndoRedoManager transaction in ShowDialog can be undone as one step.
        /// </summary>
        private UndoRedo<string> _description = new UndoRedo<string>("");
        private UndoRedo<enOperationFunction> _function = new UndoRedo<enOperationFunction>(enOperationFunction.ofReadDigInput);
        /// <summary>
        /// Index in der Eingangsliste des Dialogs: 0 = alle Eingänge, 1..8 = Eingang 1..8.
        /// </summary>
        private UndoRedo<int> _input = new UndoRedo<int>(1);
        /// <summary>
        /// Index des analogen Eingangs, ab 0.
        /// </summary>
        private UndoRedo<int> _anaInput = new UndoRedo<int>(0);
        /// <summary>
        /// Wert aus der Ausgangsliste des Dialogs: 0..n-1 = Ausgang 1..n, 127/128 = LED 1/2,
        /// 129 = alle Ausgänge.
        /// </summary>
        private UndoRedo<int> _output = new UndoRedo<int>(0);
        /// <summary>
        /// Startet mit einer leeren Variablen, passend zur Startfunktion "Digitalen Eingang lesen".
        /// </summary>
        private UndoRedo<DecisionOperandBase> _sourceObject = new UndoRedo<DecisionOperandBase>(new VariableOperand());
        private UndoRedo<SmartStepDeviceInfo> _selectedDevice = new UndoRedo<SmartStepDeviceInfo>();
        /// <summary>
        /// Plain field outside the undo history; getDeviceInfoList refills it before the dialog
        /// opens and after a project has loaded.
        /// </summary>
        private List<SmartStepDeviceInfo> _devices;
        /// <summary>
        /// Width the block returns to whenever its caption measures 100 px or less.
        /// </summary>
        private const int standardWidth = 140;
        /// <summary>
        /// Konstante für TXREQ: Kanal 6 (Baugruppe), 1 Byte, Kommando 4 (analoge Werte lesen).
        /// </summary>
        private const string analogRequestName = "_c_txd_6_1_4";

        #endregion


        #region constructor / destructor

        public DeIoOperations(DiagramPanel dpanel)
        {
            // The height stays 40; only Render ever changes the width.
            Size = new Size(standardWidth, 40);
            Panel = dpanel;
        }

        #endregion


        #region public properties

        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        public enOperationFunction Function
        {
            get { return _function.Value; }
            set { _function.Value = value; }
        }

        public int Input
        {
            get { return _input.Value; }
            set { _input.Value = value; }
        }

        public int AnaInput
        {
            get { return _anaInput.Value; }
            set { _anaInput.Value = value; }
        }

        public int Output
        {
            get { return _output.Value; }
            set { _output.Value = value; }
        }

        public DecisionOperandBase SourceObject
        {
            get { return _sourceObject.Value; }
            set { _sourceObject.Value = value; }
        }

        /// <summary>
        /// das Device, dessen Ein-/Ausgänge verwendet werden
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice.Value; }
            set { _selectedDevice.Value = value; }
        }

        /// <summary>
        /// Liste aller Devices die sich auf dem Rechner befinden
        /// </summary>
        public List<SmartStepDeviceInfo> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        #endregion


        #region private methods

        /// <summary>
        /// Name des Ausgangs wie im Dialog, einsbasiert
        /// </summary>
        private string outputName()
        {
            // Output 0 gives "Out1" and Output 5 gives "Out6", while 127, 128 and 129 are caught
            // first and yield the LED and all-outputs names.
            switch (Output)
            {
                case 127: return "LED1";
                case 128: return "LED2";
                case 129: return "OutAlle";
            }
            return "Out" + (Output + 1);
        }

        private string createRenderString()
        {
            // A missing operand or one without a symbol name is shown as "undefined" rather than
            // leaving the caption blank.
            string name = SourceObject != null && !string.IsNullOrEmpty(SourceObject.SymbolName) ? SourceObject.SymbolName : "undefined";
            switch (Function)
            {
                case enOperationFunction.ofReadDigInput:
                    // Input 0 renders as "x = InAlle" and Input 3 as "x = In3", so the value is
                    // shown unchanged and not shifted like the output number.
                    return string.Format("{0} = {1}", name, Input == 0 ? "InAlle" : "In" + Input);
                case enOperationFunction.ofReadAnalogInput:
                    // The zero-based analog index is shown one-based, so AnaInput 0 renders as
                    // "AIn1".
                    return string.Format("{0} = AIn{1}", name, AnaInput + 1);
                default:
                    // For an output, any non-zero constant is shown as 1, matching the OUTI
                    // operand that WriteCode emits, and an inverted digital input gets a leading
                    // "!".
                    if (SourceObject is ConstantOperand)
                        name = (SourceObject as ConstantOperand).Value == 0 ? "0" : "1";
                    else if (SourceObject is DigitalInputOperand && (SourceObject as DigitalInputOperand).Invert)
                        name = "!" + name;
                    // For example, Output 2 with constant 7 renders as "Out3 = 1".
                    return string.Format("{0} = {1}", outputName(), name);
            }
        }

        /// <summary>
        /// holt sich die DeviceInfoListe vom mainForm ab
        /// </summary>
        private void getDeviceInfoList()
        {
            // Assumes the panel sits directly on a GraphDesignerTabPage; any other parent makes
            // the cast throw.
            GraphDesignerTabPage tab = (GraphDesignerTabPage)Panel.Parent;
            // When the designer offers no GetDevices delegate, the previous Devices list is kept
            // unchanged.
            if (tab.TheDesigner.GetDevices != null)
                Devices = tab.TheDesigner.GetDevices.Invoke();
        }

        #endregion

        /// <summary>
        /// Beim Lesen muss eine Zielvariable gewählt sein, beim analogen Lesen auch ein Device.
        /// </summary>
        public override bool IsDefinitionOk()
        {
            // The checks run in order: setting an output only needs some operand, reads also need
            // a named target, and analog reads also need a device.
            if (SourceObject == null) return false;
            if (Function == enOperationFunction.ofSetDigOutput) return true;
            if (string.IsNullOrEmpty(SourceObject.SymbolName)) return false;
            if (Function == enOperationFunction.ofReadAnalogInput && SelectedDevice == null) return false;
            return true;
        }

        public override object Clone()
        {
            // The clone shares the panel, and its constructor resets the width to 140 until its
            // first Render.
            DeIoOperations clone = new DeIoOperations(Panel);
            clone.Description = Description;
            clone.Function = Function;
            clone.Input = Input;
            clone.AnaInput = AnaInput;
            clone.Output = Output;
            // The operand is deep-copied, the device is shared by reference.
            if (SourceObject != null)
                clone.SourceObject = (DecisionOperandBase)SourceObject.Clone();
            clone.SelectedDevice = SelectedDevice;
            return clone;
        }

        /// <summary>
        /// gets called by double clicking this element in the designer
        /// </summary>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            DialogIoOperations dlg = new DialogIoOperations(tabPage);
            // The device comes first: selecting it refills every list of the dialog.
            getDeviceInfoList();
            dlg.Devices = Devices;
            dlg.SelectedDevice = SelectedDevice;
            dlg.Function = new IoOperationFunction(Function);
            dlg.Input = Input;
            dlg.AnaInput = AnaInput;
            dlg.Output = Output;
            // The dialog's controls change a constant in place, so they get a copy: Cancel
            // leaves the element's own operand untouched.
            dlg.SourceObject = (DecisionOperandBase)SourceObject.Clone();
            dlg.Comment = Description;
            // Only OK writes back; the dialog is disposed on both paths.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // All seven assignments go into one transaction, so a single undo restores the
                // previous function, indices, operand, comment and device together.
                using (UndoRedoManager.Start("SetParameter DeIoOperations"))
                {
                    Function = dlg.Function.Function;
                    Input = dlg.Input;
                    AnaInput = dlg.AnaInput;
                    Output = dlg.Output;
                    SourceObject = dlg.SourceObject;
                    Description = dlg.Comment;
                    SelectedDevice = dlg.SelectedDevice;
                    UndoRedoManager.Commit();
                }
                dlg.Dispose();
                // Redraws the block so the caption reflects the new settings.
                if (Panel != null)
                    Panel.Invalidate();
                return DialogResult.OK;
            }
            else
            {
                // Cancel leaves every setting of the element as it was.
                dlg.Dispose();
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Das analoge Lesen fragt die Baugruppe per TXREQ ab und braucht dafür seine Konstante.
        /// </summary>
        public override List<KeyValuePair<string, string>> GetConstants()
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            // Digital functions need no constants, so they get an empty list.
            if (Function == enOperationFunction.ofReadAnalogInput)
                list.Add(new KeyValuePair<string, string>(analogRequestName, "6, 1, 4"));
            return list;
        }

        public override string[] WriteCode(CodeGenerator cg)
        {
            // Each line is padded into columns: 8 characters for a label, 8 for the mnemonic and
            // 34 for the operands, then an optional comment.
            List<string> lines = new List<string>();
            switch (Function)
            {
                case enOperationFunction.ofReadDigInput:
                    // IN takes the port number: 0 reads all inputs, 1..8 one input.
                    lines.Add(string.Format("{0,-8}{1,-8}{2,-34}// IoOperation", "", "IN", "R0, " + Input));
                    // The operand writes code that stores R0 into its own target, so reading needs
                    // a storable operand such as a variable.
                    SourceObject.AddCodeLinesStore(lines, "R0", "");
                    break;

                case enOperationFunction.ofSetDigOutput:
                    // As in DeSetOutput: the output number is written one-based.
                    if (SourceObject is ConstantOperand)
                    {
                        uint cv = (SourceObject as ConstantOperand).Value;
                        // A constant needs no register: Output 2 with value 7 becomes "OUTI 3, 1",
                        // the value being reduced to 0 or 1.
                        string s = string.Format("{0}, {1}", Output + 1, cv == 0 ? 0 : 1);
                        lines.Add(string.Format("{0,-8}{1,-8}{2,-34}// IoOperation", "", "OUTI", s));
                    }
                    else
                    {
                        // Any other operand first emits code that loads its value into R0, and OUT
                        // then writes R0 to the one-based output.
                        SourceObject.AddCodeLines(lines, "R0", "IoOperation", Panel, SelectedDevice, cg);
                        lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "OUT", (Output + 1).ToString() + ", R0"));
                    }
                    break;

                case enOperationFunction.ofReadAnalogInput:
                    writeReadAnalog(lines, cg);
                    break;
            }
            // A function not handled above yields an empty array.
            return lines.ToArray();
        }

        /// <summary>
        /// The VM has no instruction for analog inputs, so the device's analog values are
        /// requested with TXREQ (board command 4). The answer holds one 16-bit value per input,
        /// low byte first; LD.L reads four answer bytes with the first one in bits 24..31, so
        /// input n lies in long n / 2 of RESPBUFF, in its upper half for even n. _comm_error is 0
        /// on success and 1 when the request fails, as in StateOperand.
        /// </summary>
        private void writeReadAnalog(List<string> lines, CodeGenerator cg)
        {
            // labelFalse starts the failure path; labelEnd is where both paths meet to store the
            // error flag.
            string labelFalse = cg.GetTempLabelName();
            string labelEnd = cg.GetTempLabelName();
            // Two 16-bit inputs fit in one long: AnaInput 0 and 1 give longIndex 0, AnaInput 5
            // gives 2.
            int longIndex = AnaInput / 2;

            // The request is sent to the selected device's address, so SelectedDevice must be set
            // here, as IsDefinitionOk demands.
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}// IoOperation", "", "TXREQ", SelectedDevice.Address.ToString() + ", " + analogRequestName));
            // A failed request branches straight to the failure path, skipping the load and the
            // store.
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", labelFalse));
            // The first long can be loaded directly; later ones need an address computed in R1
            // first.
            if (longIndex == 0)
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "LD.L", "R0, RESPBUFF"));
            else
            {
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R1, RESPBUFF"));
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "ADDI.L", "R1, " + longIndex));
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "LDIND.L", "R0, R1"));
            }
            // R1 = low byte, R0 = high byte shifted to bits 8..15, then both joined in R0.
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOV", "R1, R0"));
            // Even index, e.g. AnaInput 2 in long 1 holding answer bytes b4..b7: R1 = b4 from bits
            // 24..31 and R0 >> 8 brings b5 into bits 8..15.
            if (AnaInput % 2 == 0)
            {
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "SHRI.L", "R1, 24"));
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "SHRI.L", "R0, 8"));
            }
            else
            {
                // Odd index, e.g. AnaInput 3 with b6 in bits 8..15 and b7 in bits 0..7: R1 = b6
                // after shift and mask, and R0 << 8 moves b7 into bits 8..15.
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "SHRI.L", "R1, 8"));
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "ANDI.L", "R1, 0xFF"));
                lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "SHLI.L", "R0, 8"));
            }
            // Clears every bit but the high byte, so the OR leaves exactly (high << 8) | low in
            // R0.
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "ANDI.L", "R0, 0xFF00"));
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "OR", "R0, R1"));
            // Only a successful request updates the target operand.
            SourceObject.AddCodeLinesStore(lines, "R0", "");
            // R1 becomes the error flag 0 here and 1 on the failure path; both paths end in the
            // single ST.L at labelEnd.
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R1, 0"));
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JUMP", labelEnd));
            // On failure the target operand keeps its previous value and only _comm_error changes.
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", labelFalse, "MOVI.L", "R1, 1"));
            lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", labelEnd, "ST.L", "_comm_error, R1"));
        }

        public override void Render(Graphics g, Point pos)
        {
            if (g == null) return;
            string renderString = createRenderString();
            // Measuring and drawing use the same font, so the centering below matches the drawn
            // text.
            Font font = new Font("Verdana", 8);
            SizeF strSize = g.MeasureString(renderString, font);
            // Captions wider than 100 px widen the block to text width plus 40.
            if (strSize.Width > 100) Size = new Size((int)strSize.Width + 40, this.Size.Height);
            else if (Size.Width != standardWidth) Size = new Size(standardWidth, this.Size.Height);

            // The incoming X is the block's center, so the left edge is moved by half the width; Y
            // is the top edge.
            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            // Location is refreshed on every render, so hit tests use the most recently drawn
            // position.
            Location = pos;
            GraphicsPath path = GraphRenderer.CreateInOut(Size, Location);
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, path);
            Pen pen;
            // A selected block gets a 2 px red outline, any other state a thin gray one.
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, path);
            Point textPos = new Point();
            textPos.X = centerX - (int)strSize.Width / 2;
            textPos.Y = centerY - (int)strSize.Height / 2;
            g.DrawString(renderString, font, Brushes.Black, textPos);

            // A non-empty description is drawn as a label beside the block, which is the space
            // GetSize reserves.
            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size);
            }
            font.Dispose();
            pen.Dispose();
            brush.Dispose();
            path.Dispose();
            // All GDI objects are disposed before the base class draws its part.
            base.Render(g, pos);
        }

        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        public override void SaveToXml(XmlWriter writer)
        {
            // Writes one element node whose child names must match those read back in LoadFromXml.
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "iooperations");
            writer.WriteElementString("description", Description);
            writer.WriteElementString("function", Function.ToString());
            writer.WriteElementString("input", Input.ToString());
            writer.WriteElementString("anainput", AnaInput.ToString());
            writer.WriteElementString("output", Output.ToString());
            // Only the device name is stored; ProjektLoadComplete later resolves it to a live
            // device.
            if (SelectedDevice != null)
                writer.WriteElementString("devname", SelectedDevice.Name);
            // The object node is always written, even without an operand, so the loader always
            // finds it.
            writer.WriteStartElement("object");
            if (SourceObject != null)
                SourceObject.WriteToXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override void LoadFromXml(XmlNode node)
        {
            // A null node leaves the element at its current settings.
            if (node != null)
            {
                XmlElement elem = node["description"];
                if (elem != null)
                    Description = elem.InnerText;
                elem = node["function"];
                if (elem != null)
                {
                    enOperationFunction f;
                    // An unrecognised function name keeps the current function.
                    if (System.Enum.TryParse<enOperationFunction>(elem.InnerText, out f))
                        Function = f;
                }
                elem = node["input"];
                if (elem != null)
                    Input = int.Parse(elem.InnerText);
                elem = node["anainput"];
                if (elem != null)
                    AnaInput = int.Parse(elem.InnerText);
                elem = node["output"];
                if (elem != null)
                    Output = int.Parse(elem.InnerText);
                elem = node["devname"];
                if (elem != null)
                {
                    // Placeholder with the name only; ProjektLoadComplete swaps in the live device.
                    SmartStepDeviceInfo sdi = new SmartStepDeviceInfo();
                    sdi.Name = elem.InnerText;
                    SelectedDevice = sdi;
                }
                XmlNode objectNode = node["object"];
                if (objectNode != null)
                {
                    elem = objectNode["optype"];
                    if (elem != null)
                    {
                        // An unknown or missing optype keeps the current operand, which is then
                        // filled from the node.
                        switch (elem.InnerText)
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
                    if (SourceObject != null)
                        SourceObject.ReadFromXmlNode(objectNode);
                }
            }
        }

        /// <summary>
        /// nachdem das Projekt geladen wurde muessen die Devices wieder eingetragen werden
        /// </summary>
        public override void ProjektLoadComplete()
        {
            getDeviceInfoList();
            // Matching is by name only; with duplicate names the last match wins, and with no
            // match the name-only placeholder stays.
            if (SelectedDevice != null && SelectedDevice.Name != null)
            {
                foreach (SmartStepDeviceInfo sd in this.Devices)
                {
                    if (sd.Name == SelectedDevice.Name)
                        SelectedDevice = sd;
                }
            }
            else if (Devices != null && Devices.Count > 0)
            {
                // Without a saved device, the first available device is chosen.
                SelectedDevice = Devices[0];
            }
        }

        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // 100 px for the comment label plus 10 px gap.
            int colWidth = 100 + 10;
            int width = Size.Width;
            switch (side)
            {
                // With a description and width 140: All gives 250, Left 70, Right 70 + 110 = 180,
                // since the comment sits on the right.
                case enPathWidthSide.All:
                    if (Description != "") width += colWidth;
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "") width = width / 2 + colWidth;
                    else width = width / 2;
                    break;
            }
            return new Size(width, Size.Height);
        }
    }
}
