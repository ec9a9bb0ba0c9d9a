using System;
using System.Windows.Forms;

namespace SmartStepApp
{
    static class Program
    {
        /// <summary>
        /// Startet das Hauptfenster mit Designer und Steuerungsverbindung
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
