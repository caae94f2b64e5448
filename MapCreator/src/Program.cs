using System;
using System.Windows.Forms;

namespace Map_Creator
{
    static class Program
    {
        /// <summary>
        /// Starts the editor with its main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm.MapEditor());
        }
    }
}
