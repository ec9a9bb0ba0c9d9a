/*
 * Builds the minimal starting diagram: one path named MainPath, added to the caller's list, placed
 * at (200, 20), and holding a start element followed by an end element.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

using DejaVu;
using DejaVu.Collections.Generic;


namespace DiagramLib
{
    public static class TestCases
    {
        public static void BuildEmptyDiagram(UndoRedoList<DiagramPath> list, DiagramPanel dPanel)
        {
            DiagramPath dp = new DiagramPath(dPanel, true);
            dp.Name = "MainPath";            
            list.Add(dp);

            dp.Location = new Point(200, 20);

            DeStart dStart = new DeStart();
            dp.AddItem(dStart);

            DeEnd dEnd = new DeEnd();
            dp.AddItem(dEnd);
        }
    }
}
