/*
 * Tests the I/O operations block through a project round trip and through its dialog. A helper
 * builds three blocks on a designer's main sheet, one each for reading all digital inputs, setting
 * an output from an inverted input, and reading a remote analog input. It saves them and loads
 * them into a second designer. One test checks every loaded property, another checks the assembly
 * that the loaded project compiles to, and a third checks that a cancelled dialog leaves the
 * block's constant unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DiagramLib;
using DiagramLib.Dialoge;
using Xunit;
using static DiagramLib.Tests.DesignerHelpers;

namespace DiagramLib.Tests
{
    /// <summary>
    /// The I/O block as the program uses it: set through its properties on a designer sheet,
    /// saved and loaded with the project, and compiled by the designer.
    /// </summary>
    [Collection("UndoRedoManager")]
    public class IoOperationsTests
    {
        /// <summary>
        /// Host at address 1 and remote at address 5. The remote's address shows up in the compiled
        /// TXREQ.
        /// </summary>
        private static readonly SmartStepDeviceInfo host = new SmartStepDeviceInfo { Name = "Host", Address = 1 };
        private static readonly SmartStepDeviceInfo remote = new SmartStepDeviceInfo { Name = "Remote", Address = 5 };

        private static VariableOperand variable(string name)
        {
            VariableOperand v = new VariableOperand();
            v.SymbolName = name;
            return v;
        }

        /// <summary>
        /// One block per function on the main sheet, saved and loaded into a second designer.
        /// </summary>
        private static GraphicDesigner saveAndLoadThreeBlocks()
        {
            // Device order is host, then remote, so GetDevices()[1] below is the remote board.
            GraphicDesigner gd = NewDesigner(host, remote);
            gd.CreateNewProject();
            DiagramPanel panel = MainPanel(gd);
            DiagramPath path = panel.DiagramPaths[0];

            // The three inserts are committed as one undo transaction.
            using (DejaVu.UndoRedoManager.Start("test"))
            {
                DeIoOperations readAll = new DeIoOperations(panel);
                readAll.Function = enOperationFunction.ofReadDigInput;
                readAll.Input = 0;
                readAll.SourceObject = variable("inp");
                readAll.Description = "alle Eingänge";
                path.Insert(1, readAll);

                DeIoOperations led = new DeIoOperations(panel);
                led.Function = enOperationFunction.ofSetDigOutput;
                // Output 127 is the value that the compile test expects to see as OUT 128.
                led.Output = 127;
                DigitalInputOperand in3 = new DigitalInputOperand();
                in3.Input = enDigitalInput.INPUT_3;
                in3.Invert = true;
                in3.SymbolName = "In3";
                led.SourceObject = in3;
                path.Insert(2, led);

                DeIoOperations analog = new DeIoOperations(panel);
                analog.Function = enOperationFunction.ofReadAnalogInput;
                analog.AnaInput = 3;
                analog.SourceObject = variable("ana");
                // The device and the other settings are given before cloning, so the inserted
                // clone carries them.
                analog.SelectedDevice = gd.GetDevices()[1];
                // Only the clone is placed on the sheet, which also tests that Clone copies
                // function, input, operand and device.
                path.Insert(3, (DeIoOperations)analog.Clone());

                DejaVu.UndoRedoManager.Commit();
            }
            return SaveAndLoad(gd);
        }

        [Fact]
        public void SaveAndLoad_KeepsFunctionNumbersOperandAndDevice()
        {
            GraphicDesigner gd = saveAndLoadThreeBlocks();
            // OfType skips the sheet's Start and End, leaving the three blocks in path order.
            List<DeIoOperations> blocks = MainPanel(gd).DiagramPaths[0].Items.OfType<DeIoOperations>().ToList();

            Assert.Equal(3, blocks.Count);
            Assert.Equal(enOperationFunction.ofReadDigInput, blocks[0].Function);
            Assert.Equal(0, blocks[0].Input);
            Assert.Equal("inp", blocks[0].SourceObject.SymbolName);
            Assert.Equal("alle Eingänge", blocks[0].Description);

            Assert.Equal(enOperationFunction.ofSetDigOutput, blocks[1].Function);
            Assert.Equal(127, blocks[1].Output);
            // Assert.IsType returns the typed operand, which lets the input number and the invert
            // flag be checked.
            DigitalInputOperand source = Assert.IsType<DigitalInputOperand>(blocks[1].SourceObject);
            Assert.Equal(enDigitalInput.INPUT_3, source.Input);
            Assert.True(source.Invert);

            Assert.Equal(enOperationFunction.ofReadAnalogInput, blocks[2].Function);
            Assert.Equal(3, blocks[2].AnaInput);
            Assert.Equal("ana", blocks[2].SourceObject.SymbolName);
            // Only the name is saved; the address shows that the live device was swapped in.
            Assert.Equal("Remote", blocks[2].SelectedDevice.Name);
            Assert.Equal(5, blocks[2].SelectedDevice.Address);
        }

        [Fact]
        public void Compile_WritesTheInstructionsOfEachFunction()
        {
            // Compiles the loaded project in Release mode, not the original.
            string text = Compile(saveAndLoadThreeBlocks(), enCompileMode.Release);

            // read all digital inputs into inp
            Assert.Contains(" IN R0, 0 // IoOperation\n ST.L inp, R0\n", text);
            // LED 1 = !In3
            Assert.Contains(" IN R0, 3 // IoOperation\n EORI.L R0, 1\n OUT 128, R0\n", text);
            // analog input 4 of device "Remote" (address 5): request, second long, low half
            Assert.Contains("\n_c_txd_6_1_4 db 6, 1, 4\n", text);
            Assert.Contains(" TXREQ 5, _c_txd_6_1_4 // IoOperation\n", text);
            // The reply is read from the response buffer at offset 1. The two low bytes are
            // swapped into R0, so 0x1234 would come out as 0x3412, and the result is stored to
            // ana.
            Assert.Contains(" MOVI.L R1, RESPBUFF\n ADDI.L R1, 1\n LDIND.L R0, R1\n MOV R1, R0\n SHRI.L R1, 8\n ANDI.L R1, 0xFF\n SHLI.L R0, 8\n ANDI.L R0, 0xFF00\n OR R0, R1\n ST.L ana, R0\n", text);
            // R1 is also stored to _comm_error.
            Assert.Contains(" ST.L _comm_error, R1\n", text);
        }

        /// <summary>
        /// The output's number field changes a constant in place; Cancel must leave the block's
        /// own constant as it was.
        /// </summary>
        [Fact]
        public void CancelledDialog_LeavesTheOutputValueAsItWas()
        {
            using (DropTestHost host = new DropTestHost())
            {
                GraphDesignerTabPage page = (GraphDesignerTabPage)host.Panel.Parent;
                SmartStepDeviceInfo board = new SmartStepDeviceInfo();
                board.Name = "Host";
                // GetDevices is set before the dialog opens, so its device list has an entry.
                page.TheDesigner.GetDevices = () => new List<SmartStepDeviceInfo> { board };
                DiagramPath main = host.Panel.DiagramPaths[0];
                host.Drop(typeof(DeIoOperations), main.Items[1], true);
                DeIoOperations io = Assert.IsType<DeIoOperations>(main.Items[1]);
                io.Function = enOperationFunction.ofSetDigOutput;
                io.SourceObject = new ConstantOperand { Value = 0 };

                // The dialog handler changes the dialog's constant to 1 and then cancels.
                AnswerDialog<DialogIoOperations>(dialog => ((ConstantOperand)dialog.SourceObject).Value = 1, DialogResult.Cancel);
                Assert.Equal(DialogResult.Cancel, io.ShowDialog(page));
                // 0u because the constant's Value is unsigned. It is still 0, so the dialog did
                // not write into the block's own operand.
                Assert.Equal(0u, ((ConstantOperand)io.SourceObject).Value);
            }
        }
    }
}
