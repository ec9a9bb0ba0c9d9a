/*
 * Keeps one flow-diagram block that sets drive parameters (frequency, current percent, direction,
 * output stage), each with its own enable flag, in UndoRedo fields so that a dialog edit undoes as
 * one step. ShowDialog refreshes the device list from the designer, copies the settings into the
 * property dialog and writes the results back in a single transaction. WriteCode emits direct
 * drive instructions when the selected device has the host's name; otherwise it emits send-buffer
 * telegrams to the remote device's address, followed by a shared error trailer. LoadFromXml
 * restores a name-only device that ProjektLoadComplete later swaps for the live one, so the two
 * must run in that order. Render resizes the box from the count of enabled flags before GetSize
 * reads that size.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows.Forms;
using DejaVu;

namespace DiagramLib
{

    /// <summary>
    /// Each of the four settings is emitted and drawn only while its enable flag is true. The value
    /// itself is kept when the flag is off, so turning the flag back on restores the earlier value.
    /// </summary>
    internal class DeDrivePara : DiagramElement
    {
        // Device, channel and extern flag are UndoRedo values like the settings below, so one
        // undo of the dialog restores them too.
        private UndoRedo<bool> _isExternIo = new UndoRedo<bool>();
        /// <summary>
        /// This is a plain field, not undo-tracked. It is the only route to the
        /// GraphDesignerTabPage (via Panel.Parent) that setExternIoFlag and getDeviceInfoList need,
        /// so it must be set before SelectedDevice is assigned.
        /// </summary>
        private DiagramPanel _panel;

        /// <summary>
        /// This list is not undo-tracked and is null until getDeviceInfoList has run. It is
        /// replaced whenever the dialog opens or project loading completes.
        /// </summary>
        private List<SmartStepDeviceInfo> _devices = null;
        private UndoRedo<SmartStepDeviceInfo> _selectedDevice = new UndoRedo<SmartStepDeviceInfo>();
        private UndoRedo<int> _selectedChannel = new UndoRedo<int>();

        private UndoRedo<string> _description = new UndoRedo<string>("");
        /// <summary>
        /// A new element starts with a ConstantOperand rather than null, so IsDefinitionOk accepts
        /// it and WriteCode has an operand to test.
        /// </summary>
        private UndoRedo<DecisionOperandBase> _driveFrequency = new UndoRedo<DecisionOperandBase>(new ConstantOperand());
        private UndoRedo<bool> _setDriveFrequencyEnable = new UndoRedo<bool>();
        private UndoRedo<int> _driveCurrentPercent = new UndoRedo<int>();
        private UndoRedo<bool> _setDriveCurrentEnable = new UndoRedo<bool>();
        private UndoRedo<enDirection> _direction = new UndoRedo<enDirection>();
        private UndoRedo<bool> _directionEnable = new UndoRedo<bool>();
        private UndoRedo<bool> _onOffOutputStageEnable = new UndoRedo<bool>();
        private UndoRedo<bool> _onOffOutputStage = new UndoRedo<bool>();

        public DeDrivePara(DiagramPanel dpanel)
        {
            // Only the width of 120 is lasting. Render overwrites the height on every call from
            // the number of enabled settings.
            this.Size = new Size(120, 80);
            this.Panel = dpanel;
        }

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

        public DecisionOperandBase DriveFrequency
        {
            get { return _driveFrequency.Value; }
            set { _driveFrequency.Value = value; }
        }
        /// <summary>
        /// wenn true dann DriveFrequency aktivieren
        /// </summary>
        public bool SetDriveFrequencyEnable
        {
            get { return _setDriveFrequencyEnable.Value; }
            set { _setDriveFrequencyEnable.Value = value; }
        }
        /// <summary>
        /// zwischen 0 und 100
        /// </summary>
        public int DriveCurrentPercent
        {
            get { return _driveCurrentPercent.Value; }
            set
            {
                // The raw value is stored first and then replaced if it is out of range. For
                // example, 150 ends as 100 and -5 ends as 0, so every path through this setter
                // (dialog, clone, XML) yields 0..100.
                _driveCurrentPercent.Value = value;
                if (_driveCurrentPercent.Value > 100) _driveCurrentPercent.Value = 100;
                if (_driveCurrentPercent.Value < 0) _driveCurrentPercent.Value = 0;
            }
        }
        /// <summary>
        /// wenn true dann Stromänderung in Drive-Parameter ausführen
        /// </summary>
        public bool SetDriveCurrentEnable
        {
            get { return _setDriveCurrentEnable.Value; }
            set { _setDriveCurrentEnable.Value = value; }
        }
        /// <summary>
        /// Drehrichtung 
        /// </summary>
        public enDirection Direction
        {
            get { return _direction.Value; }
            set { _direction.Value = value; }
        }
        /// <summary>
        /// wenn true dann Drehrichtung in Drive-Parameter ausführen
        /// </summary>
        public bool DirectionEnable
        {
            get { return _directionEnable.Value; }
            set { _directionEnable.Value = value; }
        }
        /// <summary>
        /// wenn true dann OnOffStageEnable in Drive-Parameter ausführen
        /// </summary>
        public bool OnOffOutputStageEnable
        {
            get { return _onOffOutputStageEnable.Value; }
            set { _onOffOutputStageEnable.Value = value; }
        }
        /// <summary>
        /// Endstufe ein- oder ausschalten
        /// </summary>
        public bool OnOffOutputStage
        {
            get { return _onOffOutputStage.Value; }
            set { _onOffOutputStage.Value = value; }
        }

        #region externer Motor
        /// <summary>
        /// Liste aller verfügbaren Geräte
        /// </summary>
        public List<SmartStepDeviceInfo> Devices
        {
            get
            {
                return _devices;
            }
            set
            {
                _devices = value;
            }
        }
        /// <summary>
        /// Gewähltes Gerät
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice.Value; }
            set 
            { 
                // The value is stored before setExternIoFlag runs, because the flag reads
                // SelectedDevice back. In the reverse order the flag would describe the previous
                // device.
                _selectedDevice.Value = value; 
                setExternIoFlag(); 
            }
        }
        /// <summary>
        /// Gewählter Kanal des Gerätes
        /// </summary>
        public int SelectedChannel
        {
            get { return _selectedChannel.Value; }
            set { _selectedChannel.Value = value; }
        }

        private bool isExternIo
        {
            get { return _isExternIo.Value; }
            set { _isExternIo.Value = value; }
        }
        /// <summary>
        /// Flag ob genutztes Device extern oder das aktuelle ist
        /// </summary>
        private void setExternIoFlag()
        {
            // Local versus remote is decided by comparing device names only. A placeholder device
            // built from XML with just a Name therefore classifies correctly before
            // ProjektLoadComplete swaps in the real object. Without a device, or while no host
            // board is known, it is local.
            SmartStepDeviceInfo host = (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice;
            // Example: host named "A" and selected device named "B" give true, so WriteCode takes
            // the telegram path and Render prints "B". A selected device also named "A" gives
            // false and direct instructions.
            if (SelectedDevice == null || host == null || host.Name == SelectedDevice.Name)
                isExternIo = false;
            else
                isExternIo = true;
        }
        #endregion

        /// <summary>
        /// wird ausgeführt wenn die Grafik fertiggestellt ist, (overried pure virtual method)
        /// </summary>
        /// <returns></returns>
        public override bool IsDefinitionOk()
        {
            // Only the frequency operand can be incomplete. Current, direction and output stage
            // are value types that always hold something usable.
            if (SetDriveFrequencyEnable && DriveFrequency == null) return false;
            
            return true;
        }
        /// <summary>
        /// gibt geklonte instanz zurück (overried pure virtual method)
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The clone shares the original's panel. Values go through the property setters, so
            // the current clamp and the undo tracking apply to the copy as well.
            DeDrivePara clone = new DeDrivePara(Panel);
            clone.Description = this.Description;
            clone.SetDriveFrequencyEnable = this.SetDriveFrequencyEnable;
            // The operand is cloned, so later edits to the copy's frequency do not reach the
            // original. If the source has none, the clone keeps its own fresh ConstantOperand.
            if (this.DriveFrequency != null) clone.DriveFrequency = (DecisionOperandBase)this.DriveFrequency.Clone();
            clone.SetDriveCurrentEnable = this.SetDriveCurrentEnable;
            clone.DriveCurrentPercent = this.DriveCurrentPercent;
            clone.DirectionEnable = this.DirectionEnable;
            clone.Direction = this.Direction;
            clone.OnOffOutputStageEnable = this.OnOffOutputStageEnable;
            clone.OnOffOutputStage = this.OnOffOutputStage;
            // As in DeDrive: the device assignment sets the extern flag, and a copy of an element
            // without a device stays without.
            if (this.SelectedDevice != null)
                clone.SelectedDevice = this.SelectedDevice;
            // The device itself is the same object as the original's, not a copy. Only the channel
            // number is a separate value.
            clone.SelectedChannel = this.SelectedChannel;
            return clone;
        }
        /// <summary>
        /// Holt über Callback die aktuell verfügbaren Geräte 
        /// </summary>
        private void getDeviceInfoList()
        {
            // This is a direct cast, so Panel.Parent must be a GraphDesignerTabPage or an
            // InvalidCastException follows. When the designer offers no GetDevices callback,
            // Devices keeps its previous contents.
            GraphDesignerTabPage designerPage = (GraphDesignerTabPage)Panel.Parent;
            if (designerPage.TheDesigner.GetDevices != null)
                Devices = designerPage.TheDesigner.GetDevices();
        }
        /// <summary>
        /// zeigt den Dialog an, (overried pure virtual method)
        /// </summary>
        /// <param name="tabPage"></param>
        /// <returns></returns>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            DiagramLib.Dialoge.DialogDriveParaProperties dialog = new DiagramLib.Dialoge.DialogDriveParaProperties(tabPage);
            
            //fülle Devicelist und selected Device
            getDeviceInfoList();
            dialog.Devices = this.Devices;
            dialog.SelectedDevice = this.SelectedDevice;
            dialog.SelectedChannel = this.SelectedChannel;

            dialog.DriveFrequency = DriveFrequency;
            dialog.DriveCurrentPercent = DriveCurrentPercent;
            dialog.SetDriveFrequencyEnable = SetDriveFrequencyEnable;
            dialog.SetDriveCurrentEnable = SetDriveCurrentEnable;
            dialog.Direction = Direction;
            dialog.DirectionEnable = DirectionEnable;
            dialog.Comment = Description;
            dialog.OnOffOutputStageEnable = OnOffOutputStageEnable;
            dialog.OnOffOutputStage = OnOffOutputStage;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Every write-back happens inside one "SetDrivePara" transaction, including the
                // device, the channel and the extern flag that the device setter changes. One undo
                // therefore reverts the whole dialog edit.
                using (UndoRedoManager.Start("SetDrivePara"))
                {
                    this.DriveFrequency = dialog.DriveFrequency;
                    // This goes through the clamping setter, so a dialog value outside 0..100 is
                    // stored as the nearest bound.
                    this.DriveCurrentPercent = dialog.DriveCurrentPercent;
                    this.SetDriveFrequencyEnable = dialog.SetDriveFrequencyEnable;
                    this.SetDriveCurrentEnable = dialog.SetDriveCurrentEnable;
                    this.Direction = dialog.Direction;
                    this.DirectionEnable = dialog.DirectionEnable;
                    this.OnOffOutputStageEnable = dialog.OnOffOutputStageEnable;
                    this.OnOffOutputStage = dialog.OnOffOutputStage;
                    this.Description = dialog.Comment;
                    this.SelectedDevice = dialog.SelectedDevice;
                    this.SelectedChannel = dialog.SelectedChannel;
                    
                    UndoRedoManager.Commit();
                }
                // The dialog is disposed only after every value has been copied out of it.
                dialog.Dispose();
                
                // The repaint makes Render recompute the box height from the new enabled flags.
                if (Panel != null) Panel.Invalidate();
                return System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                dialog.Dispose();
                // On Cancel no setting changes, but Devices already holds the refreshed list from
                // getDeviceInfoList.
                return System.Windows.Forms.DialogResult.Cancel;
            }
        }


        #region NachrichtenTelegramme

        /// <summary>
        /// Each writeTx helper fills the send buffer at fixed offsets, transmits it to
        /// SelectedDevice.Address and then jumps to errorLabel on a failed send. SelectedDevice
        /// must be non-null. The format pads the label column to 8 and the mnemonic to 8; a longer
        /// mnemonic such as "STSBUFI.B" is not cut off but pushes the operands right.
        /// </summary>
        private void writeTxDrvFreq(List<string> codeLines, string errorLabel)
        {
            // The buffer carries the channel one-based: SelectedChannel 0 is written as 1. The
            // word at offset 3 comes from R0, which the caller must have loaded with the frequency
            // value first.
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel +1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x1403"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUF.W", " 3, R0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 5, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }

        /// <summary>
        /// Unlike the other helpers, this one puts a constant at offset 0 and the channel at offset
        /// 3. The value word at offset 4 comes from the register the caller names.
        /// </summary>
        private void writeTxDrvCurrent(List<string> codeLines, string register, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, 6"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x0904"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 3, " + (SelectedChannel + 1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUF.W", " 4," + register));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 6, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }

        /// <summary>
        /// dir arrives as 0 or 255 from WriteCode and goes into the byte at offset 3.
        /// </summary>
        private void writeTxSetDirection(List<string> codeLines, byte dir, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel + 1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x1502"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 3, " + dir.ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 4, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }

        /// <summary>
        /// This helper and writeTxDriveEnable differ only in the word written at offset 1. Neither
        /// sends a value register, so R0 is not read.
        /// </summary>
        private void writeTxDriveDisable(List<string> codeLines, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel + 1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x0901"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 4, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }

        private void writeTxDriveEnable(List<string> codeLines, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel + 1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0xF101"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 4, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }
        #endregion

        /// <summary>
        /// schreibt den AC26 Code für das Element (overried pure virtual method)
        /// </summary>
        /// <returns>gibt ein string Array wobei elemennt 'n' eine Textzeile darstellt. Setzt man string[0] auf null wird die Zeilen NICHT mit einer Nr. versehen!</returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            // zu schreibende Zeilen
            List<string> codeLines = new List<string>();

            //hole 2 Temp-LABELS
            string errorLabel = cg.GetTempLabelName();
            // Both labels are requested even for a local device, but they only appear in the
            // output when isExternIo adds the trailer. Every telegram's JMPNEQ targets errorLabel.
            string exitLabel = cg.GetTempLabelName();

            // A null operand or a cleared enable flag produces no frequency code at all. Operand
            // types other than ConstantOperand and VariableOperand also produce none.
            if (DriveFrequency != null && SetDriveFrequencyEnable)
            {
                if (DriveFrequency is ConstantOperand)
                {
                    // A constant of 0 emits nothing on either path, which also keeps the division
                    // in the remote branch from being by zero.
                    int drvFrequ = (int)(DriveFrequency as ConstantOperand).Value;
                    //Sonderfall bei 0
                    if (drvFrequ != 0)
                    {
                        // Example for a local device: a constant 500 becomes "DRVSETFI 1,500" with
                        // the mnemonic padded to 9, followed by the "// Drive" tag.
                        if (!isExternIo)
                            codeLines.Add(string.Format("{0,-8}{1,-9}{2},{3,-31}// Drive", "", "DRVSETFI", 1, drvFrequ));
                        else
                        {
                            // The remote value is computed here by integer division: 1000 gives
                            // 7500, 3000 gives 2500, and 7000 gives 1071 (the remainder is
                            // dropped). R0 then feeds writeTxDrvFreq.
                            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R0, " + (7500000 / drvFrequ).ToString()));
                            writeTxDrvFreq(codeLines, errorLabel);
                        }
                    }
                }
                else if (DriveFrequency is VariableOperand)
                {
                    if (!isExternIo)
                    {
                        // The variable is loaded into R0, which DRVSETF then takes as its operand.
                        DriveFrequency.AddCodeLines(codeLines, "R0", "// Drive", Panel, SelectedDevice, cg);
                        codeLines.Add(string.Format("{0,-8}{1,-9}{2},{3,-31}// Drive", "", "DRVSETF", 1, "R0"));
                    }
                    else
                    {
                        // Remotely the variable goes to R1 so that R0 can take the 7500000
                        // dividend. The DIV then forms at run time the same quotient the constant
                        // branch computes here, and writeTxDrvFreq sends R0.
                        DriveFrequency.AddCodeLines(codeLines, "R1", "// Drive", Panel, SelectedDevice, cg);
                        codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R0, 7500000"));
                        codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "DIV", "R0, R1"));
                        writeTxDrvFreq(codeLines, errorLabel);
                    }
                }
            }

            if (SetDriveCurrentEnable)
            {
                // The percent is already clamped to 0..100 by its setter and is embedded as an
                // immediate value. For example, 40 gives "MOVI.L R0, 40", which both the local and
                // the remote path then use.
                string drvCurL = string.Format("R0, {0}", this.DriveCurrentPercent);
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", drvCurL));
                if (!isExternIo)
                {
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-31}", "", "STIDRV", 1, "R0"));
                }
                else
                {
                    writeTxDrvCurrent(codeLines, "R0", errorLabel);
                }
            }

            if (DirectionEnable)
            {
                if (!isExternIo)
                {
                    // The local encoding is Left = 0 and anything else = 1; the remote call below
                    // uses Left = 0 and anything else = 255. Any enum value other than Left is
                    // therefore treated like Right.
                    int dir = (Direction == enDirection.Left) ? 0 : 1;
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-31}", "", "DRVDIRI", 1, dir));
                }
                else
                    writeTxSetDirection(codeLines, (Direction == enDirection.Left) ? (byte)0 : (byte)255, errorLabel);
            }

            if (OnOffOutputStageEnable)
            {
                if (!isExternIo)
                {
                    // The output stage on gives ENDRVI 1,1 and off gives ENDRVI 1,0. Remotely, the
                    // same choice picks writeTxDriveEnable or writeTxDriveDisable.
                    int onOffstage = (OnOffOutputStage) ? 1 : 0;
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-31}", "", "ENDRVI", 1, onOffstage));
                }
                else
                {
                    if (OnOffOutputStage)
                        writeTxDriveEnable(codeLines, errorLabel);
                    else
                        writeTxDriveDisable(codeLines, errorLabel);
                }
            }

             //falls errorBit noch gesetzt ist
            if (isExternIo)
            {
                // The success path falls through to R0 = 0 and jumps over the error line. A failed
                // send lands on errorLabel with R0 = 1. Both paths then store R0 in _comm_error at
                // exitLabel, so R0 does not keep the drive value after this block. The trailer is
                // emitted for every remote element, even one with no setting enabled.
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R0, 0"));
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JUMP", exitLabel));
                // Here the label goes in the first, 8-wide column, which the other lines leave
                // blank.
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", errorLabel, "MOVI.L", "R0, 1"));
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", exitLabel, "ST.L", "_comm_error, R0"));
            }

            // With every flag off and a local device, the array is empty. Otherwise element 0 is a
            // real line, so the lines are numbered.
            return codeLines.ToArray();
        }
        /// <summary>
        /// zeichnet das Element (overried pure virtual method)
        /// </summary>
        /// <param name="g">Graphics auf dem gezeichnet werden soll</param>
        /// <param name="pos">Zeichenposition</param>
        public override void Render(Graphics g, Point pos)
        {
            // The box gets one 20-pixel row per enabled setting with a minimum of one: 1 or 0
            // enabled gives height 50, and 4 enabled gives 110. This happens before the
            // null-Graphics return, so a layout-only call still updates Size and Location.
            int enabledCount = 0;
            if (DirectionEnable) enabledCount++;
            if (SetDriveCurrentEnable) enabledCount++;
            if (SetDriveFrequencyEnable) enabledCount++;
            if (OnOffOutputStageEnable) enabledCount++;
            if (enabledCount == 0) enabledCount = 1;

            Size newSize = new Size(Size.Width, 50 + (enabledCount - 1) * 20);
            this.Size = newSize;

            int mittelPunkt = pos.X;
            // pos arrives as the top-center point and is turned into the top-left corner. For
            // example, center 300 and width 120 give a left edge of 240.
            pos.X = pos.X - Size.Width / 2;
            int anschlussPunkt = pos.Y + Size.Height / 2;

            Location = pos;
            // A null Graphics means layout only: size and location are set, and nothing is drawn.
            if (g == null) return;

            GraphicsPath gp = GraphRenderer.CreateRoundedRectangle(Size, Location);
            Brush fillBrush = new SolidBrush(Color.LightGray);
            g.FillPath(fillBrush, gp);
            Pen borderPen;
            if (State == ElementState.SELECTED)
                borderPen = new Pen(Brushes.Red, 2);
            else
                borderPen = new Pen(Color.Gray);
            g.DrawPath(borderPen, gp);

            Font font = new Font("Verdana", 8);
            Point point;
            point = new System.Drawing.Point();
            // The title's measured height is reused as the line step for every row below it, and
            // its width centers the title on mittelPunkt.
            System.Drawing.SizeF textSize = g.MeasureString("Drive-Parameter", font);
            point.X = mittelPunkt - (int)textSize.Width / 2;

            point.Y = pos.Y + 8;
            g.DrawString("Drive-Parameter", font, Brushes.Black, point);
            string printSymbol;

            // The rows follow the same order as the code WriteCode emits: frequency, current,
            // direction, output stage. Each enabled row moves down by the text height plus 2.
            if (SetDriveFrequencyEnable)
            {
                printSymbol = "";
                // Any other operand type leaves printSymbol empty, so an empty row is still
                // reserved.
                if (DriveFrequency is ConstantOperand)
                {
                    printSymbol = string.Format("Freq: {0}", (DriveFrequency as ConstantOperand).Value);
                }
                else if (DriveFrequency is VariableOperand)
                {
                    printSymbol = string.Format("Freq: {0}", DriveFrequency.SymbolName);
                }

                point.Y += (int)textSize.Height + 2;
                g.DrawString(printSymbol, font, Brushes.Black, point);
            }
            if (SetDriveCurrentEnable)
            {
                printSymbol = string.Format("I: {0}%", DriveCurrentPercent);
                point.Y += (int)textSize.Height + 2;
                g.DrawString(printSymbol, font, Brushes.Black, point);
            }
            if (DirectionEnable)
            {
                if (Direction == enDirection.Left)
                    printSymbol = string.Format("Dir: {0}", "Left");
                else
                    printSymbol = string.Format("Dir: {0}", "Right");

                point.Y += (int)textSize.Height + 2;
                g.DrawString(printSymbol, font, Brushes.Black, point);
            }
            if (OnOffOutputStageEnable)
            {
                if (OnOffOutputStage)
                    printSymbol = "Enstufe: An";
                else
                    printSymbol = "Enstufe: Aus";

                point.Y += (int)textSize.Height + 2;
                g.DrawString(printSymbol, font, Brushes.Black, point);
            }

            // For a remote device, its name is drawn in red, right-aligned to the box edge and 12
            // pixels above the bottom. SelectedDevice is non-null here because the flag is only
            // set true when a device exists.
            if (isExternIo)
            {
                font.Dispose();
                font = new Font("Verdana", 7 );
                string devName = SelectedDevice.Name;
                textSize = g.MeasureString(devName, font);
                point.X = pos.X + Size.Width - (int)textSize.Width;
                point.Y = pos.Y + Size.Height - 12;
                g.DrawString(devName, font, Brushes.Red, point);
            }

            // The comment label reuses the current font, which is 7 pt after the remote-name
            // branch and 8 pt otherwise.
            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size);
            }
            // The GDI objects created above are released before the base class draws its part.
            font.Dispose();
            borderPen.Dispose();
            fillBrush.Dispose();
            gp.Dispose();

            base.Render(g, pos);
        }
        /// <summary>
        /// gibt das Objekt zurück wenn das Mousereferenzpunkt auf diesem Objekt liegt (overried virtual method)
        /// </summary>
        /// <param name="position">Referenzpunkt</param>
        /// <returns>gibt null oder das gefundene Objekt (als object) zurück</returns>
        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }
        /// <summary>
        /// schreiben in XML-file
        /// </summary>
        /// <param name="writer"></param>
        public override void SaveToXml(XmlWriter writer)
        {
            // The child element names written here are the keys LoadFromXml looks up by name, so
            // renaming one breaks loading. Booleans are written as "True"/"False", which
            // bool.TryParse reads back.
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "drvpara");//grundTyp
            // Only the device name is stored; ProjektLoadComplete supplies the live object after
            // loading. With no device the element is omitted, and loading leaves SelectedDevice
            // null.
            if(SelectedDevice != null) writer.WriteElementString("devname", SelectedDevice.Name);
            writer.WriteElementString("channel", SelectedChannel.ToString());
            writer.WriteElementString("description", Description);
            //bool SetDriveFrequencyEnable
            writer.WriteElementString("freqenable", SetDriveFrequencyEnable.ToString());
            //DecisionOperandBase DriveFrequency
            writer.WriteStartElement("drivefreq");
            // The drivefreq wrapper is written even when empty. The operand writes its own content
            // inside it, including the optype child that LoadFromXml switches on.
            if(DriveFrequency !=null)
                DriveFrequency.WriteToXml(writer);
            
            writer.WriteEndElement();
            //bool SetDriveCurrentEnable
            writer.WriteElementString("curenable", SetDriveCurrentEnable.ToString());
            //int DriveCurrentPercent
            writer.WriteElementString("drvcur", DriveCurrentPercent.ToString());
            //bool DirectionEnable
            writer.WriteElementString("direnable", DirectionEnable.ToString());
            //enDirection Direction
            writer.WriteElementString("direction", Direction.ToString());
            //bool OnOffOutputStageEnable;
            writer.WriteElementString("stageonoffenable", OnOffOutputStageEnable.ToString());
            //bool OnOffOutputStage
            writer.WriteElementString("stageonoff", OnOffOutputStage.ToString());
            
           writer.WriteEndElement();
        }
        /// <summary>
        /// lesen aus XML-file
        /// </summary>
        public override void LoadFromXml(XmlNode node)
        {
            // Each value is looked up by element name, so the read order need not match the write
            // order. A missing element, or a bool or int that fails to parse, leaves the current
            // value unchanged.
            if (node != null)
            {
                XmlElement elem = node["description"];
                if (elem != null)
                {
                    Description = elem.InnerText;
                }
                elem = node["freqenable"];
                if (elem != null)
                {
                    bool val;
                    if (bool.TryParse(elem.InnerText, out val))
                        SetDriveFrequencyEnable = val;
                }
                
                elem = node["drvcur"];
                if (elem != null)
                {
                    int val;
                    // This goes through the clamping setter, so a stored "250" loads as 100.
                    if (int.TryParse(elem.InnerText, out val))
                        DriveCurrentPercent = val;
                }
                elem = node["curenable"];
                if (elem != null)
                {
                    bool val;
                    if (bool.TryParse(elem.InnerText, out val))
                        SetDriveCurrentEnable = val;
                }
                
                elem = node["direnable"];
                if (elem != null)
                {
                    bool val;
                    if (bool.TryParse(elem.InnerText, out val))
                        DirectionEnable = val;
                }
                elem = node["direction"];
                if (elem != null)
                {
                    // Names match without regard to case, as Enum.Parse is told to ignore it. Text
                    // that names no member raises an ArgumentException out of this method.
                    Direction = (enDirection)Enum.Parse(typeof(enDirection), elem.InnerText, true);
                }

                elem = node["stageonoffenable"];
                if (elem != null)
                {
                    bool val;
                    if (bool.TryParse(elem.InnerText, out val))
                        OnOffOutputStageEnable = val;
                }
                elem = node["stageonoff"];
                if (elem != null)
                {
                    bool val;
                    if (bool.TryParse(elem.InnerText, out val))
                        OnOffOutputStage = val;
                }

                XmlNode xNode = node["drivefreq"];
                if (xNode != null)
                {
                    elem = xNode["optype"];
                    if (elem != null)
                    {
                        // An optype other than "variable" or "constant" keeps the existing
                        // operand, initially the constructor's ConstantOperand. The existing
                        // operand then reads the node.
                        switch (elem.InnerText)
                        {
                            case "variable":
                                DriveFrequency = new VariableOperand();
                                break;
                            case "constant":
                                DriveFrequency = new ConstantOperand();
                                break;
                        }
                    }
                    if (DriveFrequency != null)
                        DriveFrequency.ReadFromXmlNode(xNode);

                }

                XmlElement devElem = node["devname"];
                if (devElem != null)
                {
                    // The placeholder carries only a Name. Assigning it already sets the extern
                    // flag by name, so WriteCode and Render behave correctly even before
                    // ProjektLoadComplete runs.
                    SmartStepDeviceInfo dev = new SmartStepDeviceInfo();
                    dev.Name = devElem.InnerText;
                    SelectedDevice = dev;
                }
                elem = node["channel"];
                if (elem != null)
                {
                    // The channel is parsed with int.Parse, so non-numeric text raises a
                    // FormatException here instead of being skipped like the TryParse fields.
                    _selectedChannel.Value = int.Parse(elem.InnerText);
                }
            }
        }
        /// <summary>
        /// Runs after the whole project is loaded, when the designer can supply devices. It swaps
        /// the name-only placeholder for the live device object with the same name. With no saved
        /// device, the first listed device is chosen; with no board listed it stays without.
        /// </summary>
        public override void ProjektLoadComplete()
        {
            // The list is refreshed first, because the loop and the fallback both read Devices.
            getDeviceInfoList();
            if (SelectedDevice != null && SelectedDevice.Name != null)
            {
                // The loop does not stop at the first match. After the swap, later comparisons use
                // the new device's name, which is the same, so with duplicate names the last match
                // wins. If no name matches, the placeholder stays selected.
                foreach (var dev in Devices)
                {
                    if (dev.Name == SelectedDevice.Name)
                        SelectedDevice = dev;  //RamProperty im selected Device neu angelegen
                }
            }
            else if (Devices != null && Devices.Count > 0)
            {
                // With no saved device, the first listed board is chosen. If that board has the
                // host's name, the element stays local.
                SelectedDevice = Devices[0];
            }

        }

        /// <summary>
        /// Gibt die Ausdehnung der Grafik nach Rechts und nach Links zurück
        /// wird in Diagram-Klasse für Berechnung der Diagram-Grenzen verwendet
        /// </summary>
        /// <returns>Gibt die maximal benötigte Pixel in x-Richtung nach rechts und nach links</returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // These 110 pixels right of center are reserved for the comment label that Render
            // draws.
            int textLaenge = 110;   //textLaenge fixer geher vom Mittelpunkt nach rechts

            int width = Size.Width;
            // Example with width 120: with a description, All gives 230, Left gives 60 and Right
            // gives 170; without one, they give 120, 60 and 60. Size reflects the last Render, so
            // call this after rendering.
            switch (side)
            {
                case enPathWidthSide.All:
                    if (Description != "") width += textLaenge;
                    break;
                case enPathWidthSide.Left:
                    width /= 2;
                break;
                case enPathWidthSide.Right:
                    if (Description != "") width = (width / 2 + textLaenge);
                    else width /= 2;
                break;
            }
            return new Size(width, Size.Height);
        }
 
    }
}
