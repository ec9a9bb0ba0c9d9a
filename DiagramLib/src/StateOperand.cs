using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using DiagramLib.Properties;


namespace DiagramLib
{
    /// <summary>
    /// Operand - Checkt auf True oder false vom Status des Geraetes
    /// </summary>
    public class StateOperand : DecisionOperandBase
    {
        #region Konstruktoren

        public StateOperand()
        {
            _typeImage = Resources.ButtonState;
        }

        #endregion

        #region private Variablen

        /// <summary>
        /// Operand that reads a status of the system or of a drive. State selects which status is
        /// read.
        /// </summary>
        private enSystemAndDriveState _state;
        /// <summary>
        /// Invert is applied only in the LDSTAT cases of AddCodeLines.
        /// </summary>
        private bool _invert;
        #endregion

        #region Properties, eigene/überschreibende Methoden

        /// <summary>
        /// getter setter Variable für den Status des Systems oder angeschlossenem Antrieb.
        /// </summary>
        public enSystemAndDriveState State
        {
            get { return _state; }
            set 
            {
                _state = value;
             }
        }

        /// <summary>
        /// getter setter für den bool'schen Wert, der definiert, ob der abgefragte Anweisungsanteil von 0 auf 1 geändert wird und umgekehrt.
        /// </summary>
        public bool Invert
        {
            get { return _invert; }
            set { _invert = value; }
        }

        #endregion

        #region Methoden - Xml-Behandlung

        /// <summary>
        /// schreibt XML-Elemente in das D-File
        /// </summary>
        /// <param name="writer">XmlWriter, der in das File schreibt</param>
        public override void WriteToXml(XmlWriter writer)
        {
            writer.WriteElementString("optype", "state");
            writer.WriteElementString("name", this.SymbolName);
            writer.WriteElementString("state", this.State.ToString());
            // Written as "True" or "False". bool.TryParse reads these back regardless of case.
            writer.WriteElementString("invert", this.Invert.ToString());
        }


        /// <summary>
        /// Methode zum auslesen der XML-Daten
        /// </summary>
        /// <param name="node">XmlNode, von der ausgelesen wird</param>
        public override void ReadFromXmlNode(XmlNode node)
        {
            // Missing or unparsable elements keep the current values. The optype element is not
            // read here.
            if (node != null)
            {
                XmlElement xmlNode = node["name"];
                if (xmlNode != null)
                {
                    this.SymbolName = xmlNode.InnerText;
                }

                xmlNode = node["state"];
                if (xmlNode != null)
                {
                    enSystemAndDriveState val;
                    // Parsing into a local keeps State unchanged when the text is not a known
                    // value.
                    if (Enum.TryParse<enSystemAndDriveState>(xmlNode.InnerText, out val))
                        this.State = val;
                }

                xmlNode = node["invert"];
                if (xmlNode != null)
                {
                    bool b;
                    if (bool.TryParse(xmlNode.InnerText, out b))
                    {
                        this.Invert = b;
                    }
                } 
            }
        }


        #endregion
        #region Methoden - Assembler-Generierung

        /// <summary>
        /// Methode für die taskalternative TX-String-Ausgabe
        /// </summary>
        /// <param name="codeLines">gibt die Codelines vor</param>
        /// <param name="selectedDevice">Welches SmartStep</param>
        /// <param name="cg">Der Codegenerator</param>
        private void writeTxGetDriveStatus(List<string> codeLines, SmartStepDeviceInfo selectedDevice, CodeGenerator cg)
        {
            // Both labels come from the generator, so several uses in one program do not clash.
            string label_false = cg.GetTempLabelName();
            string label_end = cg.GetTempLabelName();

            // Abfrage, ob noch gesendet wird
            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "TXREQ", selectedDevice.Address.ToString() + ", _c_txd_1_1_29"));
            // The not-equal branch skips the response read and flags a communication error.
            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", label_false));

