using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace DiagramLib.Tests
{
    /// <summary>
    /// The host's part, as the program does it: a designer with its boards, save and load of the
    /// project (SaveProject / LoadProject / ProjectLoadComplete), compile, and a user who answers
    /// an element's dialog.
    /// </summary>
    internal static class DesignerHelpers
    {
        /// <summary>
        /// A designer whose host is the first board and that knows all the boards given.
        /// </summary>
        public static GraphicDesigner NewDesigner(params SmartStepDeviceInfo[] boards)
        {
            GraphicDesigner designer = new GraphicDesigner();
            designer.HostDevice = boards[0];
            designer.GetDevices = () => boards.ToList();
            return designer;
        }

        public static DiagramPanel MainPanel(GraphicDesigner designer)
        {
            return ((DiagramTabPage)designer.GetTabPages()[0]).GetDiagramPanel();
        }

        /// <summary>
        /// The project node that the host writes into its file.
        /// </summary>
        public static XmlElement Save(GraphicDesigner designer)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                designer.SaveProject(writer);
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            return doc.DocumentElement;
        }

        /// <summary>
        /// Saves the project and loads it into a new designer with the same boards.
        /// </summary>
        public static GraphicDesigner SaveAndLoad(GraphicDesigner designer)
        {
            GraphicDesigner loaded = NewDesigner(designer.GetDevices().ToArray());
            loaded.LoadProject(Save(designer));
            loaded.ProjectLoadComplete();
            return loaded;
        }

        /// <summary>
        /// Opens the project as the program does once its board is unplugged: the host stays, the
        /// list of boards is empty.
        /// </summary>
        public static GraphicDesigner LoadUnplugged(GraphicDesigner designer)
        {
            GraphicDesigner loaded = NewDesigner(designer.HostDevice);
            loaded.GetDevices = () => new List<SmartStepDeviceInfo>();
            loaded.LoadProject(Save(designer));
            loaded.ProjectLoadComplete();
            return loaded;
        }

        /// <summary>
        /// Compiles as the host does and returns the assembler text with "\n" line ends, runs of
        /// blanks folded to one and no blank at a line's end, so columns do not matter.
        /// </summary>
        public static string Compile(GraphicDesigner designer, enCompileMode mode = enCompileMode.Debug)
        {
            List<string> messages = new List<string>();
            designer.OnMessageOut += (m, c, i) => messages.Add(m);
            string file = Path.GetTempFileName();
            try
            {
                CodeGenerator.enCGErrorCodes err = designer.Compile(file, mode);
                Assert.True(err == CodeGenerator.enCGErrorCodes.CG_NO_ERROR, err + ": " + string.Join("; ", messages));
                string text = Regex.Replace(File.ReadAllText(file).Replace("\r\n", "\n"), "[ \t]+", " ");
                return text.Replace(" \n", "\n");
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A press of the mouse button on the middle of the element.
        /// </summary>
        public static void Press(DiagramPanel panel, DiagramElement el, MouseButtons button)
        {
            MouseEventArgs e = new MouseEventArgs(button, 1, el.Location.X + el.Size.Width / 2, el.Location.Y + el.Size.Height / 2, 0);
            typeof(DiagramPanel).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { e });
        }

        /// <summary>
        /// Clicks an entry of the element menu that the last right click opened.
        /// </summary>
        public static void Click(DiagramPanel panel, string entry)
        {
            panel.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == entry).PerformClick();
        }

        /// <summary>
        /// Once the next dialog of type T is open and idle, does what the user does in it and
        /// closes it with the given button.
        /// </summary>
        public static void AnswerDialog<T>(Action<T> edit, DialogResult result) where T : Form
        {
            EventHandler answer = null;
            answer = (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dialog == null)
                    return;
                Application.Idle -= answer;
                edit(dialog);
                dialog.DialogResult = result;
            };
            Application.Idle += answer;
        }
    }
}
