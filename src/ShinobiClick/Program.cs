/*
 * Starts the application by running the main window's message loop on an STA thread until the
 * window closes.
 */
using System;
using System.Windows.Forms;

namespace ShinobiClick
{
    static class Program
    {
        // ---------------
        //  起動
        // ---------------
        [STAThread]
        static void Main()
        {
            // メインウィンドウを動かす
            Application.Run(new MainForm());
        }
    }
}
