using System;
using System.Windows.Forms;

namespace SCCMBulkListProcessor
{
    /// <summary>
    /// Entry point of SCCM Bulk List Processor
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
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
