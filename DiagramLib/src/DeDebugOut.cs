/*
 * Holds one debug-output step of a flowchart: a source operand, a description and a target device.
 * It draws itself as a rounded box, saves and loads itself as XML, and produces assembler text.
 * GetConstants must run before WriteCode, because it allocates the label that WriteCode's DBGREG
 * line names. The device list comes from the designer of the panel's parent tab page. It is
 * fetched at construction, on each dialog open and after project load. After load,
 * ProjektLoadComplete rebinds the selected device by name.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using DiagramLib.Dialoge;
using System.Windows.Forms;
using System.Xml;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// Flowchart element that loads one operand into R13 and emits a DBGREG line for it, labelled
    /// with the description text. Description, source operand and selected device are
    /// undo/redo-tracked; the device list is not.
    /// </summary>
    public class DeDebugOut : DiagramElement
    {

        private DejaVu.UndoRedo<string> _description = new DejaVu.UndoRedo<string>("");

        private DiagramPanel _panel;

        private DejaVu.UndoRedo<SmartStepDeviceInfo> _selectedDevice = new DejaVu.UndoRedo<SmartStepDeviceInfo>();

        /// <summary>
        /// Plain list, not undo-tracked; getDeviceInfoList replaces it as a whole.
        /// </summary>
        private List<SmartStepDeviceInfo> _devices;

        /// <summary>
        /// Starting with a constant operand means a freshly created element already passes
        /// IsDefinitionOk.
        /// </summary>
        private DejaVu.UndoRedo<DecisionOperandBase> _sourceObject = new DejaVu.UndoRedo<DecisionOperandBase>(new ConstantOperand());

        /// <summary>
        /// Das Label einer evtl. Description für Code-Generierung zwischenspeichern
        /// </summary>
        string tempLabel = "";

        public DeDebugOut(DiagramPanel dpanel)
        {
            // Fixed 140x40 box; Render centres on it and GetSize derives every side width from it.
            Size = new Size(140, 40);
            // Panel must be set before getDeviceInfoList, which reads Panel.Parent and casts it to
            // GraphDesignerTabPage, so a panel with another kind of parent throws here.
            Panel = dpanel;
            getDeviceInfoList();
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

        public DecisionOperandBase SourceObject
        {
            get { return _sourceObject.Value; }
            set { _sourceObject.Value = value; }
        }

        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice.Value; }
            set { _selectedDevice.Value = value; }  
        }

        public List<SmartStepDeviceInfo> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        /// <summary>
        /// Only the operand's presence is checked; an empty description is accepted.
        /// </summary>
        public override bool IsDefinitionOk()
        {
            if (SourceObject == null)  // Es ist noch keine Source Variale definiert, gebe einen Fehler raus
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// The operand is cloned so copies don't share one object; the device is shared.
        /// </summary>
        public override object Clone()
        {
            // The copy's constructor fetches the device list again from the same panel.
            DeDebugOut deout = new DeDebugOut(this.Panel);

            deout.Description = this.Description;
            deout.SourceObject = (DecisionOperandBase)this.SourceObject.Clone();
            deout.SelectedDevice = this.SelectedDevice;

            return deout;
        }

        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // The dialog is handed the element's current operand object itself, and the device
            // list is refreshed just before so the dialog lists the designer's current devices.
            DialogDebugOut dlg = new DialogDebugOut(tabPage);
            dlg.SourceObject = this.SourceObject;
            dlg.Comment = this.Description;
            getDeviceInfoList();
            dlg.Devices = Devices;
            dlg.SelectedDevice = SelectedDevice;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // All three assignments form one undo step.
                using (UndoRedoManager.Start("SetParameter DeDebugOut"))
                {
                    this.SourceObject = dlg.SourceObject;
                    this.Description = dlg.Comment;
                    this.SelectedDevice = dlg.SelectedDevice;
                    UndoRedoManager.Commit();
                }
                // The dialog is disposed only after its values were copied; on Cancel no property
                // changes and no undo step is opened.
                dlg.Dispose();

                if (this.Panel != null)
                    this.Panel.Invalidate();

                return DialogResult.OK;
            } else
            {
                dlg.Dispose();
                return DialogResult.Cancel;
            }
        }

        public override List<KeyValuePair<string, string>> GetConstants()
        {
            List<KeyValuePair<string, string>> labels = new List<KeyValuePair<string, string>>();

            // A new label is allocated on every call, an empty description included, so tempLabel
            // always matches the last constant list produced.
            tempLabel = CodeGenerator.GetNextFreeLabel();
            // Emitted as a quoted string with a trailing 0 terminator. As in DeLcdStrOut a quote
            // goes out as its byte 39 and empty quoted parts are dropped, so no text gives 0.
            string label = (@"'" + Description.Replace("'", "',39,'") + @"',0").Replace("'',", "");
            // Example: description 'a gives "'" + "',39,'a" + "',0" = "'',39,'a',0", and dropping
            // "''," leaves 39,'a',0.
            labels.Add(new KeyValuePair<string, string>(tempLabel, label));

            return labels;
        }

        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> code = new List<string>();

            // Without an operand the method returns null rather than an empty array.
            if (SourceObject != null)
            {
                // Die Quelle der Variable in Register R13 laden
                SourceObject.AddCodeLines(code, "R13", "DebugOut", Panel, SelectedDevice, cg);
                // Blank 12-wide label column, mnemonic padded to 8, then "label, R13"; if
                // GetConstants has not run yet tempLabel is empty and the operand reads ", R13".
                code.Add(String.Format("{0,-12} {1,-8} {2}", "", "DBGREG", tempLabel + ", R13"));
            }
            else
            {
                return null;
            }

            return code.ToArray(); ;
        }

        public override void Render(System.Drawing.Graphics g, Point pos)
        {
            // pos arrives with X at the element's horizontal centre; Location becomes the top-left
            // corner, and the text is centred on originalX and centerY.
            int originalX = pos.X;

            // Quadratischen Bereich als Symbol erstellen
            pos.X -= Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            Location = pos;

            // Without a Graphics object only Location is updated, so layout can run without
            // drawing.
            if (g == null)
                return;

            GraphicsPath path = GraphRenderer.CreateRoundedRectangle(Size, Location);

            Brush brushPath;
            Pen path_pen;
            System.Drawing.SolidBrush textBrush;
            Color commentBackColor, commentTextColor;

            // In Debug compile mode the box is opaque and a selected element gets a red border;
            // otherwise everything is drawn with alpha 80 and selection is not shown.
            if (GraphicDesigner.CompileMode == enCompileMode.Debug)
            {
                brushPath = new SolidBrush(Color.LightGray);
                if (State == ElementState.SELECTED)
                    path_pen = new Pen(Brushes.Red, 2.0F);
                else
                    path_pen = new Pen(Color.Gray);

                textBrush = new SolidBrush(Color.Black);

                commentBackColor = Color.Violet;
                commentTextColor = Color.Black;
            }
            else
            {
                brushPath = new SolidBrush(Color.FromArgb(80, Color.LightGray));

                System.Drawing.SolidBrush borderBrushPath = new System.Drawing.SolidBrush(Color.FromArgb(80, Color.Gray));
                path_pen = new Pen(borderBrushPath, 2.0F);
                borderBrushPath.Dispose();

                textBrush = new System.Drawing.SolidBrush(Color.FromArgb(80, Color.Black));

                commentBackColor = Color.FromArgb(80, Color.LightGray);
                commentTextColor = Color.FromArgb(80, Color.Black);
            }



            g.FillPath(brushPath, path);
            g.DrawPath(path_pen, path);

            Font font = new Font("Verdana", 8);
            Point textPoint = new Point();

            string text = String.Format("Debug Out = {0}", SourceObject != null ? SourceObject.SymbolName : "Unassigned");
            SizeF textSize = g.MeasureString(text, font);
            textPoint.X = originalX - (int)textSize.Width / 2;
            textPoint.Y = centerY - (int)textSize.Height / 2;

            g.DrawString(text, font, textBrush, textPoint);

            // The comment label uses the same mode-dependent colours as the box.
            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size, commentBackColor, commentTextColor);
            }
            // All GDI objects created above are released before the base class draws its part.
            font.Dispose();
            textBrush.Dispose();
            path_pen.Dispose();
            brushPath.Dispose();
            path.Dispose();

            base.Render(g, pos);
        }

        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        /// <summary>
        /// Only type, description and operand are written; neither the selected device nor the
        /// device list goes into the XML.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "debugout");
            writer.WriteElementString("description", Description);

            writer.WriteStartElement("object");

            if(this.SourceObject != null)
                this.SourceObject.WriteToXml(writer);

            writer.WriteEndElement();   //object
            writer.WriteEndElement();   // Element
        }

        /// <summary>
        /// The optype text picks a new operand instance, which then reads its own data from the
        /// object node. An unknown optype keeps the current operand and still reads the node into
        /// it. Missing nodes leave the fields unchanged.
        /// </summary>
        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                XmlElement descrNode = node["description"];
                if (descrNode != null)
                {
                    Description = descrNode.InnerText;
                }

                XmlNode varNode = node["object"];
                if (varNode != null)
                {
                    XmlElement typeElement = varNode["optype"];
                    if (typeElement != null)
                    {
                        switch (typeElement.InnerText)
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
                        SourceObject.ReadFromXmlNode(varNode);
                }
            }
        }

        /// <summary>
        /// With width 140: All gives 250 with a description and 140 without. Left gives 70. Right
        /// gives 70 + 110 = 180 with a description, else 70, because the comment label extends to
        /// the right.
        /// </summary>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int descWidth = 110;
            
            int width = Size.Width;

            switch(side)
            {
                case enPathWidthSide.All:
                    if (Description != "")
                        width += descWidth;
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "")
                        width = width / 2 + descWidth;
                    else
                        width = width / 2;
                    break;
            }

            return new Size(width, Size.Height);
        }

        public override void ProjektLoadComplete()
        {
            getDeviceInfoList();

            // A known device is replaced by the list entry with the same name, so it refers to the
            // freshly fetched object; if several match the last one wins, and if none match the
            // old object stays.
            if (SelectedDevice != null && SelectedDevice.Name != null)
            {
                foreach(var di in Devices)
                {
                    if (di.Name == SelectedDevice.Name)
                        SelectedDevice = di;
                }
            }
            else if (Devices != null && Devices.Count > 0)
            {
                // With no board listed the element stays without a device.
                SelectedDevice = Devices[0];
            }
        }

        /// <summary>
        /// When the designer offers no GetDevices delegate, Devices keeps its previous value.
        /// </summary>
        private void getDeviceInfoList()
        {
            GraphDesignerTabPage tabPage = (GraphDesignerTabPage)Panel.Parent;
            if(tabPage.TheDesigner.GetDevices != null)
                Devices = tabPage.TheDesigner.GetDevices();
        }

    }
}
