using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using DiagramLib;
using DiagramLib.Dialoge;
using Xunit;

namespace DiagramLib.Tests
{
    /// <summary>
    /// The I/O block as the program uses it: set through its properties on a designer sheet,
    /// saved and loaded with the project, and compiled by the designer.
    /// </summary>
    [Collection("UndoRedoManager")]
    public class IoOperationsTests
    {
        private static GraphicDesigner newDesigner()
        {
            SmartStepDeviceInfo host = new SmartStepDeviceInfo();
            host.Name = "Host";
            host.Address = 1;
            SmartStepDeviceInfo remote = new SmartStepDeviceInfo();
            remote.Name = "Remote";
            remote.Address = 5;

            GraphicDesigner gd = new GraphicDesigner();
            gd.HostDevice = host;
            gd.GetDevices = () => new List<SmartStepDeviceInfo> { host, remote };
            return gd;
        }

        private static DiagramPath mainPath(GraphicDesigner gd)
        {
            return (gd.GetTabPages()[0] as DiagramTabPage).GetDiagramPanel().DiagramPaths[0];
        }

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
            GraphicDesigner gd = newDesigner();
            gd.CreateNewProject();
            DiagramPath path = mainPath(gd);
            DiagramPanel panel = (gd.GetTabPages()[0] as DiagramTabPage).GetDiagramPanel();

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
                analog.SelectedDevice = gd.GetDevices()[1];
                path.Insert(3, (DeIoOperations)analog.Clone());

                DejaVu.UndoRedoManager.Commit();
            }

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                gd.SaveProject(writer);
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sb.ToString());

            GraphicDesigner loaded = newDesigner();
            loaded.LoadProject(doc.DocumentElement);
            loaded.ProjectLoadComplete();
            return loaded;
        }

        [Fact]
        public void SaveAndLoad_KeepsFunctionNumbersOperandAndDevice()
        {
            GraphicDesigner gd = saveAndLoadThreeBlocks();
            List<DeIoOperations> blocks = mainPath(gd).Items.OfType<DeIoOperations>().ToList();

            Assert.Equal(3, blocks.Count);
            Assert.Equal(enOperationFunction.ofReadDigInput, blocks[0].Function);
            Assert.Equal(0, blocks[0].Input);
            Assert.Equal("inp", blocks[0].SourceObject.SymbolName);
            Assert.Equal("alle Eingänge", blocks[0].Description);

            Assert.Equal(enOperationFunction.ofSetDigOutput, blocks[1].Function);
            Assert.Equal(127, blocks[1].Output);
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
            GraphicDesigner gd = saveAndLoadThreeBlocks();
            string file = Path.GetTempFileName();
            try
            {
                Assert.Equal(CodeGenerator.enCGErrorCodes.CG_NO_ERROR, gd.Compile(file, enCompileMode.Release));
                // Column padding is not under test: runs of blanks become one.
                string[] code = File.ReadAllLines(file).Select(l => Regex.Replace(l.Trim(), @"\s+", " ")).ToArray();
                string text = string.Join("\n", code);

                // read all digital inputs into inp
                Assert.Contains("IN R0, 0 // IoOperation\nST.L inp, R0", text);
                // LED 1 = !In3
                Assert.Contains("IN R0, 3 // IoOperation\nEORI.L R0, 1\nOUT 128, R0", text);
                // analog input 4 of device "Remote" (address 5): request, second long, low half
                Assert.Contains("_c_txd_6_1_4 db 6, 1, 4", code);
                Assert.Contains("TXREQ 5, _c_txd_6_1_4 // IoOperation", text);
                Assert.Contains("MOVI.L R1, RESPBUFF\nADDI.L R1, 1\nLDIND.L R0, R1\nMOV R1, R0\nSHRI.L R1, 8\nANDI.L R1, 0xFF\nSHLI.L R0, 8\nANDI.L R0, 0xFF00\nOR R0, R1\nST.L ana, R0", text);
                Assert.Contains("ST.L _comm_error, R1", text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The designer reads its tab images and the toolbox icons from the resources, and the
        /// sheet draws the logo and the block icons.
        /// </summary>
        [Fact]
        public void Designer_OpensAndDrawsWithItsResources()
        {
            GraphicDesigner gd = newDesigner();
            gd.FillDiagramToolBox();
            gd.CreateNewProject();
            DiagramPanel panel = (gd.GetTabPages()[0] as DiagramTabPage).GetDiagramPanel();
            panel.Size = new Size(400, 300);
            using (Bitmap bmp = new Bitmap(400, 300))
            {
                panel.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 300));
            }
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
                page.TheDesigner.GetDevices = () => new List<SmartStepDeviceInfo> { board };
                DiagramPath main = host.Panel.DiagramPaths[0];
                host.Drop(typeof(DeIoOperations), main.Items[1], true);
                DeIoOperations io = Assert.IsType<DeIoOperations>(main.Items[1]);
                io.Function = enOperationFunction.ofSetDigOutput;
                io.SourceObject = new ConstantOperand { Value = 0 };

                EventHandler edit = null;
                edit = (s, e) =>
                {
                    DialogIoOperations dialog = Application.OpenForms.OfType<DialogIoOperations>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    Application.Idle -= edit;
                    ((ConstantOperand)dialog.SourceObject).Value = 1;
                    dialog.DialogResult = DialogResult.Cancel;
                };
                Application.Idle += edit;

                Assert.Equal(DialogResult.Cancel, io.ShowDialog(page));
                Assert.Equal(0u, ((ConstantOperand)io.SourceObject).Value);
            }
        }
    }
}
