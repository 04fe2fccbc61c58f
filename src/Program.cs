/*
 * Starts the app by running Form1 on a single-threaded apartment thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace LorbeNex
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
