using System;
using System.Windows.Forms;

namespace QuickBooksSync
{
    static class Program
    {
        /// <summary>
        /// The program's start: the main window, whose images come from this assembly.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Constants.cAssembly = typeof(Program).Assembly;
            Application.Run(new frmMain());
        }
    }
}
