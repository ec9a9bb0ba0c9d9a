/*
 * Holds the settings of one flowchart element that moves a stepper drive. It lets the user edit
 * them in a dialog, draws the element, saves and loads it as XML and writes assembler lines for
 * the program. The selected device decides how code is written: a device whose name matches the
 * designer's host device gets direct drive instructions for axis 1. Any other device gets bus send
 * buffers sent to its address, followed by an error epilogue that stores a status in _comm_error.
 * The element must sit on a DiagramPanel whose Parent is a GraphDesignerTabPage, since the
 * constructor, the device setter and code generation all reach the designer through it. After a
 * project loads, ProjektLoadComplete swaps the name-only device read from XML for the matching
 * entry of the designer's device list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DiagramLib.Dialoge;
using System.Xml;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// a diagram element for start a drive
    /// </summary>
    public class DeDrive : DiagramElement
    {
        /// <summary>
        /// These settings are wrapped in UndoRedo so that edits are recorded by the DejaVu undo
        /// manager, and so are device, channel and isExternIo. Panel is a plain field and not part
        /// of undo.
        /// </summary>
        UndoRedo<string> _description = new UndoRedo<string>("");
        /// <summary>
        /// The three operands start as constant operands, so a new element can be drawn, cloned and
        /// saved before the dialog has ever set them.
        /// </summary>
        UndoRedo<DecisionOperandBase> _numberOfSteps = new UndoRedo<DecisionOperandBase>(new ConstantOperand());
        UndoRedo<DecisionOperandBase> _driveFrequency = new UndoRedo<DecisionOperandBase>(new ConstantOperand());
        UndoRedo<DecisionOperandBase> _driveCurrent = new UndoRedo<DecisionOperandBase>(new ConstantOperand());
        /// <summary>
        /// These start at their types' default values: false for the flags, 0 for the percentage
        /// and channel, and the enum member whose value is 0.
        /// </summary>
        UndoRedo<enDirection> _direction = new UndoRedo<enDirection>();
        UndoRedo<bool> _isPosAbsolut = new UndoRedo<bool>();
        UndoRedo<bool> _waitUntilDriveReady = new UndoRedo<bool>();
        UndoRedo<enReferenceMode> _modeRefDrive = new UndoRedo<enReferenceMode>();
        UndoRedo<int> _driveCurrentPercent = new UndoRedo<int>();
        UndoRedo<bool> _setDriveCurrentEnable = new UndoRedo<bool>();
        UndoRedo<bool> _isExternIo = new UndoRedo<bool>();
        /// <summary>
        /// Chooses between direct drive instructions (false) and bus commands (true) throughout
        /// WriteCode. Only setExternIoFlag writes it, so it follows every assignment to
        /// SelectedDevice.
        /// </summary>
        bool isExternIo
        {
            get { return _isExternIo.Value; }
            set { _isExternIo.Value = value; }
        }

        DiagramPanel _panel;
        /// <summary>
        /// Diagrammpanel on wich this element is placed
        /// </summary>
        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }
        /// <summary>
        /// a description comment
        /// </summary>
        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }
        /// <summary>
        /// The number of steps
        /// </summary>
        public DecisionOperandBase NumberOfSteps
        {
            get { return _numberOfSteps.Value; }
            set { _numberOfSteps.Value = value; }
        }
        /// <summary>
        /// Drive frequency
        /// </summary>
        public DecisionOperandBase DriveFrequency
        {
            get { return _driveFrequency.Value; }
            set { _driveFrequency.Value = value; }
        }
        /// <summary>
        /// Drive current
        /// </summary>
        public DecisionOperandBase DriveCurrent
        {
            get { return _driveCurrent.Value; }
            set { _driveCurrent.Value = value; }
        }
        /// <summary>
        /// Drive direction
        /// </summary>
        public enDirection Direction
        {
            get { return _direction.Value; }
            set { _direction.Value = value; }
        }
        /// <summary>
        /// bool value for absolute move
        /// </summary>
        public bool IsPosAbsolut
        {
            get { return _isPosAbsolut.Value; }
            set { _isPosAbsolut.Value = value; }
        }
        /// <summary>
        /// Wait flag (wait until drive is in ready state)
        /// </summary>
        public bool WaitUntilDriveReady
        {
            get { return _waitUntilDriveReady.Value; }
            set { _waitUntilDriveReady.Value = value; }
        }
        /// <summary>
        /// The drive referenz mode. Set to None if no referenz
        /// </summary>
        public enReferenceMode ModeRefDrive
        {
            get { return _modeRefDrive.Value; }
            set { _modeRefDrive.Value = value; }
        }
        /// <summary>
        /// Current in persent of the max drive current
        /// </summary>
        public int DriveCurrentPercent
        {
            get { return _driveCurrentPercent.Value; }
            set
            {
                // The raw value is stored first and then clamped to the range 0 to 100, so 150
                // ends as 100 and -5 ends as 0.
                _driveCurrentPercent.Value = value;
                if (_driveCurrentPercent.Value > 100)
                    _driveCurrentPercent.Value = 100;
                if (_driveCurrentPercent.Value < 0)
                    _driveCurrentPercent.Value = 0;
            }
        }
        /// <summary>
        /// enable flag for setting drive current
        /// </summary>
        public bool SetDriveCurrentEnable
        {
            get { return _setDriveCurrentEnable.Value; }
            set { _setDriveCurrentEnable.Value = value; }
        }
        /// <summary>
        /// list of valid devices
        /// </summary>
        List<SmartStepDeviceInfo> _devices;
        /// <summary>
        /// the list with valid device ids
        /// </summary>
        public List<SmartStepDeviceInfo> Devices
        {
            // Devices is filled from the designer's GetDevices callback by getDeviceInfoList. It
            // is not saved to XML, and it stays null while the designer has no callback set.
            get { return _devices; }
            set { _devices = value; }
        }
        UndoRedo<SmartStepDeviceInfo> _selectedDevice = new UndoRedo<SmartStepDeviceInfo>();
        /// <summary>
        /// The device wich belongs to this element
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice.Value; }
            // Every assignment, including those from LoadFromXml, Clone and ProjektLoadComplete,
            // reruns setExternIoFlag, which reads Panel.Parent. Panel must therefore already sit
            // on a GraphDesignerTabPage when a device is set.
            set { _selectedDevice.Value = value; setExternIoFlag(); }
        }
        UndoRedo<int> _selectedChannel = new UndoRedo<int>();
        /// <summary>
        /// The selected drive channel (drive 1 or drive 2)
        /// </summary>
        public int SelectedChannel
        {
            // Stored zero-based: the bus helpers emit SelectedChannel + 1, so channel 0 goes out
            // as 1 and channel 1 as 2.
            get { return _selectedChannel.Value; }
            set { _selectedChannel.Value = value; }
        }
        /// <summary>
        /// Creates a new drive element
        /// </summary>
        /// <param name="dpanel">Diagram panel wich contains the element</param>
        public DeDrive(DiagramPanel dpanel)
        {
            // Panel has to be set before getDeviceInfoList runs, because that method casts
            // Panel.Parent directly to GraphDesignerTabPage. A null panel or a parent of another
            // type makes construction throw.
            Size = new Size(140, 80);
            Panel = dpanel;
            getDeviceInfoList();
        }

        /// <summary>
        /// Decides whether this drive is local or remote. It compares the selected device's name
        /// with the designer's host device. A match means local controller instructions, and any
        /// other name means remote commands sent over the bus. It requires Panel.Parent to be a
        /// GraphDesignerTabPage. Without a device, or while no host board is known, it is local.
        /// </summary>
        private void setExternIoFlag()
        {
            SmartStepDeviceInfo host = (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice;
            if (SelectedDevice == null || host == null || host.Name == SelectedDevice.Name)
                isExternIo = false;
            else
                isExternIo = true;
        }

        /// <summary>
        /// Clone the element and return the object
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The constructor gives the clone the same panel and a freshly fetched device list, so
            // only the settings below have to be copied.
            DeDrive clone = new DeDrive(Panel);
            clone.Description = this.Description;
            // Operands are cloned so that editing the copy's operands leaves this element's
            // operands unchanged. The device info object, by contrast, is shared by reference
            // between original and copy.
            clone.NumberOfSteps = (DecisionOperandBase)this.NumberOfSteps.Clone();
            clone.DriveFrequency = (DecisionOperandBase)this.DriveFrequency.Clone();
            clone.DriveCurrent = (DecisionOperandBase)this.DriveCurrent.Clone();
            clone.Direction = this.Direction;
            clone.IsPosAbsolut = this.IsPosAbsolut;
            clone.WaitUntilDriveReady = this.WaitUntilDriveReady;
            clone.ModeRefDrive = this.ModeRefDrive;
            clone.SetDriveCurrentEnable = this.SetDriveCurrentEnable;
            // This assignment triggers setExternIoFlag; a drive whose device was never chosen
            // gives a copy without one.
            if (this.SelectedDevice != null)
                clone.SelectedDevice = this.SelectedDevice;
            clone.SelectedChannel = this.SelectedChannel;

            return clone;
        }

        /// <summary>
        /// A drive needs its device; one that was dropped and never set up has none.
        /// </summary>
        public override bool IsDefinitionOk()
        {
            return SelectedDevice != null;
        }

        /// <summary>
        /// Refreshes Devices from the designer's GetDevices callback. When the designer has no
        /// callback set, Devices keeps its old value, which is null on a new element.
        /// </summary>
        private void getDeviceInfoList()
        {
            GraphDesignerTabPage page = (GraphDesignerTabPage)Panel.Parent;

            if (page.TheDesigner.GetDevices != null)
                Devices = page.TheDesigner.GetDevices();
        }

        /// <summary>
        /// Show the dialog for setting drive properties
        /// </summary>
        /// <param name="tabPage"></param>
        /// <returns></returns>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // The dialog is seeded with this element's values. A null operand is shown as a
            // fallback constant: 0 steps, 0 frequency and 100 current.
            DialogSetDriveProperties dlg = new DialogSetDriveProperties(tabPage);
            if (NumberOfSteps != null)
                dlg.NumberOfSteps = NumberOfSteps;
            else
                dlg.NumberOfSteps = new ConstantOperand() { Value = 0 };
            if (DriveFrequency != null)
            {
                dlg.DriveFrequency = DriveFrequency;
            }
            else
            {
                dlg.DriveFrequency = new ConstantOperand()
                {
                    Value = 0
                };
            }
            if (DriveCurrent != null)
            {
                dlg.DriveCurrent = DriveCurrent;
            }
            else
            {
                dlg.DriveCurrent = new ConstantOperand()
                {
                    Value = 100
                };
            }
            // The device list is fetched again so that the dialog offers the devices the designer
            // holds right now, not those from construction time.
            getDeviceInfoList();
            dlg.Devices = Devices;
            dlg.SelectedDevice = SelectedDevice;
            dlg.SelectedChannel = SelectedChannel;
            dlg.Direction = Direction;
            dlg.WaitUntilDriveready = WaitUntilDriveReady;
            dlg.ModeRefDrive = ModeRefDrive;
            dlg.SetDriveCurrentEnable = SetDriveCurrentEnable;
            dlg.IsPosAbsolut = IsPosAbsolut;
            dlg.Comment = Description;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // All settings are written inside one undo transaction, so a single undo restores
                // every field. The SelectedDevice assignment also recomputes isExternIo within the
                // same transaction.
                using (UndoRedoManager.Start("SetParameter DeDrive"))
                {
                    this.NumberOfSteps = dlg.NumberOfSteps;
                    this.DriveFrequency = dlg.DriveFrequency;
                    this.Direction = dlg.Direction;
                    this.WaitUntilDriveReady = dlg.WaitUntilDriveready;
                    this.ModeRefDrive = dlg.ModeRefDrive;
                    this.DriveCurrent = dlg.DriveCurrent;
                    this.SetDriveCurrentEnable = dlg.SetDriveCurrentEnable;
                    this.IsPosAbsolut = dlg.IsPosAbsolut;
                    this.Description = dlg.Comment;
                    this.SelectedDevice = dlg.SelectedDevice;
                    this.SelectedChannel = dlg.SelectedChannel;

                    UndoRedoManager.Commit();
                }
                // The dialog is disposed on both the OK and the cancel path. The panel is redrawn
                // only after a confirmed change.
                dlg.Dispose();
                if (Panel != null)
                    Panel.Invalidate();
                return DialogResult.OK;
            }
            dlg.Dispose();
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Supplies the named constant that writeTxGetDriveStatus passes to TXREQ, but only when
        /// the device differs from the host and the element waits for readiness, which is when that
        /// request is written. It compares device names itself rather than reading isExternIo. It
        /// dereferences both HostDevice and SelectedDevice, so both must be set before it is
        /// called.
        /// </summary>
        public override List<KeyValuePair<string, string>> GetConstants()
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            if (!((Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice.Name == SelectedDevice.Name))
            {
                if (WaitUntilDriveReady)
                {
                    list.Add(new KeyValuePair<string, string>("_c_txd_1_1_29", "1, 1, 29"));
                }
            }
            return list;
        }

        /// <summary>
        /// Writes the bus command for a relative move. It marks the device busy and fills the send
        /// buffer: the channel byte at offset 0, a fixed command word at offset 1 and the step
        /// count from register at offset 3. It then sends the buffer to the device address. Like
        /// every writeTx helper, it ends with JMPNEQ to errorLabel, so all send steps share the
        /// single error exit that WriteCode writes at its end.
        /// </summary>
        private void writeTxDriveRel(List<string> codeLines, string register, string errorLabel)
        {
            // Each line is laid out in columns: an 8-wide label field (left empty here), an 8-wide
            // mnemonic and operands padded to 34.
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "SETBSYI", SelectedDevice.Address.ToString() + ", " + (SelectedChannel+1).ToString() + ", 1"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel+1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x1904"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUF.L", " 3, " + register ));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 6, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }

        /// <summary>
        /// Same sequence as writeTxDriveRel, except for the command word and send length. Here the
        /// register holds the target position instead of a step count.
        /// </summary>
        private void writeTxDriveAbs(List<string> codeLines, string register, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "SETBSYI", SelectedDevice.Address.ToString() + ", " + (SelectedChannel + 1).ToString() + ", 1"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel + 1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x1A05"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUF.L", " 3, " + register));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 7, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }

        /// <summary>
        /// Sends the reference mode as one byte at offset 3, after the channel and command word.
        /// Unlike the two move helpers, it writes no SETBSYI.
        /// </summary>
        private void writeTxSetRefDrv(List<string> codeLines, byte mode, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel + 1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x1F02"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 3, " + mode.ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 4, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }
        /// <summary>
        /// Sends the word held in R0, so the caller must load R0 first. WriteCode loads it with the
        /// converted frequency in both the constant and the variable case.
        /// </summary>
        private void writeTxDrvFreq(List<string> codeLines, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, " + (SelectedChannel + 1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x1403"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUF.W", " 3, R0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 5, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }
        /// <summary>
        /// Unlike the other helpers, offset 0 holds a fixed byte here. The channel moves to offset
        /// 3, and the current word from register follows at offset 4.
        /// </summary>
        private void writeTxDrvCurrent(List<string> codeLines, string register, string errorLabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 0, 6"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.W", " 1, 0x0904"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUFI.B", " 3, " + (SelectedChannel+1).ToString()));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "STSBUF.W", " 4," + register));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXSBUF", SelectedDevice.Address.ToString() + ", 6, 0"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
        }
        /// <summary>
        /// dir is 0 for Left and 255 for any other direction, as WriteCode chooses it.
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
        /// Writes one polling step. busylabel marks its first line, R0 is loaded with 50 before
        /// _utils_delay is called, and then the request naming the _c_txd_1_1_29 constant from
        /// GetConstants is sent. The response long is reduced to bit 24: a response of 0x01000000
        /// leaves R0 = 1, and one of 0x00FFFFFF leaves R0 = 0.
        /// </summary>
        private void writeTxGetDriveStatus(List<string> codeLines, string errorLabel, string busylabel)
        {
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", busylabel, "MOVI.L", "R0, 50"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2}", "", "CALL", "_utils_delay"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "TXREQ", SelectedDevice.Address.ToString() + ", _c_txd_1_1_29"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", errorLabel));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "LD.L", "R0, RESPBUFF"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "SHRI.L", "R0, 24"));
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "ANDI.L", "R0, 1"));
        }
        /// <summary>
        /// writes the code lines for this element
        /// </summary>
        /// <param name="cg"></param>
        /// <returns></returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            // Steps are written in a fixed order: reference mode, frequency, current, move, then
            // the ready wait, and for a remote drive the closing epilogue. Local code addresses
            // axis 1 with controller instructions. Remote code goes through the writeTx helpers
            // and the registers they send.
            List<string> codeLines = new List<string>();

            // Both labels are reserved on every call, though only the remote path places them in
            // the output.
            string errorLabel = cg.GetTempLabelName();
            string exitLabel = cg.GetTempLabelName();

            // None skips referencing. Any other mode is written as its numeric enum value, both as
            // the local operand and as the byte sent over the bus.
            if (ModeRefDrive != enReferenceMode.None)
            {
                if (!isExternIo)
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-34}// Drive", "", "DRVSREF", 1, (int)ModeRefDrive));
                else
                {
                    writeTxSetRefDrv(codeLines, (byte)ModeRefDrive, errorLabel);
                }
            }
            // A null frequency, or an operand that is neither constant nor variable, writes no
            // frequency command.
            if (DriveFrequency != null)
            {
                if (DriveFrequency is ConstantOperand)
                {
                    int freq = (int)(DriveFrequency as ConstantOperand).Value;
                    // A constant of 0 writes no frequency command at all, so the division below
                    // never sees zero.
                    if (freq != 0)
                    {
                        if (!isExternIo)
                            codeLines.Add(string.Format("{0,-8}{1,-9}{2},{3,-31}// Drive", "", "DRVSETFI", 1, freq));
                        else
                        {
                            // The remote frequency goes out as 7500000 divided by the value,
                            // worked out here at generation time. For example, 1500 gives 5000 and
                            // 1000 gives 7500.
                            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R0, " + (7500000/freq).ToString()));
                            writeTxDrvFreq(codeLines, errorLabel);
                        }
                    }
                }
                else if (DriveFrequency is VariableOperand)
                {
                    if (!isExternIo)
                    {
                        DriveFrequency.AddCodeLines(codeLines, "R0", "// Drive",Panel, SelectedDevice, cg);
                        codeLines.Add(string.Format("{0,-8}{1,-9}{2},{3,-31}// Drive", "", "DRVSETF", 1, "R0"));
                    }
                    else
                    {
                        // For a variable, the same division is done on the target. The variable is
                        // loaded into R1, R0 is set to 7500000 and then divided by R1, and
                        // writeTxDrvFreq sends R0.
                        DriveFrequency.AddCodeLines(codeLines, "R1", "// Drive", Panel, SelectedDevice, cg);
                        codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R0, 7500000"));
                        codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "DIV", "R0, R1"));
                        writeTxDrvFreq(codeLines, errorLabel);
                    }
                }
            }
            // The current is written only when enabled. Its operand is loaded into R0 on both
            // paths, because both the local and the remote instruction read that register.
            if (SetDriveCurrentEnable)
            {
                DriveCurrent.AddCodeLines(codeLines, "R0", "// Current", Panel, SelectedDevice, cg);
                if (!isExternIo)
                {
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-31}", "", "STIDRV", 1, "R0"));
                }
                else
                {
                    writeTxDrvCurrent(codeLines, "R0", errorLabel);
                }
            }
            // Constant step counts use immediate local instructions. The remote paths still load
            // the value into R0, because the bus helpers send a register. A null NumberOfSteps, or
            // one of another type, writes no move.
            if (NumberOfSteps is ConstantOperand)
            {
                uint val = (NumberOfSteps as ConstantOperand).Value;
                if (!IsPosAbsolut)
                {
                    if (!isExternIo)
                        codeLines.Add(string.Format("{0,-8}{1,-8} {2},{3},{4,-33}", "", "DRVMOVEI", 1, (int)Direction, val));
                    else
                    {
                        // On the bus, the direction is a separate command sent before the relative
                        // move.
                        writeTxSetDirection(codeLines, (byte)(Direction == enDirection.Left ? 0 : 255), errorLabel);
                        NumberOfSteps.AddCodeLines(codeLines, "R0", "",Panel, SelectedDevice, cg);
                        writeTxDriveRel(codeLines, "R0", errorLabel);
                    }
                }
                else
                {
                    // An absolute move ignores Direction on both paths; only the position is sent.
                    if (!isExternIo)
                        codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-34}", "", "DRVTOAI", 1, val));
                    else
                    {
                        NumberOfSteps.AddCodeLines(codeLines, "R0", "", Panel, SelectedDevice, cg);
                        writeTxDriveAbs(codeLines, "R0", errorLabel);
                    }
                }
            }
            else if (NumberOfSteps is VariableOperand)
            {
                // The variable is loaded into R0 once, and every branch below reads it from there.
                NumberOfSteps.AddCodeLines(codeLines, "R0", "",Panel, SelectedDevice, cg);
                if (!IsPosAbsolut)
                {
                    if (!isExternIo)
                        codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3},{4,-34}", "", "DRVMOVE", 1, (int)Direction, "R0"));
                    else
                    {
                        writeTxSetDirection(codeLines, (byte)(Direction == enDirection.Left ? 0 : 255), errorLabel);
                        writeTxDriveRel(codeLines, "R0", errorLabel);
                    }
                }
                else
                {
                    if (!isExternIo)
                        codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-34}", "", "DRVTOA", 1, "R0"));
                    else
                    {
                        writeTxDriveAbs(codeLines, "R0", errorLabel);
                    }
                }
            }
            if (WaitUntilDriveReady)
            {
                string busyLabel = cg.GetTempLabelName();
                if (!isExternIo)
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-32}", busyLabel, "JMPNRDY", 1, busyLabel));
                else
                {
                    // The remote wait calls _utils_delay, so the generator's Util_Delay_Used flag
                    // is set here.
                    cg.Util_Delay_Used = true;
                    writeTxGetDriveStatus(codeLines, errorLabel, busyLabel);
                    // R0 holds bit 24 of the status word. The loop returns to busyLabel while it
                    // is nonzero and falls through once it reads 0.
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-32}", "", "CMPI.L", "R0", "0"));
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2,-32}", "", "JMPNEQ ", busyLabel));
                }
            }
            // The epilogue leaves _comm_error at 0 when every send passes, and at 1 when any
            // JMPNEQ reached errorLabel. The error line falls straight through into the store at
            // exitLabel.
            if (isExternIo)
            {
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R0, 0"));
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JUMP", exitLabel));
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", errorLabel, "MOVI.L", "R0, 1"));
                codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", exitLabel, "ST.L", "_comm_error, R0"));
            }

            return codeLines.ToArray();
        }
        /// <summary>
        /// render the element
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pos"></param>
        public override void Render(System.Drawing.Graphics g, Point pos)
        {
            // The height grows to 90 when the current line is shown. Size therefore changes on
            // render, and GetSize reports the size of the last render.
            if (SetDriveCurrentEnable)
            {
                Size = new Size(140, 90);
            }
            else
                Size = new Size(140, 80);
            // pos is the element's top centre, and shifting it by half the width makes Location
            // the top-left corner. With pos.X = 300 and width 140, Location.X becomes 230.
            pos.X -= (Size.Width / 2);



            Location = pos;
            // Without a Graphics object only Size and Location are updated, so layout can run
            // without drawing anything.
            if (g == null)
                return;
            GraphicsPath path = GraphRenderer.CreateRoundedRectangle(Size, Location);
            Brush back = new SolidBrush(Color.LightGray);
            g.FillPath(back, path);
            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);

            g.DrawPath(pen, path);

            Font f = new Font("Verdana", 8);

            Point textpos = new Point();
            string lineText = "";
            // Absolute moves show no direction, because WriteCode ignores Direction for them.
            if (_isPosAbsolut.Value)
            {
                lineText = "Dir: Absolut";
            }
            else
            {
                if (Direction == enDirection.Left)
                    lineText = "Dir: Links";
                else
                    lineText = "Dir: Rechts";
            }
            textpos.X = pos.X + 8;
            textpos.Y = pos.Y + 3;
            // Three icons sit 30 pixels apart in the top row. The loop icon is always drawn; the
            // wait and reference icons switch between enabled and disabled images.
            g.DrawImage(Properties.Resources.LoopTrans, textpos);


            if (WaitUntilDriveReady)
                g.DrawImage(Properties.Resources.hourglassTrans_20_20, textpos.X + 30, textpos.Y);
            else
                g.DrawImage(Properties.Resources.hourglassDisabledTrans_20_20, textpos.X + 30, textpos.Y);

            if (ModeRefDrive != enReferenceMode.None)
                g.DrawImage(Properties.Resources.RefFahrtTrans_20_20, textpos.X + 60, textpos.Y);
            else
                g.DrawImage(Properties.Resources.RefFahrtTransDisabled_20_20, textpos.X + 60, textpos.Y);

            textpos.Y = pos.Y + 23;
            g.DrawString(lineText, f, Brushes.Black, textpos);
            lineText = "";
            if (NumberOfSteps is ConstantOperand)
            {
                // The value comes second in the format. A constant 400 reads "Steps: 400" on a
                // relative move and "Pos: 400" on an absolute one.
                lineText = string.Format("{1}: {0}", (NumberOfSteps as ConstantOperand).Value, (IsPosAbsolut ? "Pos" : "Steps"));
            }
            else if (NumberOfSteps is VariableOperand)
            {
                lineText = string.Format("{1}: {0}", NumberOfSteps.SymbolName, (IsPosAbsolut ? "Pos" : "Steps"));
            }
            else
            {
                lineText = "Steps: 0";
            }
            // Line spacing is the height of a sample string plus 2 pixels.
            SizeF szf = g.MeasureString("Test", f);
            textpos.Y += (int)szf.Height + 2;
            g.DrawString(lineText, f, Brushes.Black, textpos);
            lineText = "";
            if (DriveFrequency is ConstantOperand)
            {
                lineText = string.Format("Freq: {0}", (DriveFrequency as ConstantOperand).Value);
            }
            else if (DriveFrequency is VariableOperand)
            {
                lineText = string.Format("Freq: {0}", DriveFrequency.SymbolName);
            }
            else
                lineText = "Freq: 0";
            textpos.Y += (int)szf.Height + 2;
            g.DrawString(lineText, f, Brushes.Black, textpos);
            if (SetDriveCurrentEnable)
            {
                // The current line shows SymbolName for both operand kinds and adds % only for
                // constants.
                lineText = string.Format("I: {0}", DriveCurrent.SymbolName);
                if (DriveCurrent is ConstantOperand)
                    lineText += "%";
                textpos.Y += (int)szf.Height + 2;
                g.DrawString(lineText, f, Brushes.Black, textpos);

            }
            // The 8-point font is disposed before the 7-point font used for the device name and
            // comment replaces it.
            f.Dispose();
            f = new Font("Verdana", 7);
            string name = "";
            if (SelectedDevice != null && SelectedDevice.Name != null)
                name = SelectedDevice.Name;
            szf = g.MeasureString(name, f);
            // The device name is right-aligned to the element's right edge and placed 12 pixels
            // above its bottom edge. An element without a device draws an empty string there.
            textpos.X = pos.X + Size.Width - (int)szf.Width;
            textpos.Y = pos.Y + Size.Height - 12;
            g.DrawString(name, f, Brushes.Red, textpos);

            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, f, Location, Size);

            }
            // The GDI objects created in this call are disposed here, and the base rendering runs
            // last.
            f.Dispose();
            pen.Dispose();
            back.Dispose();
            path.Dispose();
            base.Render(g, pos);
        }

        /// <summary>
        /// Return this element
        /// </summary>
        /// <param name="position">the position</param>
        /// <returns></returns>
        public override object GetElement(Point position)
        {
            // Adds nothing to the base lookup.
            return base.GetElement(position);
        }
        /// <summary>
        /// save the properties to xml
        /// </summary>
        /// <param name="writer"></param>
        public override void SaveToXml(XmlWriter writer)
        {
            // Booleans and enums are written with ToString, which yields the text LoadFromXml
            // parses back with TryParse.
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "drive");
            writer.WriteElementString("description", Description);
            // The device is stored only by name, and the element is left out when no device is
            // selected. ProjektLoadComplete resolves the name again after loading.
            if (SelectedDevice != null)
                writer.WriteElementString("devname", SelectedDevice.Name);
            writer.WriteElementString("channel", SelectedChannel.ToString());
            writer.WriteElementString("direction", Direction.ToString());
            writer.WriteElementString("waitready", WaitUntilDriveReady.ToString());
            writer.WriteElementString("refmode", ModeRefDrive.ToString());
            writer.WriteElementString("curenable", SetDriveCurrentEnable.ToString());
            writer.WriteElementString("posabs", IsPosAbsolut.ToString());
            // The three operand containers are always written, and stay empty when their operand
            // is null.
            writer.WriteStartElement("numsteps");
            if (NumberOfSteps != null)
                NumberOfSteps.WriteToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("drivefreq");
            if (DriveFrequency != null)
                DriveFrequency.WriteToXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("drivecurrent");
            if (DriveCurrent != null)
                DriveCurrent.WriteToXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        /// <summary>
        /// load the properties from xml
        /// </summary>
        /// <param name="node"></param>
        public override void LoadFromXml(XmlNode node)
        {
            // Every child element is optional. A missing one, or text that TryParse rejects,
            // leaves the current value in place.
            if (node != null)
            {
                XmlElement element = node["description"];
                if (element != null)
                {
                    Description = element.InnerText;
                }
                element = node["direction"];
                if (element != null)
                {
                    enDirection dir;
                    if (Enum.TryParse<enDirection>(element.InnerText, out dir))
                        Direction = dir;
                }
                element = node["waitready"];
                if (element != null)
                {
                    bool val;
                    if (bool.TryParse(element.InnerText, out val))
                        WaitUntilDriveReady = val;
                }
                element = node["posabs"];
                if (element != null)
                {
                    bool val;
                    if (bool.TryParse(element.InnerText, out val))
                        IsPosAbsolut = val;
                }
                element = node["refmode"];
                if (element != null)
                {
                    enReferenceMode refmode;
                    if (Enum.TryParse<enReferenceMode>(element.InnerText, out refmode))
                        ModeRefDrive = refmode;
                }
                element = node["curenable"];
                if (element != null)
                {
                    bool val;
                    if (bool.TryParse(element.InnerText, out val))
                        SetDriveCurrentEnable = val;
                }
                // A plain number under drvcur becomes a constant current. A drivecurrent node read
                // further down replaces it.
                element = node["drvcur"];
                if (element != null)
                {
                    uint val;
                    if (uint.TryParse(element.InnerText, out val))
                    {
                        DriveCurrent = new ConstantOperand();
                        (DriveCurrent as ConstantOperand).Value = val;
                    }
                }
                XmlNode oper = node["numsteps"];
                if (oper != null)
                {
                    // optype picks a new operand instance. A missing or unknown optype keeps the
                    // existing operand and reads the node into it.
                    element = oper["optype"];
                    if (element != null)
                    {
                        switch (element.InnerText)
                        {
                            case "variable":
                                NumberOfSteps = new VariableOperand();
                                break;
                            case "constant":
                                NumberOfSteps = new ConstantOperand();
                                break;
                        }
                    }
                    if (NumberOfSteps != null)
                        NumberOfSteps.ReadFromXmlNode(oper);
                }
                oper = node["drivefreq"];
                if (oper != null)
                {
                    element = oper["optype"];
                    if (element != null)
                    {
                        switch (element.InnerText)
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
                        DriveFrequency.ReadFromXmlNode(oper);
                }
                oper = node["drivecurrent"];
                if (oper != null)
                {
                    element = oper["optype"];
                    if (element != null)
                    {
                        switch (element.InnerText)
                        {
                            case "variable":
                                DriveCurrent = new VariableOperand();
                                break;
                            case "constant":
                                DriveCurrent = new ConstantOperand();
                                break;
                        }
                    }
                    if (DriveCurrent != null)
                        DriveCurrent.ReadFromXmlNode(oper);
                }

                XmlElement name = node["devname"];
                if (name != null)
                {
                    // Only the name is known here, so the device is set to a placeholder carrying
                    // just that name. The setter already recomputes isExternIo by comparing names.
                    SmartStepDeviceInfo dev = new SmartStepDeviceInfo();
                    dev.Name = name.InnerText;
                    SelectedDevice = dev;
                }
                element = node["channel"];
                if (element != null)
                {
                    // Unlike the fields above, this uses Int32.Parse, which throws FormatException
                    // on non-numeric text.
                    _selectedChannel.Value = Int32.Parse(element.InnerText);
                }


            }
        }
        /// <summary>
        /// Measure the element size
        /// </summary>
        /// <param name="g"></param>
        /// <param name="side">flag if want the size left or right draw path</param>
        /// <returns></returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // Example with width 140 and a description: All gives 250, Left gives 70 and Right
            // gives 180. Without a description, All gives 140 and Right gives 70. The height
            // follows Size, so it is 80 or 90.
            int commentWidth = 110;
            int width = Size.Width;
            switch (side)
            {
                case enPathWidthSide.All:
                    if (Description != "")
                        width += commentWidth;
                    break;
                case enPathWidthSide.Left:
                    width /= 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "")
                        width = width / 2 + commentWidth;
                    else
                        width /= 2;
                    break;
            }
            return new Size(width, Size.Height);
        }

        /// <summary>
        /// Once the whole project is loaded, replaces the device with the list entry of the same
        /// name. Without a selected device it takes the first entry; with no board listed it stays
        /// without one.
        /// </summary>
        public override void ProjektLoadComplete()
        {
            // Devices is refreshed first so that the lookup sees the designer's list as it stands
            // after loading.
            getDeviceInfoList();
            if (this.SelectedDevice != null && this.SelectedDevice.Name != null)
            {

                // Each match reassigns SelectedDevice, so if several entries share the name, the
                // last one wins. When none matches, the name-only placeholder stays.
                foreach (SmartStepDeviceInfo info in Devices)
                {
                    if (info.Name == SelectedDevice.Name)
                        SelectedDevice = info;
                }
            }
            else if (Devices != null && Devices.Count > 0)
            {
                // This assignment also runs setExternIoFlag against the host device.
                SelectedDevice = Devices[0];
            }
        }


    }
}
