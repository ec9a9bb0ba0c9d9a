/*
 * Hosts a project of sheets as tab pages beside an element toolbox. Sheets are read either from a
 * file whose project root holds sheet elements and globalvars, or from an embedded node with
 * sheets and globalvars children; each sheet's sheettype picks the page class, which is added to
 * tabControl1 and then filled from its node. GlobalVariableList is state shared by these paths:
 * ClearProject resets it to _comm_error, loading appends to it, saving leaves _comm_error out, and
 * Compile copies it before adding state diagram variables. Each load commits one DejaVu undo step
 * and then clears the history.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace DiagramLib
{
    public partial class GraphicDesigner : UserControl
    {
        /// <summary>
        /// Same parameter list as CodeGenerator.Print, so cg_OnMessageOut can serve as a handler
        /// for the generator and then raise this event.
        /// </summary>
        public delegate void Print(string message, Color textColor, enMessageIcon messageIcon);

        /// <summary>
        /// Raised for each message the code generator emits during Compile and for a failure while
        /// writing the output; with no subscriber the messages are dropped.
        /// </summary>
        public event Print OnMessageOut;

        public delegateGetDevices GetDevices;

        /// <summary>
        /// Static, so one value is shared by every GraphicDesigner instance; Compile uses its own
        /// compMode parameter rather than this value.
        /// </summary>
        private static enCompileMode _compileMode;

        /// <summary>
        /// Public and mutable; after ClearProject it holds exactly one entry, _comm_error, and
        /// loading appends the saved globals after it.
        /// </summary>
        public List<VariableOperand> GlobalVariableList = new List<VariableOperand>();

        /// <summary>
        /// Static, so copied elements are shared by all designer instances.
        /// </summary>
        public static List<DiagramElement> copyPasteBuffer = new List<DiagramElement>();

        private SmartStepDeviceInfo _hostDevice = null;


        public GraphicDesigner()
        {
            // Must run before ClearProject, which works on the tabControl1 that
            // InitializeComponent creates.
            InitializeComponent();
            // Starts with no sheets; the global variable list is seeded with _comm_error.
            ClearProject();
        }

        public static enCompileMode CompileMode
        {
            get
            {
                return _compileMode;
            }
            set
            {
                _compileMode = value;
            }
        }

        public SmartStepDeviceInfo HostDevice
        {
            get
            {
                return _hostDevice;
            }
            set
            {
                _hostDevice = value;
            }
        }

        public void RefreshDiagram()
        {
            // With no selection, or a selected page that is not a DiagramTabPage, nothing is
            // repainted.
            if (tabControl1.SelectedTab != null)
            {
                if (tabControl1.SelectedTab is DiagramTabPage)
                {
                    DiagramTabPage diagramTabPage = tabControl1.SelectedTab as DiagramTabPage;
                    diagramTabPage.GetDiagramPanel().Invalidate();
                }
            }
        }

        public void ProjectLoadComplete()
        {
            // Each loop of this form casts every page to GraphDesignerTabPage, so a page of any
            // other type in tabControl1 throws InvalidCastException; only DiagramTabPage pages
            // receive the notice here.
            foreach (GraphDesignerTabPage tp in tabControl1.TabPages)
            {
                if (tp is DiagramTabPage)
                {
                    (tp as DiagramTabPage).ProjectLoadComplete();
                }
            }
        }

        /// <summary>
        /// Registers each element type with its bitmap, German description and display name.
        /// AddToolboxItem creates a tab when its name first appears, so the tabs come in the order
        /// Ablauf, Funktionen, Sonstiges, I2C LCD, and items inside a tab follow call order.
        /// </summary>
        public void FillDiagramToolBox()
        {
            // Set before the first AddToolboxItem call creates any tab.
            demoToolbox2.CreateGeneralCategory = false;

            System.Drawing.Design.ToolboxItem di;

            di = new System.Drawing.Design.ToolboxItem(typeof(DeMacro));
            di.Bitmap = Properties.Resources.T_Makro2;
            di.Description = "Unterprogrammaufruf (Diagramm oder Quelltext)";
            di.DisplayName = "Unterprogrammaufruf";
            demoToolbox2.AddToolboxItem(di, "Ablauf");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeDelay));
            di.Bitmap = Properties.Resources.T_delay2;
            di.Description = "Programmverzögerung in Millisekunden. Es wird Timer1 verwendet.";
            di.DisplayName = "Programmverzögerung";
            demoToolbox2.AddToolboxItem(di, "Ablauf");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeLoopStart));
            di.Bitmap = Properties.Resources.T_Loop2;
            di.Description = "Programmschleife. Endlos, Zählschleife oder Abbruch durch Ausdruck";
            di.DisplayName = "Programmschleife";
            demoToolbox2.AddToolboxItem(di, "Ablauf");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeSetVar));
            di.Bitmap = Properties.Resources.T_Variable;
            di.Description = "Variable oder Timer setzen";
            di.DisplayName = "Variable setzen";
            demoToolbox2.AddToolboxItem(di, "Funktionen");

            // Although the Funktionen tab exists by now, this item goes to Ablauf and lands there
            // after the loop item.
            di = new System.Drawing.Design.ToolboxItem(typeof(DeDecisionS));
            di.Bitmap = Properties.Resources.T_Decision3;
            di.Description = "Programmverzweigung Aufgrund eines Ausdrucks";
            di.DisplayName = "Verzweigung";
            demoToolbox2.AddToolboxItem(di, "Ablauf");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeDrive));
            di.Bitmap = Properties.Resources.T_drive;
            di.Description = "Motor fahren / Referenzfahrt";
            di.DisplayName = "Antrieb";
            demoToolbox2.AddToolboxItem(di, "Funktionen");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeDrivePara));
            di.Bitmap = Properties.Resources.T_drivePara;
            di.Description = "Drive-Parameter";
            di.DisplayName = "Antrieb Parameter";
            demoToolbox2.AddToolboxItem(di, "Funktionen");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeWaitFor));
            di.Bitmap = Properties.Resources.T_WartenAuf;
            di.Description = "Auf Ereignis warten";
            di.DisplayName = "Warten auf";
            demoToolbox2.AddToolboxItem(di, "Funktionen");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeMathLogic));
            di.Bitmap = Properties.Resources.T_f_von_x;
            di.Description = "Arithmetik/Logik";
            di.DisplayName = "Arithmetik/Logik";
            demoToolbox2.AddToolboxItem(di, "Funktionen");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeIoOperations));
            di.Bitmap = Properties.Resources.T_iooperation;
            di.Description = "I/O Operationen";
            di.DisplayName = "I/O Operationen";
            demoToolbox2.AddToolboxItem(di, "Funktionen");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeDebugOut));
            di.Bitmap = Properties.Resources.Debug;
            di.Description = "Debug-Ausgabe";
            di.DisplayName = "Debug";
            demoToolbox2.AddToolboxItem(di, "Funktionen");

            // A text field type from AdditionalControls, and the only item in the Sonstiges tab.
            di = new System.Drawing.Design.ToolboxItem(typeof(AdditionalControls.PanelTextBox));
            di.Bitmap = Properties.Resources.Notepad_16x16;
            di.Description = "Textfeld";
            di.DisplayName = "Textfeld";
            demoToolbox2.AddToolboxItem(di, "Sonstiges");


            di = new System.Drawing.Design.ToolboxItem(typeof(DeLcdInit));
            di.Bitmap = Properties.Resources.LCD_Init;
            di.Description = "LCD initialisieren";
            di.DisplayName = "LCD initialisieren";
            demoToolbox2.AddToolboxItem(di, "I2C LCD");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeLcdClear));
            di.Bitmap = Properties.Resources.LCD_Clear;
            di.Description = "LCD löschen";
            di.DisplayName = "LCD löschen";
            demoToolbox2.AddToolboxItem(di, "I2C LCD");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeLcdXY));
            di.Bitmap = Properties.Resources.LCD_XY;
            di.Description = "LCD Cursorposition setzen";
            di.DisplayName = "LCD Cursorposition";
            demoToolbox2.AddToolboxItem(di, "I2C LCD");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeLcdOut));
            di.Bitmap = Properties.Resources.LCD_Number;
            di.Description = "LCD-Ausgabe";
            di.DisplayName = "LCD Wert ausgeben";
            demoToolbox2.AddToolboxItem(di, "I2C LCD");

            di = new System.Drawing.Design.ToolboxItem(typeof(DeLcdStrOut));
            di.Bitmap = Properties.Resources.LCD_Text;
            di.Description = "LCD-Textausgabe";
            di.DisplayName = "LCD Text ausgeben";
            demoToolbox2.AddToolboxItem(di, "I2C LCD");
        }

        public void NewMacroTabPage()
        {
            // The default name gets a numeric suffix when another page already uses it; see
            // CreateUniqueName.
            string uniqueName = CreateUniqueName("Neues Diagramm", GetTabPageNames());

            // New pages pass true as the first argument, while pages built by loading or by
            // CreateNewProject pass false.
            DiagramTabPage dp = new DiagramTabPage(true, this);
            dp.SetTabText(uniqueName);
            tabControl1.TabPages.Add(dp);
        }

        public void NewSourceEditorTabPage()
        {
            string uniqueName = CreateUniqueName("Neuer Quelltext", GetTabPageNames());

            SourceEditorTabPage sp = new SourceEditorTabPage(true, this);
            sp.SetTabText(uniqueName);
            tabControl1.TabPages.Add(sp);
        }

        public void NewStateDiagramTabPage()
        {
            string uniqueName = CreateUniqueName("Neues Zustandsdiagramm", GetTabPageNames());

            DiagramLib.StateDiagram.StateDiagramTabPage sdp = new DiagramLib.StateDiagram.StateDiagramTabPage(true, this);
            sdp.SetTabText(uniqueName);
            tabControl1.TabPages.Add(sdp);
        }

        public void UpdateAfterLoadReady()
        {

        }

        /// <summary>
        /// The sheets and the global variables are removed; the list starts again with
        /// _comm_error only.
        /// </summary>
        public void ClearProject()
        {
            // No selected sheet while the sheets are removed: Mono's tab control would look one up.
            tabControl1.SelectedIndex = -1;
            tabControl1.TabPages.Clear();
            GlobalVariableList.Clear();
            // _comm_error is added again on every clear as UNSIGNED_32, so the list is never empty
            // after this; saveGlobalVariables skips it by name, so it is never written to XML.
            VariableOperand commError = new VariableOperand();
            commError.SymbolName = "_comm_error";
            commError.VarType = enVariableType.UNSIGNED_32;
            GlobalVariableList.Add(commError);
        }

        /// <summary>
        /// Clears the project and adds a single DiagramTabPage inside an invisible undo step.
        /// </summary>
        public void CreateNewProject()
        {
            using (DejaVu.UndoRedoManager.StartInvisible("Neues Diagramm"))
            {
                ClearProject();
                tabControl1.TabPages.Add(new DiagramTabPage(false, this));
                DejaVu.UndoRedoManager.Commit();
            }
            // Clearing after the using block drops the committed step too, so the new project
            // cannot be undone back to the old one.
            DejaVu.UndoRedoManager.ClearHistory();
        }

        public void LoadProject(string filename)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as a referenced DTD or
            // external entities.
            doc.XmlResolver = null;
            try
            {
                // Parsing comes before ClearProject, so a missing or malformed file throws while
                // the current project is still intact.
                doc.Load(filename);

                XmlElement project = doc.DocumentElement;

                ClearProject();

                using (DejaVu.UndoRedoManager.Start("load"))
                {
                    // Only direct children named sheet are read here; globalvars is read after the
                    // undo step, by loadGlobalVariables.
                    foreach (XmlNode node in project)
                    {
                        if (node.Name == "sheet")
                        {
                            // A sheet without a sheettype child is skipped, just like an unknown
                            // type.
                            XmlElement sheetType = node["sheettype"];
                            if (sheetType != null)
                            {
                                // Unknown sheet types are skipped without notice.
                                switch (sheetType.InnerText)
                                {
                                    case "diagram":
                                        DiagramTabPage diagramTabPage = new DiagramTabPage(false, this);
                                        // Each page is added to tabControl1 before it loads its
                                        // content from the node.
                                        tabControl1.TabPages.Add(diagramTabPage);
                                        diagramTabPage.LoadFromXmlNode(node);
                                        break;
                                    case "source":
                                        SourceEditorTabPage sourceTabPage = new SourceEditorTabPage(false, this);
                                        tabControl1.TabPages.Add(sourceTabPage);
                                        sourceTabPage.LoadFromXmlNode(node);
                                        break;
                                    case "statediagram":
                                        DiagramLib.StateDiagram.StateDiagramTabPage sDiagramTabPage = new DiagramLib.StateDiagram.StateDiagramTabPage(false, this);
                                        tabControl1.TabPages.Add(sDiagramTabPage);
                                        sDiagramTabPage.LoadFromXmlNode(node);
                                        break;
                                }
                            }
                        }
                    }
                    DejaVu.UndoRedoManager.Commit();
                }
                // The load step is committed and then removed from history, so loading cannot be
                // undone.
                DejaVu.UndoRedoManager.ClearHistory();
                // Runs after all sheets are built; if it throws, the sheets stay loaded and only
                // the message box reports it.
                loadGlobalVariables(project);
            }
            catch (Exception ex)
            {
                // Any failure after ClearProject leaves the project in the state it had reached,
                // cleared and possibly partly filled.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Embedded format: sheets sit under "sheets" and globals under "globalvars". The file
        /// format keeps both directly under its "project" root.
        /// </summary>
        public void LoadProject(XmlNode graphDesignerNode)
        {
            try
            {
                // Unlike the file overload, the project is cleared before the node is read at all.
                ClearProject();

                XmlNode sheets = graphDesignerNode["sheets"];
                // Without a sheets child no undo step is opened, but history is still cleared and
                // globals are still read.
                if (sheets != null)
                {
                    using (DejaVu.UndoRedoManager.Start("load"))
                    {
                        foreach (XmlNode node in sheets)
                        {
                            if (node.Name == "sheet")
                            {
                                XmlElement sheetType = node["sheettype"];
                                if (sheetType != null)
                                {
                                    switch (sheetType.InnerText)
                                    {
                                        case "diagram":
                                            DiagramTabPage diagramTabPage = new DiagramTabPage(false, this);
                                            tabControl1.TabPages.Add(diagramTabPage);
                                            diagramTabPage.LoadFromXmlNode(node);
                                            break;
                                        case "source":
                                            SourceEditorTabPage sourceTabPage = new SourceEditorTabPage(false, this);
                                            tabControl1.TabPages.Add(sourceTabPage);
                                            sourceTabPage.LoadFromXmlNode(node);
                                            break;
                                        case "statediagram":
                                            DiagramLib.StateDiagram.StateDiagramTabPage sDiagramTabPage = new DiagramLib.StateDiagram.StateDiagramTabPage(false, this);
                                            tabControl1.TabPages.Add(sDiagramTabPage);
                                            sDiagramTabPage.LoadFromXmlNode(node);
                                            break;
                                    }
                                }
                            }
                        }
                        DejaVu.UndoRedoManager.Commit();
                    }
                }
                DejaVu.UndoRedoManager.ClearHistory();
                loadGlobalVariables(graphDesignerNode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Globals are appended to the list that ClearProject left with _comm_error only.
        /// </summary>
        private void loadGlobalVariables(XmlNode projectNode)
        {
            XmlNode vars = projectNode["globalvars"];
            if (vars != null)
            {
                VariableOperand varOp;
                // Every child of globalvars is read as a variable, whatever its element name, and
                // no check is made for duplicate names.
                foreach (XmlNode var in vars)
                {
                    varOp = new VariableOperand();
                    varOp.ReadFromXmlNode(var);
                    GlobalVariableList.Add(varOp);
                }
            }
        }

        /// <summary>
        /// Writes a project root holding each page's own XML followed by globalvars, the layout
        /// LoadProject(string) reads back.
        /// </summary>
        public void SaveProject(string filename)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            try
            {
                XmlWriter writer;
                writer = XmlWriter.Create(filename, settings);
                writer.WriteStartElement("project");

                // Pages are written in tab order, and loading recreates them in that order.
                foreach (GraphDesignerTabPage tp in tabControl1.TabPages)
                {
                    tp.SaveToXml(writer);
                }
                saveGlobalVariables(writer);

                writer.WriteEndElement();

                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes a graphicdesigner element with sheets and globalvars children into the caller's
        /// writer, the layout LoadProject(XmlNode) expects; the caller keeps ownership of the
        /// writer, which is neither flushed nor closed here.
        /// </summary>
        public void SaveProject(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("graphicdesigner");


                writer.WriteStartElement("sheets");
                foreach (GraphDesignerTabPage tp in tabControl1.TabPages)
                {
                    tp.SaveToXml(writer);
                }
                writer.WriteEndElement();

                saveGlobalVariables(writer);

                writer.WriteEndElement();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void saveGlobalVariables(XmlWriter writer)
        {
            // A globalvars element is always written, and it stays empty when only _comm_error is
            // in the list; each other variable gets its own var element.
            writer.WriteStartElement("globalvars");
            foreach (VariableOperand varOp in GlobalVariableList)
            {
                if (varOp.SymbolName != "_comm_error")
                {
                    writer.WriteStartElement("var");
                    varOp.WriteToXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        private void umbenennenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogRename dlgRename = new DialogRename();
            // Prefills the dialog with the current name of the selected tab.
            dlgRename.textBox1.Text = tabControl1.SelectedTab.Text;
            if (dlgRename.ShowDialog() == DialogResult.OK)
            {
                // Every page is compared, the selected one included, so keeping the current name
                // is refused as already present; the comparison is case-sensitive.
                foreach (GraphDesignerTabPage tp in tabControl1.TabPages)
                {
                    if (tp.Text == dlgRename.textBox1.Text)
                    {
                        MessageBox.Show("Name " + dlgRename.textBox1.Text + " schon vorhanden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        dlgRename.Dispose();
                        return;
                    }
                }

                // Read before SetTabText, because renameAllMacros needs the old name to find
                // references to it.
                string oldName = (tabControl1.SelectedTab as GraphDesignerTabPage).Text;

                (tabControl1.SelectedTab as GraphDesignerTabPage).SetTabText(dlgRename.textBox1.Text);

                // SetTabText runs outside this undo step; only the reference updates made by
                // renameAllMacros are committed in it.
                using (DejaVu.UndoRedoManager.StartInvisible("Rename Macro"))
                {
                    renameAllMacros(dlgRename.textBox1.Text, oldName);
                    DejaVu.UndoRedoManager.Commit();
                }
            }
            dlgRename.Dispose();
        }

        /// <summary>
        /// Asks each DiagramTabPage to replace references from oldName to newName; pages of other
        /// types are not touched.
        /// </summary>
        private void renameAllMacros(string newName, string oldName)
        {
            foreach (GraphDesignerTabPage tp in tabControl1.TabPages)
            {
                if (tp is DiagramTabPage)
                {
                    if (tp is DiagramTabPage)
                    {
                        (tp as DiagramTabPage).RenameMacro(newName, oldName);
                    }
                }
            }
        }

        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no tab selected, the cast yields null and nothing happens.
            GraphDesignerTabPage gdtp = (GraphDesignerTabPage)tabControl1.SelectedTab;
            if (gdtp != null)
            {
                // Erst nachfragen, ob gelöscht werden soll
                if (MessageBox.Show("Soll die Seite wirklich gelöscht werden? Der Vorgang kann nicht rückgängig gemacht werden", "Hinweis", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    // The page is removed first, then the remaining diagrams are passed its name
                    // with an empty new name.
                    tabControl1.TabPages.Remove(gdtp);
                    using (DejaVu.UndoRedoManager.StartInvisible("Delete Macro"))
                    {
                        renameAllMacros("", gdtp.Text);
                        DejaVu.UndoRedoManager.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Adds _1, _2 and so on until the name is free: with Neues Diagramm and Neues Diagramm_1
        /// taken, idx goes 1, 2 and the result is Neues Diagramm_2; a free name is returned
        /// unchanged.
        /// </summary>
        private string CreateUniqueName(string name, List<string> alreadyDefinedNames)
        {
            int idx = 1;
            string newName = name;
            while (alreadyDefinedNames.Contains(newName))
            {
                newName = String.Format("{0}_{1}", name, idx++);
            }
            return newName;
        }

        /// <summary>
        /// Names come back in tab order, and duplicates are kept.
        /// </summary>
        public List<string> GetTabPageNames()
        {
            List<string> tabPageNames = new List<string>();
            foreach (GraphDesignerTabPage tp in tabControl1.TabPages)
            {
                tabPageNames.Add(tp.Text);
            }
            return tabPageNames;
        }

        public List<GraphDesignerTabPage> GetTabPages()
        {
            // A new list on each call, so callers can change it without affecting tabControl1.
            List<GraphDesignerTabPage> tabPages = new List<GraphDesignerTabPage>();
            foreach (GraphDesignerTabPage tp in tabControl1.TabPages)
            {
                tabPages.Add(tp);
            }
            return tabPages;
        }

        /// <summary>
        /// Gibt das aktuell selektierte GraphDesignerTabPage aus dem tabControl1 zurück
        /// </summary>
        /// <returns>GraphDesignerTabPage, falls ein Tab selektiert ist, sonst null</returns>
        public GraphDesignerTabPage GetSelectedTabPage()
        {
            return tabControl1.SelectedTab as GraphDesignerTabPage;
        }

        public CodeGenerator.enCGErrorCodes Compile(string fileName, enCompileMode compMode)
        {
            CodeGenerator cg = new CodeGenerator();
            // A separate list, so the state variables added below go to the generator only and
            // never into GlobalVariableList.
            cg.GlobalVariableList = new List<VariableOperand>();
            foreach (VariableOperand varOp in GlobalVariableList)
            {
                cg.GlobalVariableList.Add(varOp);
            }

            cg.OnMessageOut += new CodeGenerator.Print(cg_OnMessageOut);
            List<GraphDesignerTabPage> pages = new List<GraphDesignerTabPage>();

            CodeGenerator.enCGErrorCodes errorCode = CodeGenerator.enCGErrorCodes.CG_NO_ERROR;

            foreach (GraphDesignerTabPage tabPage in tabControl1.TabPages)
            {
                pages.Add(tabPage);
                // Each state diagram adds two globals named from its tab text with spaces turned
                // into underscores: a tab named Pump Control gives Pump_ControlState as
                // UNSIGNED_32 and Pump_ControlRO as BOOL.
                if (tabPage is DiagramLib.StateDiagram.StateDiagramTabPage)
                {
                    VariableOperand state = new VariableOperand();
                    state.SymbolName = (tabPage as DiagramLib.StateDiagram.StateDiagramTabPage).Text.Replace(" ","_") + "State";
                    state.VarType = enVariableType.UNSIGNED_32;
	                cg.GlobalVariableList.Add(state);

                    VariableOperand ro = new VariableOperand();
                    ro.SymbolName = (tabPage as DiagramLib.StateDiagram.StateDiagramTabPage).Text.Replace(" ", "_") + "RO";
                    ro.VarType = enVariableType.BOOL;
                    cg.GlobalVariableList.Add(ro);
                }
            }

            
            // Starts as null so the finally block closes the writer only when it was opened.
            System.IO.StreamWriter sw = null;
            try
            {
                // A failure, e.g. a file that cannot be created, is reported like a compile error
                // and returned as CG_ERROR.
                sw = new System.IO.StreamWriter(fileName);
                // Pages are passed in tab order, together with the compMode argument.
                errorCode = cg.CompileDesign(pages, sw, compMode);

                sw.Flush();
                sw.Close();
            }
            catch (Exception ex)
            {
                // An exception here, such as an output file that cannot be created, is reported
                // like a compile message and returned as CG_ERROR.
                cg_OnMessageOut("Fehler: " + ex.Message, Color.Red, enMessageIcon.Error);
                errorCode = CodeGenerator.enCGErrorCodes.CG_ERROR;
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }

            return errorCode;
        }

        void cg_OnMessageOut(string message, System.Drawing.Color textColor, enMessageIcon messageIcon)
        {
            // The null check keeps a message without subscribers from throwing.
            if (OnMessageOut != null)
                OnMessageOut(message, textColor, messageIcon);
        }

        /// <summary>
        /// Finds the tab header under the mouse with GetTabRect, then selects it, focuses it and
        /// calls its Activated hook; a click outside every header does nothing. Because this runs
        /// for any button, a right click also selects the tab under the mouse.
        /// </summary>
        private void tabControl1_MouseDown(object sender, MouseEventArgs e)
        {
            for (int idx = 0; idx < tabControl1.TabPages.Count; idx++)
            {
                if (tabControl1.GetTabRect(idx).Contains(e.Location))
                {
                    tabControl1.SelectTab(idx);
                    tabControl1.SelectedTab.Focus();

                    // The page must be a GraphDesignerTabPage, or this cast throws.
                    GraphDesignerTabPage tp = (GraphDesignerTabPage)tabControl1.TabPages[idx];
                    tp.Activated();

                    break;
                }
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Main-Diagramm kann nicht umbenannt, oder gelöscht werden
            if (tabControl1.SelectedTab.Text == "Main")
            {
                // Only a tab whose text is exactly Main, case included, has both rename and delete
                // disabled.
                for (int idx = 0; idx < contextMenuStrip1.Items.Count; idx++)
                {
                    contextMenuStrip1.Items[idx].Enabled = false;
                }
            }
            else
            {
                // The same menu strip serves every tab, so its items are enabled again for any tab
                // other than Main.
                for (int idx = 0; idx < contextMenuStrip1.Items.Count; idx++)
                {
                    contextMenuStrip1.Items[idx].Enabled = true;
                }
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The toolbox is hidden on pages that are not diagrams, and shown for diagram pages
            // and when no tab is selected.
            if (tabControl1.SelectedTab != null && !(tabControl1.SelectedTab is DiagramTabPage))
            {
                demoToolbox2.Visible = false;
            }
            else
            {
                demoToolbox2.Visible = true;
            }
        }
    }
}
