/*
 * Diagram element that assigns a value to a target variable or timer. Its description, target
 * operand and source operand sit in UndoRedo wrappers, so changes made inside an UndoRedoManager
 * transaction can be undone. ShowDialog edits all three in one transaction. WriteCode loads the
 * source into R0 and stores R0 into the target with ST.L. Render and GetSize draw and size a
 * rounded box with "target = source" text and an optional comment. SaveToXml and LoadFromXml
 * persist the operands under variable and object children, where an optype element chooses the
 * operand class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

using DiagramLib.Dialoge;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// Xml-Beschreibung:
    /// <element>
    ///     <type>setvariable</type>
    ///     <description></description>
    ///     <variable>
    ///         _siehe DecisionOperandBase.WriteToXml()_
    ///     </variable>
    ///     <object>
    ///         _siehe DecisionOperandBase.WriteToXml()_
    ///     </object>
    /// </element>
    /// </summary>
    public class DeSetVar : DiagramElement
    {
        /// <summary>
        /// Host panel, used for repainting after edits and for reaching the designer's host device
        /// during code output.
        /// </summary>
        private DiagramPanel _panel;

        /// <summary>
        /// Defaults are an empty description, a VariableOperand target and a ConstantOperand
        /// source.
        /// </summary>
        private UndoRedo<string> _description     = new UndoRedo<string>("");
        private UndoRedo<DecisionOperandBase> _variable = new UndoRedo<DecisionOperandBase>(new VariableOperand());
        private UndoRedo<DecisionOperandBase> _sourceObject = new UndoRedo<DecisionOperandBase>(new ConstantOperand());


        public DeSetVar(DiagramPanel dpanel)
        {
            // Default box of 140x40, used by Render and GetSize.
            Size = new Size(140,40);
            Panel = dpanel;
        }


        public DiagramPanel Panel
        {
            get
            {
                return _panel;
            }
            set
            {
                _panel = value;
            }
        }


        public string Description
        {
            get
            {
                return _description.Value;
            }
            set
            {
                _description.Value = value;
            }
        }


        public DecisionOperandBase Variable
        {
            get
            {                
                return _variable.Value;
            }
            set
            {
                _variable.Value = value;
            }
        }


        public DecisionOperandBase SourceObject
        {
            get
            {
                return _sourceObject.Value;
            }
            set
            {
                _sourceObject.Value = value;
            }
        }


        /// <summary>
        /// verwendete Objekte vollständig?
        /// </summary>
        /// <returns></returns>
        public override bool IsDefinitionOk()
        {
            // Only null is checked; the operands' own contents are not validated here.
            if (Variable == null || SourceObject == null)
            {                
                return false;
            }
            return true;
        }

        

        /// <summary>
        /// Operands are copied through their own Clone, while the panel is shared with the
        /// original; both operands must be non-null.
        /// </summary>
        public override object Clone()
        {
            DeSetVar v = new DeSetVar(Panel);
            v.Description = Description;
            v.Variable = (DecisionOperandBase)Variable.Clone();
            v.SourceObject = (DecisionOperandBase)SourceObject.Clone();
            return v;
        }
       
        
        #region Form-Functions

        /// <summary>
        /// Dialogbox anzeigen
        /// </summary>
        /// <returns></returns>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // The dialog is filled with the current values, which are only replaced on OK.
            DialogSetVar dlg = new DialogSetVar(tabPage);
            dlg.Variable = Variable;
            dlg.SourceObject = SourceObject;
            dlg.Comment = Description;

            if (dlg.ShowDialog() == DialogResult.OK)
            {                
                // All three assignments share one named transaction, so a single undo restores all
                // of them together.
                using (UndoRedoManager.Start("SetParameter DeSetVar"))
                {
                    Variable = dlg.Variable;
                    SourceObject = dlg.SourceObject;
                    Description = dlg.Comment;
                    UndoRedoManager.Commit();
                }
                dlg.Dispose();

                // Repaint so the new "target = source" text appears.
                if (Panel != null) Panel.Invalidate();

                return DialogResult.OK;
            }
            dlg.Dispose();

            return DialogResult.Cancel;
        }

        #endregion
       

        #region Code-Functions


        /// <summary>
        /// Code erzeugen
        /// </summary>
        /// <returns></returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> list = new List<string>();

            if (SourceObject != null)
            {
                // The host device comes from the panel's parent cast to GraphDesignerTabPage, so
                // Panel must be set and hosted in such a page.
                SourceObject.AddCodeLines(list, "R0", "Setvar", Panel, (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice, cg);
            }
            else
            {
                // A missing operand yields null instead of a partial line list.
                return null;
            }

            if (Variable != null)
            {
                string varname = "";

                // Variables store to their symbol name and timers to GetTimerName(); any other
                // operand type leaves the name empty.
                if (Variable is VariableOperand) varname = Variable.SymbolName;
                else if (Variable is TimerOperand) varname = (Variable as TimerOperand).GetTimerName();

                // Stores R0, which holds the source value loaded above, into the target, e.g.
                // "ST.L counter, R0".
                list.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "ST.L", varname + ", R0"));
            }
            else
            {
                return null;
            }
           
            return list.ToArray();
        }        
        
        #endregion


        #region ProcessGraph functions


        /// <summary>
        /// Element zeichnen
        /// </summary>
        /// <param name="g"></param>
        public override void Render(Graphics g, Point pos)
        {
            int x = pos.X;
            pos.X = pos.X - Size.Width/2;
            int y = pos.Y + Size.Height / 2;

            Location = pos;

            if (g == null)
                return;

            // create GraphicsPath
            GraphicsPath path = GraphRenderer.CreateRoundedRectangle(Size, Location);

            // Background
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, path);


            // Linie
            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, path);

            // schreibe Displaytext
            Font font = new Font("Verdana", 8);
            Point p = new Point();
            // Shows, for example, "x = 5", with "Unassigned" in place of a missing operand.
            string str = String.Format("{0} = {1}", 
                (Variable != null ? Variable.SymbolName : "Unassigned"),
                (SourceObject != null ? SourceObject.SymbolName : "Unassigned"));
            SizeF size = g.MeasureString(str, font);
            
            p.X = x - (int)size.Width/2;
            p.Y = y - (int)size.Height/2;
            g.DrawString(str,
                font, Brushes.Black, p);


            // comment
            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size);
            }
            font.Dispose();
            pen.Dispose();
            brush.Dispose();
            path.Dispose();
            
            base.Render(g, pos);
        }
        
        
        /// <summary>
        /// Gib das Element unter dem Cursor zurück
        /// </summary>
        /// <returns></returns>
        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        
        /// <summary>
        /// erstelle XmlElement für Speicherfunktion
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            // Written layout: type, description, then variable and object, each holding its
            // operand's own XML.
            writer.WriteStartElement("element");            

            writer.WriteElementString("type","setvariable");
            
            writer.WriteElementString("description", Description);            

            // Variable 
            writer.WriteStartElement("variable");
            // A missing operand still leaves an empty wrapper element, so the layout stays the
            // same.
            if (Variable != null)
                Variable.WriteToXml(writer);
            writer.WriteEndElement();

            // Object
            writer.WriteStartElement("object");
            if (SourceObject != null)
                SourceObject.WriteToXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }


        /// <summary>
        /// lade Einstellungen aus dem Xmlknoten
        /// </summary>
        /// <param name="node"></param>
        public override void LoadFromXml(XmlNode node)
        {            
            // Elements absent from the node leave the current values unchanged.
            if (node != null)
            {
                // description
                XmlElement dscNode = node["description"];
                if (dscNode != null)
                {
                    Description = dscNode.InnerText;
                }

                // variable
                XmlNode varNode = node["variable"];
                if (varNode != null)
                {
                    XmlElement varTypeNode = varNode["optype"];
                    if (varTypeNode != null)
                    {
                        // Targets accept only "variable" or "timer"; any other or missing optype
                        // keeps the existing operand, which then reads the node itself.
                        switch (varTypeNode.InnerText)
                        {
                            case "variable":
                                Variable = new VariableOperand();
                                break;
                            case "timer":
                                Variable = new TimerOperand();
                                break;                                
                        }
                    }

                    if (Variable != null)
                        Variable.ReadFromXmlNode(varNode);
                }


                // source object
                XmlNode objNode = node["object"];
                if (objNode != null)
                {
                    XmlElement objTypeNode = objNode["optype"];
                    if (objTypeNode != null)
                    {
                        // Sources may be any of five operand kinds, each chosen by its optype text
                        // before ReadFromXmlNode fills it.
                        switch (objTypeNode.InnerText)
                        {
                            case "variable":   SourceObject = new VariableOperand(); break;
                            case "input":      SourceObject = new DigitalInputOperand(); break;
                            case "constant":   SourceObject = new ConstantOperand(); break;
                            case "timer":      SourceObject = new TimerOperand(); break;
                            case "state":      SourceObject = new StateOperand(); break;
                        }
                    }

                    if (SourceObject != null)
                        SourceObject.ReadFromXmlNode(objNode);
                }
            }
        }


        /// <summary>
        /// Errechne die Größe des Elements
        /// dies ist die Mindestgröße.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // A non-empty comment reserves a fixed 110 pixels beside the box.
            int descWidth = 110;

            int width = Size.Width;
            switch (side)
            {
                // With width 140: All gives 250 with a comment or 140 without; Left gives 70;
                // Right gives 180 or 70.
                case enPathWidthSide.All:                    
                    if (Description != "")
                        width += descWidth;
                    break;
                case enPathWidthSide.Left:
                    width /= 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "")
                        width = (width / 2 + descWidth);
                    else width /= 2;
                    break;
            }

            return new Size(width, Size.Height);
        }


        #endregion
    }
}
