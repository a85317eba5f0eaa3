using System;
using System.Windows.Forms;

namespace BellaZa
{
    static class Program
    {
        /// <summary>
        /// Starts the main window; a package path given as the argument is opened in it.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                frmMain.realFilePath = args[0];
                frmMain.blnopen = true;
            }
            Application.EnableVisualStyles();
            Application.Run(new frmMain());
        }
    }
}
