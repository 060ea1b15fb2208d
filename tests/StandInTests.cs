/*
 * Checks ControlMouse, CData.GetClickKind and the gamepad object on their own, without the main
 * window's timer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ShinobiClick.Tests
{
    public class StandInTests
    {
        [Fact]
        public void MoveAndClicksHappenOnTheDisplay()
        {
            // The sound players are set up before a ControlMouse is made, as the main window does.
            ControlMouse.SoundInit();
            ControlMouse mouse = new ControlMouse();
            using (Target target = new Target("Target", new Rectangle(300, 200, 400, 300)))
            {
                Point pt = new Point(451, 333);
                mouse.Move(pt);
                // Move puts the pointer exactly on the point given.
                Assert.Equal(pt, Cursor.Position);

                mouse.LeftClick(pt);
                mouse.RightClick(pt);
                Helpers.Pump(300);
                // Each click reaches the window as a press and a release at the same screen point,
                // the left click before the right.
                Assert.Equal(new[] { "Left down " + pt, "Left up " + pt, "Right down " + pt, "Right up " + pt }, target.Log);
            }
        }

        [Fact]
        public void LeftClickOnlyWindowGivesLeftClickForEveryDirection()
        {
            Helpers.Store(null);
            // At a point on a window with this title, every direction tested gives LeftClick,
            // overriding the mapping Store wrote.
            using (Target panel = new Target("HeartyLadder-Panel", new Rectangle(300, 200, 200, 200)))
            {
                foreach (E_Move move in new[] { E_Move.Right, E_Move.Up, E_Move.Down })
                {
                    Assert.Equal(E_ClickKind.LeftClick, CData.GetClickKind(move, new Point(400, 300)));
                }

                // elsewhere, the kind that CData maps
                Point elsewhere = new Point(800, 600);
                Assert.Equal(E_ClickKind.RightClick, CData.GetClickKind(E_Move.Right, elsewhere));
                Assert.Equal(E_ClickKind.DoubleClick, CData.GetClickKind(E_Move.Up, elsewhere));
                Assert.Equal(E_ClickKind.Drag, CData.GetClickKind(E_Move.Down, elsewhere));
            }
        }

        [Fact]
        public void JoyStickReportsTheStateFile()
        {
            Helpers.Store(null);
            VelleZo.JoyStick joy = new VelleZo.JoyStick();
            List<string> log = new List<string>();
            joy.OnButtonDown += (s, e) => log.Add("down " + e.m_num);
            joy.OnButtonUp += (s, e) => log.Add("up " + e.m_num);

            // no state file, no gamepad
            Assert.False(joy.Init());

            File.WriteAllText(Helpers.JoyState, "0000000000");
            Assert.True(joy.Init());
            joy.Start();
            // Setting one digit and then clearing it gives exactly one down and one up, which the
            // test expects to be reported as button 2.
            File.WriteAllText(Helpers.JoyState, "0010000000");
            Helpers.Pump(100);
            File.WriteAllText(Helpers.JoyState, "0000000000");
            Helpers.Pump(100);
            joy.Stop();
            Assert.Equal(new[] { "down 2", "up 2" }, log);
        }
    }
}
