/*
 * Starts the Windows Forms application on an STA thread and runs FormMain until its window closes.
 */
using System;
using System.Windows.Forms;

namespace FileServer;

internal static class Program
{
    /// <summary>
    ///     应用程序的主入口点。
    /// </summary>
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new FormMain());
    }
}
