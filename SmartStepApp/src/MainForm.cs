/*
 * Hosts the graphical designer next to the connection to a SmartStep board on USB, and wires the
 * two together. The constructor connects the designer's message output to the message list and
 * hands it a delegate that returns the shared device list. It then sets up an empty project and
 * subscribes to connection changes, while OnLoad and OnFormClosed start and stop the connection. A
 * connection change rebuilds the device list from the reported board. The menu handlers load and
 * save the project as XML, compile it, switch the compile mode and route undo and redo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DiagramLib;
using SmartStepLib;

namespace SmartStepApp
{
    /// <summary>
    /// Hauptfenster: verbindet den Designer mit der Steuerung am USB
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Started in OnLoad and stopped in OnFormClosed; its connection event is subscribed in the
        /// constructor.
        /// </summary>
        private SmartStep smartStep = new SmartStep();
        /// <summary>
        /// This same instance is returned by GetDevices, so the designer sees later changes; it
        /// holds the connected host only, and is empty while no board is connected.
        /// </summary>
        private List<SmartStepDeviceInfo> devices = new List<SmartStepDeviceInfo>();

        public MainForm()
        {
            InitializeComponent();
            graphicDesigner1.OnMessageOut += new GraphicDesigner.Print(graphicDesigner1_OnMessageOut);
            graphicDesigner1.GetDevices = new delegateGetDevices(GetDevices);
            graphicDesigner1.FillDiagramToolBox();
            graphicDesigner1.CreateNewProject();
            // Brings the check marks and the diagram in line with the mode already held in the
            // static GraphicDesigner.CompileMode.
            SetCompileMode(GraphicDesigner.CompileMode);
            smartStep.OnConnectionStateChanged += new SmartStep.connectionChangedDelegate(smartStep_OnConnectionStateChanged);
        }

        private List<SmartStepDeviceInfo> GetDevices()
        {
            return devices;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // By OnLoad the window handle exists, which the BeginInvoke in
            // smartStep_OnConnectionStateChanged needs.
            smartStep.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            smartStep.Stop();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Receives the board that is now connected, or null when the connection is gone.
        /// </summary>
        private void smartStep_OnConnectionStateChanged(USBDeviceInfo usbDeviceInfo)
        {
            // The event may arrive on another thread; the call is posted again to the UI thread
            // with the same argument, so the list shared with the designer and the status label
            // change only there.
            if (InvokeRequired)
            {
                BeginInvoke(new SmartStep.connectionChangedDelegate(smartStep_OnConnectionStateChanged), usbDeviceInfo);
                return;
            }
            // Cleared before the null check, so a disconnect leaves the list empty.
            devices.Clear();
            if (usbDeviceInfo == null)
            {
                toolStripStatusLabelConnection.Text = "Nicht verbunden";
                return;
            }
            SmartStepDeviceInfo host = new SmartStepDeviceInfo();
            host.Name = usbDeviceInfo.DeviceName;
            host.Address = usbDeviceInfo.BoardAddress;
            // With no BoardID the board counts as HPLP, as it does for SMARTSTEP_1K; any other
            // ident gives BackPack.
            if (smartStep.BoardID != null && smartStep.BoardID.BoardIdent != enBoardIdent.SMARTSTEP_1K)
                host.BoardType = enBoardType.SmartStep_BackPack;
            else
                host.BoardType = enBoardType.SmartStep_HPLP;
            devices.Add(host);
            // Set only on connect; after a disconnect the designer keeps the last host.
            graphicDesigner1.HostDevice = host;
            toolStripStatusLabelConnection.Text = "Verbunden: " + host.Name;
        }

        /// <summary>
        /// The icon is ignored; each message is appended in its colour and scrolled into view.
        /// </summary>
        private void graphicDesigner1_OnMessageOut(string message, Color textColor, enMessageIcon messageIcon)
        {
            ListViewItem item = listViewMessages.Items.Add(message);
            item.ForeColor = textColor;
            item.EnsureVisible();
        }

        /// <summary>
        /// CompileMode is static, so the choice is shared rather than kept per designer; exactly
        /// one of the three menu items ends up checked.
        /// </summary>
        private void SetCompileMode(enCompileMode mode)
        {
            GraphicDesigner.CompileMode = mode;
            debugToolStripMenuItem.Checked = mode == enCompileMode.Debug;
            releaseToolStripMenuItem.Checked = mode == enCompileMode.Release;
            fpgaToolStripMenuItem.Checked = mode == enCompileMode.FPGA;
            graphicDesigner1.RefreshDiagram();
        }

        #region Event Handler
        private void neuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphicDesigner1.CreateNewProject();
        }

        private void öffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A cancelled dialog or an empty name leaves the current project unchanged.
            if (openFileDialog1.ShowDialog() != DialogResult.OK || openFileDialog1.FileName == "")
                return;
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources named in the file are not fetched while
            // loading.
            doc.XmlResolver = null;
            try
            {
                // A file that cannot be read or parsed is reported, and the current project stays
                // open.
                doc.Load(openFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // ProjectLoadComplete is called only after the whole root element has been passed to
            // LoadProject.
            graphicDesigner1.LoadProject(doc.DocumentElement);
            graphicDesigner1.ProjectLoadComplete();
        }

        private void speichernToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() != DialogResult.OK || saveFileDialog1.FileName == "")
                return;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            try
            {
                // Disposing the writer closes the file; errors from opening it or from SaveProject
                // are shown in a message box.
                using (XmlWriter writer = XmlWriter.Create(saveFileDialog1.FileName, settings))
                {
                    graphicDesigner1.SaveProject(writer);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void kompilierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialogCompile.ShowDialog() != DialogResult.OK || saveFileDialogCompile.FileName == "")
                return;
            // Cleared first, so the list shows only the output of this compile.
            listViewMessages.Items.Clear();
            graphicDesigner1.Compile(saveFileDialogCompile.FileName, GraphicDesigner.CompileMode);
        }

        private void debugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetCompileMode(enCompileMode.Debug);
        }

        private void releaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetCompileMode(enCompileMode.Release);
        }

        private void fpgaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetCompileMode(enCompileMode.FPGA);
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void rückgängigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A source editor tab keeps its own undo history; on every other tab the step is taken
            // from the global DejaVu history, and only if it has one.
            SourceEditorTabPage sourcePage = graphicDesigner1.GetSelectedTabPage() as SourceEditorTabPage;
            if (sourcePage != null)
                sourcePage.Undo();
            else if (DejaVu.UndoRedoManager.CanUndo)
                DejaVu.UndoRedoManager.Undo();
        }

        private void wiederholenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same routing as undo: a source editor redoes its own text, and other tabs redo from
            // the DejaVu history when a step is there.
            SourceEditorTabPage sourcePage = graphicDesigner1.GetSelectedTabPage() as SourceEditorTabPage;
            if (sourcePage != null)
                sourcePage.Redo();
            else if (DejaVu.UndoRedoManager.CanRedo)
                DejaVu.UndoRedoManager.Redo();
        }

        private void neuesDiagrammToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphicDesigner1.NewMacroTabPage();
        }

        private void neuerQuelltextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphicDesigner1.NewSourceEditorTabPage();
        }

        private void neuesZustandsdiagrammToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphicDesigner1.NewStateDiagramTabPage();
        }
        #endregion
    }
}
