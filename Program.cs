/*
 * Starts the program by running a Form1 window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace TestRvConverter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
