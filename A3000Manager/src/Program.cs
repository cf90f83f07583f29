using System;
using System.Windows.Forms;

namespace A3000.Manager
{
    static class Program
    {
        /// <summary>
        /// Starts the manager. Connection (ECC, DEMO ...) and options come from "A3000 OPEN.config" in the application data folder.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Manager());
        }
    }
}
