/*
 * Shared test plumbing. Store writes a fixed option set to the registry and prepares the gamepad
 * state file. Start builds the main window with its timer stopped, and Tick and RestAndMove drive
 * it by calling Timer_Tick directly, while Target windows record the button events that arrive.
 * Pump keeps the message loop turning so posted messages and synthesised clicks are delivered
 * before assertions run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// One display, one pointer and one registry: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShinobiClick.Tests
{
    // A window that logs the mouse buttons that reach it, at their screen points
    class Target : Form
    {
        /// <summary>
        /// Each entry is the button, down or up, and a screen point, so it matches strings the
        /// tests build from a Point.
        /// </summary>
        public List<string> Log = new List<string>();

        public Target(string text, Rectangle bounds)
        {
            this.Text = text;
            this.StartPosition = FormStartPosition.Manual;
            this.Bounds = bounds;
            // PointToScreen turns the client-relative event location into screen coordinates, the
            // same frame as Cursor.Position.
            this.MouseDown += (s, e) => this.Log.Add(e.Button + " down " + this.PointToScreen(e.Location));
            this.MouseUp += (s, e) => this.Log.Add(e.Button + " up " + this.PointToScreen(e.Location));
            this.Show();
            // Pumping lets the window appear before any click is aimed at it.
            Helpers.Pump(200);
        }
    }

    static class Helpers
    {
        // a target window, and a rest point on it
        public static readonly Rectangle Area = new Rectangle(300, 200, 400, 300);
        /// <summary>
        /// Rest lies inside Area, which spans x 300 to 700 and y 200 to 500, so moves of 100 px
        /// from it stay on the target.
        /// </summary>
        public static readonly Point Rest = new Point(500, 350);

        // the gamepad stand-in's state file
        public static readonly string JoyState = System.IO.Path.Combine(Environment.CurrentDirectory, "joy-state");

        // ---------------
        //  メッセージを回す
        // ---------------
        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        // ---------------
        //  設定を保存する
        // ---------------
        public static void Store(Action change, string joyState = null)
        {
            // Every option is reset to this baseline before change runs, so a test states only
            // what differs and nothing carries over from earlier tests.
            CData.KetteiKind = E_KetteiKind.Seisi;
            CData.StartSleep = false;
            CData.SeisiTime = 3;
            CData.CommandTime = 30;
            CData.mToukado = 7;
            CData.MoveCommand = "右左右左";
            CData.TateIdouSize = 400;
            CData.YokoIdouSize = 400;
            CData.WinPos = E_WinPos.Stay;
            CData.MoveLeft = E_ClickKind.LeftClick;
            CData.MoveRight = E_ClickKind.RightClick;
            CData.MoveUp = E_ClickKind.DoubleClick;
            CData.MoveDown = E_ClickKind.Drag;
            CData.UseNotJump = false;
            CData.UseMouseLock = false;
            if (change != null)
            {
                change();
            }
            // Writing to the registry is what counts, because the constructor and the option
            // message read options back through LoadReg.
            CData.WriteReg();
            // the gamepad's buttons, or no gamepad
            Environment.SetEnvironmentVariable("T_JOY_STATE", JoyState);
            // Deleting the file means no gamepad unless joyState is given.
            System.IO.File.Delete(JoyState);
            if (joyState != null)
            {
                System.IO.File.WriteAllText(JoyState, joyState);
            }
        }

        // ---------------
        //  Main と同じウィンドウ(タイマーはテストが回す)
        // ---------------
        public static MainForm Start()
        {
            MainForm form = new MainForm();
            // The timer is stopped so that ticks happen only when a test calls Tick.
            form.Timer.Stop();
            form.Show();
            Pump(100);
            return form;
        }

        public static void Tick(MainForm form, int n)
        {
            for (int i = 0; i < n; i++)
            {
                form.Timer_Tick(null, EventArgs.Empty);
            }
        }

        // ---------------
        //  pt で静止してから (dx, dy) 動く
        // ---------------
        public static void RestAndMove(MainForm form, Point pt, int dx, int dy)
        {
            Cursor.Position = pt;
            // One tick more than SeisiTime: the first tick at a new position only restarts the
            // still spell, and SeisiTime more ticks mark it. With SeisiTime 3 that is four ticks.
            Tick(form, CData.SeisiTime + 1);
            Cursor.Position = new Point(pt.X + dx, pt.Y + dy);
            Tick(form, 1);
            // Gives the synthesised clicks time to reach the target window.
            Pump(300);
        }
    }
}
