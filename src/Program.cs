/*
 * Starts the program by running FormMain's message loop with visual styles turned on.
 */
using System;
using System.Windows.Forms;

namespace UsbApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }
}
