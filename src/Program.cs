/*
 * Entry point that opens the menu, passing the first command-line argument, or an empty string, as
 * urlUtama.
 */
using System;
using System.Windows.Forms;

namespace Obsalin
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new FrmMenu(args.Length > 0 ? args[0] : ""));
        }
    }
}
