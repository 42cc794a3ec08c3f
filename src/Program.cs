/*
 * Runs the Windows Forms message loop on an STA thread until MainWindow closes.
 */
using System;
using System.Windows.Forms;

namespace DOCXMigrator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainWindow());
        }
    } // class Program
} // namespace DOCXMigrator