            // Angeschlossenes SmartStep abfragen
            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "LD.L", "R0, RESPBUFF"));
            // Shifting right by 24 and masking with 1 leaves bit 24 of the response word in R0.
            // For a response of 0x01000000, R0 becomes 1. The bit always lands in R0, whatever
            // register the caller passed.
            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "SHRI.L", "R0, 24"));
            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "ANDI.L", "R0, 1"));     // Bit holen
            // R1 is 0 on success and 1 on the error path. Both paths store it in _comm_error.
            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R1, 0"));
            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "JUMP", label_end));

            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", label_false, "MOVI.L", "R1, 1"));

            codeLines.Add(String.Format("{0,-8}{1,-8}{2,-34}", label_end, "ST.L", "_comm_error, R1"));


        }

        /// <summary>
        /// Der neueste Ansatz zur Assembler-Generierung
        /// </summary>
        /// <param name="cl">List-Objekt von der Codelines</param>
        /// <param name="register">gibt an welches Register angewählt wird</param>
        /// <param name="comment">am Ende des Strings wird in der Assemblerdatei ein Kommentar hinzugefügt</param>
        /// <param name="Panel">Das Panel in welches der Block gehört</param>
        /// <param name="SelectedDevice">gibt an welches Smartstep am hostdevice angesteckt ist</param>
        /// <param name="codeGen">Wird für jeden Anweisungsanteil benötigt, um generelle Methoden aufrufen zu können. Ist hier der Fall für die Verwendung bei der Datenübertragungsklemme</param>
        public override void AddCodeLines(List<string> cl, string register, string comment, DiagramPanel Panel, SmartStepDeviceInfo SelectedDevice, CodeGenerator codeGen)
        {
            // 1. Fall: internes Antriebspad: Abfragen, ob der/die Antrieb/e auf "Antriebsende erreicht"/"interpolation abgeschlossen" stehen
            switch (State)
            {
                // States without a case add no lines. The host device is queried directly with
                // LDSTAT, and any other device over the transfer terminal. Devices are matched by
                // name, so a device with the host's name counts as the host. Panel must sit inside
                // a GraphDesignerTabPage, otherwise the cast yields null and this line throws.
                case enSystemAndDriveState.DRIVE_READY:
                    if ((Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice.Name == SelectedDevice.Name)
                    {
                        // The last LDSTAT operand selects the status: 1 here for drive ready, 0
                        // below for the reference move. A non-empty comment is appended after "//
                        // ".
                        cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", "", "LDSTAT  1,", register, 1, comment != "" ? "// " + comment : ""));
                        // EORI with 1 flips bit 0, turning 1 into 0 and 0 into 1.
                        if (Invert)
                            cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "EORI.L", register, "1"));
                    }
                    // 2. Fall: Datenübertragungsklemme: Abfragen, was auf "Antriebsende erreicht"/"Interpolation abgeschlossen" steht
                    else
                    {
                        // The TXREQ line refers to _c_txd_1_1_29, so the constant is registered
                        // with the generator before the code is written. The delay utility is also
                        // marked as used.
                        codeGen.Util_Delay_Used = true;
                        codeGen.AddConstant(new KeyValuePair<string, string>("_c_txd_1_1_29", "1, 1, 29"));
                        writeTxGetDriveStatus(cl, SelectedDevice, codeGen);
                    }
                    break;
                // 3. Fall: Referenzindexausgabe abfragen
                case enSystemAndDriveState.REFERENCE_MOVE_OK:
                    cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", "", "LDSTAT  1,", register, 0, comment != "" ? "// " + comment : ""));
                    // wenn invertiert. dann 1 auf 0, 0 auf 1
                    if (Invert)
                        cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "EORI.L", register, "1"));
                    break;
                // 4. Fall: internen Zähler/Indizierung abfragen
                case enSystemAndDriveState.COUNTER_INTERN:
                    cl.Add(String.Format("{0,-12} {1,-8} {2}", "", "LDCNT  1,", register, comment != "" ? "// " + comment : ""));
                    break;
            }
            
        }

        #endregion

        /// <summary>
        /// Gibt das (geklonte) Objekt zurück
        /// </summary>
        /// <returns>das (geklonte) Objekt</returns>
        public override object Clone()
        {
            // Copies every field of this class plus SymbolName. The constructor sets the type
            // image.
            StateOperand newOp = new StateOperand();
            newOp.Invert = this.Invert;
            newOp.State = this.State;
            newOp.SymbolName = this.SymbolName;


            return newOp;

        }

    }
}
