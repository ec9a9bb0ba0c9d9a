/*
 * Extends FastColoredTextBox into an editor for an assembly-style instruction set: it takes
 * highlighting rules from a description file, offers an autocomplete menu with one item per
 * mnemonic, shows hover tips and a help dialog, and reads and writes its text as XML. The list
 * autocompleteItems is the shared data: initAutoComplete builds it once, and the menu, the
 * hover-tip lookup and the help dialog all read that same list. The hover path runs from
 * OnMouseMove, which records mousePoint, to the ToolTipNeeded handler, which maps that point to a
 * Place, cuts out the whitespace-delimited word with getWordAtPosition and shows the tip of the
 * item whose Text equals that word. LoadFromXml and SaveToXml mirror each other, storing one
 * "line" element per editor line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using System.Diagnostics;
using FastColoredTextBoxNS;
using DiagramLib.Dialoge;
using System.Xml;

using System.Runtime.Serialization.Formatters;


namespace DiagramLib
{
    public partial class FastHighlightEditor : FastColoredTextBox
    {
        /// <summary>
        /// Last mouse position in client coordinates, written by OnMouseMove and read by the
        /// ToolTipNeeded handler, which uses it both to find the hovered Place and to place the
        /// tip.
        /// </summary>
        private Point mousePoint;

        /// <summary>
        /// Autocomplete popup bound to this editor; it stays null unless initAutoComplete ran,
        /// which is why the Ctrl+Space handler checks it.
        /// </summary>
        private AutocompleteMenu acm;


        /// <summary>
        /// Set when a word under the mouse is found and cleared on the next mouse move; in this
        /// class it only drives debug output.
        /// </summary>
        private bool TooTipShown = false;
        /// <summary>
        /// Place that the ToolTipNeeded handler last examined, so repeated events for the same
        /// character do not rebuild the tip.
        /// </summary>
        Place lastPlace = Place.Empty;

        /// <summary>
        /// Single instruction catalogue, shared by the autocomplete menu, the hover-tip lookup and
        /// the help dialog.
        /// </summary>
        private List<AutocompleteItem> autocompleteItems;
        /// <summary>
        /// Created in InitializeComponent with three images keyed "command.png", "Funktion.png" and
        /// "constant.png" at indices 0, 1 and 2; the image index of each AutocompleteItem selects
        /// one of them.
        /// </summary>
        private System.Windows.Forms.ImageList imageListEditor;


        /// <summary>
        /// Construktor
        /// </summary>
        public FastHighlightEditor()
        {
            // Must run before initAutoComplete, because that method hands imageListEditor to the
            // menu and the field is only created here.
            InitializeComponent();
            //Die Syntax des Editors
            this.Language = Language.Custom;
            // With Language.Custom the highlighting rules are read from this description file; the
            // name is a relative path, so it resolves against the process's current directory.
            this.DescriptionFile = "syntax.xml";

            //Autocomplete
            initAutoComplete();

            //ToolTipp event registrieren
            ToolTipNeeded += new EventHandler<ToolTipNeededEventArgs>(FastHighlightEditor_ToolTipNeeded);
            // Hover pause in milliseconds before ToolTipNeeded is raised.
            this.ToolTipDelay = 200;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FastHighlightEditor(System.ComponentModel.IContainer container)
        {
            // Joining the container lets it dispose this control along with its other components.
            // Unlike the parameterless constructor, this one sets no language, description file,
            // tooltip handler or tooltip delay and does not call initAutoComplete, so acm and
            // autocompleteItems stay null on this path.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Ereignis für die Anzeige des ToolTipps wird gerufen
        /// </summary>
        private void FastHighlightEditor_ToolTipNeeded(object sender, ToolTipNeededEventArgs e)
        {
            // Debug.WriteLine is compiled only into DEBUG builds, so these traces cost nothing in
            // release builds.
            System.Diagnostics.Debug.WriteLine("ToolTipNeeded");

            // The position comes from mousePoint as recorded by OnMouseMove, not from the event
            // arguments, and is converted to a line index and a character index.
            Place pl = this.PointToPlace(mousePoint);

            // The tip is only recomputed when the hovered character changes; lastPlace is updated
            // before the early returns below, so an empty line is also remembered and not checked
            // again until the mouse reaches another place.
            if (pl != lastPlace)
            {
                lastPlace = pl;

                string line = this.Lines[pl.iLine];
                // Lines shorter than two characters are skipped, so even a one-character line
                // shows no tip.
                if (line.Length < 2) //Zeile ist leer
                    return;

                // getWordAtPosition indexes line[iChar] directly, so it needs iChar inside the
                // line; a point beyond the last character is filtered out here.
                if (pl.iChar < line.Length)
                {
                    // Words are split only at spaces and tabs, so on "ADD R0, R1" hovering R0
                    // yields "R0," with its comma, which matches no item.
                    string sWord = getWordAtPosition(pl);

                    if (!String.IsNullOrEmpty(sWord))
                    {
                        System.Diagnostics.Debug.WriteLine(sWord);
                        TooTipShown = true;

                        AutocompleteItem matchingItem = null;
                        // Linear search with a case-sensitive, exact string comparison: "ADDI.L"
                        // finds its item, while "addi.l" or "ADD" typed as part of a longer token
                        // does not. The break keeps the first match if two items ever share a
                        // Text.
                        foreach (AutocompleteItem candidate in autocompleteItems)
                        {
                            if (candidate.Text == sWord)
                            {
                                matchingItem = candidate;
                                break;
                            }
                        }
                        // Without a match nothing is shown, although TooTipShown and lastPlace
                        // have already been updated.
                        if (matchingItem != null)
                        {
                            // Each hint gets a new ToolTip, shown below the mouse for 10000 ms, with
                            // its title and body taken from the matching autocomplete item.
                            this.ToolTip = new System.Windows.Forms.ToolTip();
                            this.ToolTip.UseFading = true;
                            this.ToolTip.ToolTipTitle = matchingItem.ToolTipTitle;
                            this.ToolTip.Show(matchingItem.ToolTipText, this, new Point(mousePoint.X + 10, mousePoint.Y + 16), 10000);

                        }

                    }
                }




            }

        }


        /// <summary>
        /// AutoComplete initialisieren
        /// </summary>
        void initAutoComplete()
        {
            // The menu is attached to this editor, so it reads the fragment being typed and
            // inserts the chosen item's text here.
            acm = new AutocompleteMenu(this);
            // The menu may open once a single character of a fragment has been typed.
            acm.MinFragmentLength = 1;
            // Item tips in the menu stay visible for 60000 ms, much longer than the 10000 ms of
            // the hover tip.
            acm.ToolTipDuration = 60000;
            // The per-item image index refers to this list, so imageListEditor must already exist,
            // which the constructor guarantees by calling InitializeComponent first.
            acm.ImageList = imageListEditor;
            acm.ShowItemToolTips = true;


            // The arguments of each AutocompleteItem are the inserted text, the image index, the
            // menu text, the tip title and the tip body. The same Text value is what the hover
            // lookup compares against, and list order is the order the help dialog receives.
            autocompleteItems = new List<AutocompleteItem>();
            AutocompleteItem item = new AutocompleteItem("ADD", 0, "ADD", "Addition Register mit Register", "Syntax.: ADD Zielregister#, Quellregister#\r\nBsp.: ADD R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("ADDI.L", 0, "ADDI.L", "Addition Register mit Konstante 32Bit", "Syntax.: ADDI.L Register#, Wert32\r\nBsp.: ADDI.L R0, 0x00FF");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("ANDI.L", 0, "ANDI.L", "UND Verknüpfung Register mit Konstante 32Bit", "Syntax.: ANDI.L Register#, Wert32\r\nBsp.: ANDI.L R0, 0x00FF");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("AND", 0, "AND", "UND Verknüpfung Register mit Register", "Syntax.: AND Zielregister#, Quellregister#\r\nBsp.: AND R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("CALL", 0, "CALL", "Unterprogrammaufruf. Rücksprungadresse und Statusregister wird auf dem Stack gerettet", "Syntax.: CALL Adresse16\r\nBsp.: CALL UpDelay");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("CMP", 0, "CMP", "Vergleich Register mit Register", "Syntax.: CMP Zielregister#, Quellregister#\r\nBsp.: CMP R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("CMPI.L", 0, "CMPI.L", "Vergleich Register mit Konstante 32Bit", "Syntax.: CMPI.L Register#, Wert32\r\nBsp.: CMPI.L R0, 10");
            autocompleteItems.Add(item);
            // Image index 2 marks the data directives DB, DW and DL.
            item = new AutocompleteItem("DB", 2, "DB", "Konstante 8Bit-Werte im Programmpeicher ablegen", "Syntax.: DB Konstante8[,Konstante8...] \r\nBsp.:Label1  DB 100, 0xff\r\noder Strings:\r\nLabel2  DB 'Test',0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DW", 2, "DW", "Konstante 16Bit-Werte im Programmpeicher ablegen", "Syntax.: DW Konstante16[,Konstante16...] \r\nBsp.:Label1  DW\t0x1234");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DL", 2, "DL", "Konstante 32Bit-Werte im Programmpeicher ablegen", "Syntax.: DL Konstante32[,Konstante32...] \r\nBsp.:Label1  DL\t0x12345678");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DBGREG", 0, "DBGREG", "Debug-Ausgabe", "Inhalt eines Registers mit Infotext als Debugmeldung ausgeben\r\nAdresse16 zeigt auf einen nullterminierten String\r\n\r\nSyntax.: DBGREG Adresse16, Register#\r\nBsp.: DBGREG infoText, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DEC", 0, "DEC", "Inhalt eines Registers um 1 herunterzählen", "Syntax.: DEC Register#\r\nBsp.: DEC R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DIV", 0, "DIV", "Register durch Register teilen", "Syntax.: DIV Zielregister#, Operandregister#\r\nBsp.: DIV R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DIVI.L", 0, "DIVI.L", "Register durch Konstante 32Bit teilen", "Syntax.: DIVI.L Register#, Wert32\r\nBsp.: DIVI.L R0, 0x12345678");
            autocompleteItems.Add(item);

            // From here on several groups use image index 1 instead of 0, which only changes the
            // icon shown beside the entry.
            item = new AutocompleteItem("DRVBUSY", 1, "DRVBUSY", "Busy Flag abfragen", "Ergebnis steht im Zero Flag.\r\n0=Antrieb in Ruhe, 1=Antrieb läuft\r\n\r\nSyntax.: DRVBUSY channel#\r\nBsp.: DRVBUSY 1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DRVMOV", 1, "DRVMOV", "Relativ positionieren", "Angegebene Anzahl Schritte in eine bestimmte Richtung ausgeben.\r\nDir: 0=links, 1=rechts \r\n\r\nSyntax.: DRVMOV channel#, Dir, Quellregister#\r\nBsp.: DRVMOV 1, 0, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DRVMOVI", 1, "DRVMOVI", "Relativ positionieren (unmittelbar)", "Angegebene Anzahl Schritte in eine bestimmte Richtung ausgeben.\r\nDir: 0=links, 1=rechts \r\n\r\nSyntax.: DRVMOVI channel#, Dir, Wert32\r\nBsp.: DRVMOVI 1, 0, 10000");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DRVSETF", 1, "DRVSETF", "Schrittperiodendauer setzen", "Periodendauer = (1/7,5MHz) * Registerinhalt\r\n\r\nSyntax.: DRVSETF channel#, Quellregister+\r\nBsp.: DRVSETF 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DRVSETFI", 1, "DRVSETFI", "Schrittperiodendauer setzen (unmittelbar)", "Periodendauer = (1/7,5MHz) * Konstante 32Bit\r\n\r\nSyntax.: DRVSETFI channel#, Wert32\r\nBsp.: DRVSETFI 1, 10000");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DRVSREF", 1, "DRVSREF", "Referenzfahrtmodus setzen", "0=Keine Referenzfahrt\r\n1=Referenzfahrt mit Endschalter\r\n2=Referenzfahrt mit Stallguard\r\n3=Referenzfahrt gegen Endanschlag\r\n\r\nSyntax.: DRVSREF channel#, Wert32\r\nBsp.: DRVSREF 1, 1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DRVTOA", 1, "DRVTOA", "Zu einer absoluten Position fahren (Register)", "Syntax.: DRVTOA channel#, Register#\r\nBsp.: DRVTOA 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("DRVTOAI", 1, "DRVTOAI", "Zu einer absoluten Position fahren (Imediate)", "Syntax.: DRVTOAI channel#, Position\r\nBsp.: DRVTOA 1, 5000");
            autocompleteItems.Add(item);

            item = new AutocompleteItem("ENDRVI", 0, "ENDRVI", "Antriebstreiber freigeben oder sprerren", "0=sperren, 1=freigeben\r\n\r\nSyntax.: ENDRVI channel#, Wert\r\nBsp.: ENDRVI 1, 1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("EOR", 0, "EOR", "XOR Verknüpfung Register mit Register", "Syntax.: EOR Zielregister#, Quellregister#\r\nBsp.: EOR R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("EORI.L", 0, "EORI.L", "XOR Verknüpfung Register mit Konstante 32Bit", "Syntax.: EORI.L Register#, Wert32\r\nBsp.: EORI.L R0, 0x01");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("EXIT", 0, "EXIT", "Programmausführung der virtuellen Maschine wird angehalten", "Syntax.: EXIT\r\nBsp.: EXIT");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("IN", 0, "IN", "Physikalischen Eingang der Hardware lesen", "Es wird der Zustand vor der Softwareentprellung gelesen\r\n\r\nSyntax.: IN Zielregister#, Port#\r\nBsp.: IN R0, 0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("INDBC", 0, "INDBC", "Physikalischen Eingang der Hardware lesen", "Es wird der Zustand nach der Softwareentprellung gelesen\r\n\r\nSyntax.: INDBC Zielregister#, Port#\r\nBsp.: INDBC R0, 0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("INC", 0, "INC", "Inhalt eines Registers um 1 heraufzählen", "Syntax.: INC Register#\r\nBsp.: INC R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPC", 0, "JMPC", "Springen, wenn Carry Flag gesetzt (Bei Arithmetischer Operation ist ein Übertrag aufgetreten)", "Syntax.: JMPC Adresse16\r\nBsp.: JMPC label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPEQ", 0, "JMPEQ", "Springen, wenn Zero Flag gesetzt (Gleichheit bei CMP)", "Syntax.: JMPEQ Adresse16\r\nBsp.: JMPEQ label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPM", 0, "JMPM", "Springen, wenn Minus Flag gesetzt (Bei CMP ist erster Operand kleiner)", "Syntax.: JMPM Adresse16\r\nBsp.: JMPM label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPH", 0, "JMPH", "Springen, wenn Zero Flag = 0 und Minus Flag = 0 (Bei CMP ist erster Operand größer)", "Syntax.: JMPH Adresse16\r\nBsp.: JMPH label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPHE", 0, "JMPHE", "Springen, wenn Zero Flag = 1 oder Minus Flag = 0 (Bei CMP ist erster Operand größer oder gleich)", "Syntax.: JMPHE Adresse16\r\nBsp.: JMPHE label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPL", 0, "JMPL", "Springen, wenn Zero Flag = 0 und Minus Flag = 1 (Bei CMP ist erster Operand kleiner)", "Syntax.: JMPL Adresse16\r\nBsp.: JMPL label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPLE", 0, "JMPLE", "Springen, wenn Zero Flag = 1 oder Minus Flag = 1 (Bei CMP ist erster Operand kleiner oder gleich)", "Syntax.: JMPLE Adresse16\r\nBsp.: JMPLE label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPNC", 0, "JMPNC", "Springen, wenn Carry Flag gelöscht (Bei Arithmetischer Operation ist kein Übertrag aufgetreten)", "Syntax.: JMNC Adresse16\r\nBsp.: JMPNC label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPNEQ", 0, "JMPNEQ", "Springen, wenn Zero Flag gelöscht (Ungleichheit bei CMP)", "Syntax.: JMNPEQ Adresse16\r\nBsp.: JMPNEQ label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPNM", 0, "JMPNM", "Springen, wenn Minus Flag gelöscht (Bei CMP ist erster Operand größer oder gleich)", "Syntax.: JMNM Adresse16\r\nBsp.: JMPNM label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPNRDY", 0, "JMPNRDY", "Springen, wenn Antrieb nicht in Ruhe ist", "Syntax.: JMPNRDY channel#, Adresse16\r\nBsp.: JMPNRDY 1, label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPNREF", 0, "JMPNREF", "Springen, wenn Antrieb nicht referenziert ist", "Syntax.: JMPNREF channel#, Adresse16\r\nBsp.: JMPNREF 1, label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPRDY", 0, "JMPRDY", "Springen, wenn Antrieb in Ruhe ist", "Syntax.: JMPRDY channel#, Adresse16\r\nBsp.: JMPRDY 1, label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JMPREF", 0, "JMPREF", "Springen, wenn Antrieb referenziert ist", "Syntax.: JMPREF channel#, Adresse16\r\nBsp.: JMPREF 1, label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("JUMP", 0, "JUMP", "Unbedingter Sprung", "Syntax.: JUMP Adresse16\r\nBsp.: JUMP label1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("LD.L", 0, "LD.L", "Inhalt einer RAM-Adresse in ein Register laden", "Syntax.: LD.L Register#, Quelladresse\r\nBsp.: LD.L R0, 95\r\nGültige Zieladressen:\r\n0..95 - RAM\r\n96..99 - MSTIMER1..4\r\n32768..? - userpara Bereich im Flash");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("LDCNT", 0, "LDCNT", "Schrittzähler in ein Register laden", "Syntax.: LDCNT channel#, Register#\r\nBsp.: LDCNT 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("LDIND.L", 0, "LDIND.L", "Inhalt einer RAM-Adresse in ein Register laden (indirekt). RAM-Adresse steht im Quellregister", "Syntax.: LDIND.L Register#, Quellregister#\r\nBsp.: LDIND.L R0, R1\r\nGültige Zieladressen:\r\n0..95 - RAM\r\n96..99 - MSTIMER1..4\r\n32768..? - userpara Bereich im Flash");
            autocompleteItems.Add(item);

            item = new AutocompleteItem("LDPHA", 0, "LDPHA", "Phasenzeiger A des TMC laden.", "Syntax.: LDPHA channel#, Register#\r\nBsp.: LDPHA 1, R0");
            autocompleteItems.Add(item);


            item = new AutocompleteItem("LDQDEC", 0, "LDQDEC", "Inhalt des Quadraturdekoders in ein Register laden", "Syntax.: LDQDEC channel#, Register#\r\nBsp.: LDQDEC 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("LDSTAT", 0, "LDSTAT", "Statusinformation in ein Register laden", "Gültige Werte für Status:\r\n0=Referenzfahrt, 1=Drive Ready\r\n\r\nSyntax.: LDSTAT channel#, Zielregister#, Status\r\nBsp.: LDSTAT 1, R0, 0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("MOV", 0, "MOV", "Inhalt vom Quellregister ins Zielregister laden", "Syntax.: MOV ZielReg#, QuellReg#\r\nBsp.: MOV R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("MOVI.B", 0, "MOVI.B", "Wert (8Bit) in Register laden", "Syntax.: MOVI.B Register#, Wert8\r\nBsp.: MOVI.L R0, 0x12");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("MOVI.W", 0, "MOVI.W", "Wert (16Bit) in Register laden", "Syntax.: MOVI.W Register#, Wert16\r\nBsp.: MOVI.L R0, 0x1234");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("MOVI.L", 0, "MOVI.L", "Wert (32Bit) in Register laden", "Syntax.: MOVI.L Register#, Wert32\r\nBsp.: MOVI.L R0, 0x12345678");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("MUL", 0, "MUL", "Register mit Register multiplizieren", "Syntax.: MUL Zielregister#, Operandregister#\r\nBsp.: MUL R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("MULI.L", 0, "MULI.L", "Register mit Konstante 32Bit multiplizieren", "Syntax.: MULI.L Register#, Wert32\r\nBsp.: MULI.L R0, 0x12345678");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("NOP", 0, "NOP", "No Operation (Keine Operation)", "Syntax.: NOP\r\nBsp.: NOP");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("OR", 0, "OR", "ODER Verknüpfung Register mit Register", "Syntax.: OR Zielregister#, Quellregister#\r\nBsp.: OR R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("ORI.L", 0, "ORI.L", "ODER Verknüpfung Register mit Konstante 32Bit", "Syntax.: ORI.L Register#, Wert32\r\nBsp.: ORI.L R0, 0x01");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("OUT", 0, "OUT", "Physikalischen Ausgang der Hardware setzen (Register). ", "Syntax.: OUT Port#, Quellregister#\r\nBsp.: OUT 0, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("OUTI", 0, "OUTI", "Physikalischen Ausgang der Hardware setzen (unittelbar)", "Syntax.: OUTI Port#, Quellregister#\r\nBsp.: OUTI 0, 1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("POP", 1, "POP", "Wert 32Bit wird vom Stack geholt", "Syntax.: POP Zielregister#\r\nBsp.: POP R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("PUSH", 1, "PUSH", "Registerinhalt 32Bit wird auf den Stack geschoben", "Syntax.: PUSH Quellregister#\r\nBsp.: PUSH R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("RETURN", 1, "RETURN", "Rücksprung aus Unterprogramm. Statusregister und Rücksprungadresse werden vom Stack geholt", "Syntax.: RETURN\r\nBsp.: RETURN");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("RDT", 1, "RDT", "DriveTable abarbeiten", "Syntax.: RDT Channel#\r\nBsp.: RDT 1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SETCUR", 1, "SETCUR", "Aktuellen Fahrstrom sofort setzen", "Syntax.: SETCUR Channel#, Register#\r\nBsp.: SETCUR 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SETSPI", 1, "SETSPI", "Treiber Ansteuermodus Step/Dir oder SPI setzen (0=Step/Dir, 1=SPI)", "Syntax.: SETSPI Channel#, Register#\r\nBsp.: SETSPI 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SDTF", 1, "SDTF", "Eintrag in DriveTable: Schrittfrequenz", "Syntax.: SDTF Channel#, Tabellenindex, Register#\r\nBsp.: SDTF 1, 3, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SDTFI", 1, "SDTFI", "Eintrag in DriveTable: Schrittfrequenz", "Syntax.: SDTFI Channel#, Tabellenindex, Frequent\r\nBsp.: SDTF 1, 3, 5000");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SDTN", 1, "SDTN", "Eintrag in DriveTable: Anzahl Schriite", "Syntax.: SDTN Channel#, Tabellenindex, Register#\r\nBsp.: SDTN 1, 3, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SDTNI", 1, "SDTNI", "Eintrag in DriveTable: Anzahl Schriite", "Syntax.: SDTNI Channel#, Tabellenindex, Schritte\r\nBsp.: SDTN 1, 3, 500");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SHL", 1, "SHL", "Registerinhalt um Anzahl Bits nach links schieben", "Die Anzahl der Bits steht im Quellregister\r\n\r\nSyntax.: SHL Zielregister#, Quellregister#\r\nBsp.: SHL R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SHLI", 1, "SHLI", "Registerinhalt um Anzahl Bits nach links schieben (unmittelbar)", "Die Anzahl der Bits steht in der Konstante\r\n\r\nSyntax.: SHLI Zielregister#, Konstante\r\nBsp.: SHLI R0, 8");
            autocompleteItems.Add(item);


            item = new AutocompleteItem("SHR", 1, "SHR", "Registerinhalt um Anzahl Bits nach rechts schieben", "Die Anzahl der Bits steht im Quellregister\r\nSyntax.: SHR Zielregister#, Quellregister#\r\nBsp.: SHR R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SHRI", 1, "SHRI", "Registerinhalt um Anzahl Bits nach rechts schieben (unmittelbar)", "Die Anzahl der Bits steht in der Konstante\r\n\r\nSyntax.: SHRI Zielregister#, Konstante\r\nBsp.: SHRI R0, 8");
            autocompleteItems.Add(item);

            item = new AutocompleteItem("SPIVAL", 1, "SPIVAL", "Im SPI Modus Phasenstrom ausgeben", "Syntax.: SPIVAL Channel#, Register#{SpuleA}, Register#{SpuleB}\r\nBsp.: SPIVAL 1, R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("ST.L", 0, "ST.L", "Inhalt eines Registers ins RAM speichern", "Syntax.: ST.L Zieladdr, Register#\r\nBsp.: ST.L 95, R0\r\nGültige Zieladressen:\r\n0..95 - RAM\r\n96..99 - MSTIMER1..4\r\n32768..? - userpara Bereich im Flash");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("STCNT", 0, "STCNT", "Schrittzähler setzen.", "Syntax.: STCNT channel#, Register#\r\nBsp.: STCNT 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("STIDRV", 0, "STIDRV", "Fahrstrom für die nächste Positionierung setzen.", "Wertebereich: 0..100\r\nSyntax.: STIDRV channel#, Register#\r\nBsp.: STIDRV 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("STIHLD", 0, "STIHLD", "Haltetrom für den nächste Stillstand setzen.", "Wertebereich: 0..100\r\nSyntax.: STIHLD channel#, Register#\r\nBsp.: STIHLD 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("STIND.L", 0, "STIND.L", "Inhalt eines Registers ins RAM speichern (indirekt). RAM-Adresse steht im Zielregister", "Syntax.: STIND.L Zielregister#, Quellregister#\r\nBsp.: STIND.L R0, R1\r\nGültige Zieladressen:\r\n0..95 - RAM\r\n96..99 - MSTIMER1..4\r\n32768..? - userpara Bereich im Flash");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("STDOVDRI", 0, "STDOVDRI", "Overdrivestrom setzen.", "Dies ist der Fahrstrom für die nächste Positionierung für die Overdrive Haltezeit\r\nWertebereich: 0..100\r\n\r\nSyntax.: STDOVDRI channel#, Wert32\r\nBsp.: STDOVDRI 1, R0");
            autocompleteItems.Add(item);

            item = new AutocompleteItem("STQDEC", 0, "STQDEC", "Quadratordecoder setzen.", "Syntax.: STQDEC channel#, Register#\r\nBsp.: STQDEC 1, R0");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SUB", 0, "SUB", "Subtraktion Register von Register. Ergebnis steht in Zielregister", "Syntax.: SUB Zielregister#, Quellregister#\r\nBsp.: SUB R0, R1");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SUBI.L", 0, "SUBI.L", "Subtraktion Konstante 32Bit von Register. Ergebnis steht in Zielregister", "Syntax.: SUBI.L Zielregister#, Wert32\r\nBsp.: SUBI.L R0, 1000");
            autocompleteItems.Add(item);
            item = new AutocompleteItem("SWAP", 0, "SWAP", "Die beiden 16Bit Hälften eines Registers vertauschen", "Syntax.: SWAP Zielregister#\r\nBsp.: SWAP R0");
            autocompleteItems.Add(item);




            // The list is handed to the menu only once it is complete; later changes to
            // autocompleteItems would still reach the hover lookup and the help dialog, which read
            // the field directly.
            acm.Items.SetAutocompleteItems(autocompleteItems);
        }

        /// <summary>
        /// Set by SourceEditorTabPage; the editor itself does not use it.
        /// </summary>
        public string SheetName
        {
            get;
            set;
        }

        /// <summary>
        /// Laden einer xml Datei wird von der Seite aufgerufen
        /// </summary>
        internal void LoadFromXml(XmlNode node)
        {
            // Clearing first means a node without a "lines" child, or an empty one, leaves the
            // editor blank instead of keeping the previous text.
            this.Text = "";

            // The indexer returns the first child element named "lines", or null if there is none.
            XmlNode linesNode = node["lines"];
            if (linesNode != null)
            {
                // remaining counts all child nodes of "lines", and a line break goes after each
                // "line" element while remaining is still above zero. For three "line" children a,
                // b and c, the result is "a\r\nb\r\nc", with no trailing break.
                int remaining = linesNode.ChildNodes.Count;

                // The foreach casts every child of "lines" to XmlElement, so the node is expected
                // to hold only elements; SaveToXml writes it that way.
                foreach (XmlElement lineElement in linesNode)
                {
                    // Other element names are skipped but still count in remaining. With children
                    // line a, x, line b, remaining goes 3 to 2 after a (break added) and 2 to 1
                    // after b (break added), giving "a\r\nb\r\n".
                    if (lineElement.Name == "line")
                    {
                        // Each append assigns the whole Text again, so the editor content is
                        // rebuilt once per line.
                        this.Text = this.Text + lineElement.InnerText;
                        remaining--;
                        if (remaining > 0)
                            this.Text = this.Text + "\r\n";
                    }
                }
            }
        }

        /// <summary>
        /// Speichern einer Xml Datei wird von der Seite aufgerufen
        /// </summary>
        internal void SaveToXml(XmlWriter writer)
        {
            // Writes one "line" element per entry of Lines inside a "lines" element at the
            // writer's current position; LoadFromXml joins them again with "\r\n". The caller owns
            // the writer and keeps it open.
            writer.WriteStartElement("lines");
            foreach (string line in this.Lines)
            {
                // WriteElementString escapes markup characters, and an empty editor line still
                // produces an empty "line" element, so blank lines survive a save and load.
                writer.WriteElementString("line", line);
            }
            writer.WriteEndElement();

        }

        /// <summary>
        /// Maus bewegt
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The base handler runs first so the editor's own mouse handling, including its
            // tooltip timing, sees the move before the position is stored.
            base.OnMouseMove(e);
            // The ToolTipNeeded handler reads this value later, as its event does not supply the
            // position used here.
            mousePoint = e.Location;

            if (TooTipShown == true)
            {
                System.Diagnostics.Debug.WriteLine("TTClose");
                TooTipShown = false;
            }



        }

        //Wort unter Mausposition holen
        private string getWordAtPosition(Place place)
        {
            // Precondition, kept by the ToolTipNeeded handler: place.iChar is a valid index into
            // the line, which is therefore non-empty.
            string line = this.Lines[place.iLine];

            // Walks left from the hovered character until it reaches a space or tab or index 0.
            int start = place.iChar;
            while ((start > 0) && (line[start] != ' ' && line[start] != '\t'))
            {
                start--;
            }

            // The scan stops on the separator itself, so one step forward puts start on the word's
            // first character. At index 0 with a non-blank character nothing moves, so a word at
            // the line start keeps its first letter.
            if ((line[start] == ' ') || (line[start] == '\t'))
            {
                start++;
            }



            // Walks right until a space, a tab or the end of the line. For "  ADD R0, R1" at iChar
            // 3, start ends at 2 and end at 5, giving "ADD".
            int end = start;
            while ((end < line.Length) && (line[end] != ' ' && line[end] != '\t'))
            {
                end++;
            }
            string result = "";

            // If the hovered character is itself a space, start moves past it and the following
            // word is returned; a trailing space at the end of the line leaves end equal to start
            // and yields "".
            if (end > start)
                result = line.Substring(start, end - start);

            return result;
        }

        private void FastHighlightEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must be exactly Control, so Ctrl+Shift+Space does not open the menu.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.Space)
            {
                // Show(true) opens the menu in forced mode, so it appears without a typed fragment
                // of MinFragmentLength characters.
                if (acm != null)
                    acm.Show(true);
                // The key is marked handled even when no menu exists, so Ctrl+Space triggers no
                // further processing by the editor on either constructor path.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Baut einen Hilfedialog basierend auf den  AutocompleteItem auf.
        /// </summary>
        private void BuildHelpTextFromAutocompletion()
        {
            // The dialog receives the same list the menu and hover tips use, so help, completion
            // and tips always describe the same instructions.
            DialogShowHelp hlp = new DialogShowHelp();
            hlp.Items = autocompleteItems;
            // ShowDialog blocks until the user closes the dialog, and only then is it disposed on
            // the next line.
            hlp.ShowDialog();
            hlp.Dispose();

        }

        /// <summary>
        /// Zeigt die Hilfe unter F1
        /// </summary>
        public void ShowHelp()
        {
            // Public entry point for the same help dialog that F1 opens, for callers outside the
            // control.
            BuildHelpTextFromAutocompletion();
        }

        /// <summary>
        /// Hilfe Event F1.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // The base method is not called, so subscribers to HelpRequested are not raised for
            // this control.
            BuildHelpTextFromAutocompletion();
            // Marking the event handled stops WinForms from passing the help request on to the
            // parent control.
            hevent.Handled = true;
        }


    }
}
