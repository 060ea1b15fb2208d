/*
 * Exercises start-up and the click cycle end to end. It covers embedded resources and sound cues,
 * rest-then-move clicks in each configured direction, the drag and drop pair and window placement
 * for every position. It also checks reloading by posted message and how LoadReg treats unknown,
 * mode-dependent and missing registry values.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static ShinobiClick.Tests.Helpers;

namespace ShinobiClick.Tests
{
    public class StartTests
    {
        [Fact]
        public void ResourcesAndSoundCuesLoad()
        {
            // every picture, the icon and every sound are embedded
            foreach (PropertyInfo p in typeof(Properties.Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
            {
                // Reflection reads the static resource properties and skips the ResourceManager
                // and culture ones; every other property must return a value.
                if (p.PropertyType != typeof(System.Resources.ResourceManager) && p.PropertyType != typeof(System.Globalization.CultureInfo))
                {
                    Assert.True(p.GetValue(null) != null, p.Name);
                }
            }

            // SoundInit loads each cue into its player
            ControlMouse.SoundInit();
            // Each static field of type SoundPlayer must have a stream and be fully loaded; other
            // static fields are passed over by the type check.
            foreach (FieldInfo f in typeof(ControlMouse).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                System.Media.SoundPlayer player = f.GetValue(null) as System.Media.SoundPlayer;
                if (f.FieldType == typeof(System.Media.SoundPlayer))
                {
                    Assert.True(player.Stream != null && player.IsLoadCompleted, f.Name);
                }
            }
        }

        [Fact]
        public void RestThenMoveClicksAtTheRestPoint()
        {
            Helpers.Store(null);
            using (Target target = new Target("Target", Area))
            using (MainForm form = Helpers.Start())
            {
                // Right: a right click, the pointer back on the rest point
                Helpers.RestAndMove(form, Rest, 100, 10);
                // The move (+100,+10) is mostly horizontal, so Right, which Store maps to
                // RightClick. With UseNotJump false the pointer is put back on Rest.
                Assert.Equal(Rest, Cursor.Position);
                Assert.Equal(new[] { "Right down " + Rest, "Right up " + Rest }, target.Log);

                // Up: a double click
                target.Log.Clear();
                // The move (+10,-100) is vertical and negative in y, so Up, mapped to DoubleClick
                // and seen as two press-release pairs.
                Helpers.RestAndMove(form, Rest, 10, -100);
                Assert.Equal(new[] { "Left down " + Rest, "Left up " + Rest, "Left down " + Rest, "Left up " + Rest }, target.Log);

                // UseNotJump: the click lands where the pointer is
                target.Log.Clear();
                // Setting this in memory is enough, because DoClick reads CData directly.
                CData.UseNotJump = true;
                Helpers.RestAndMove(form, Rest, -100, 0);
                Point moved = new Point(Rest.X - 100, Rest.Y);
                Assert.Equal(moved, Cursor.Position);
                // Left maps to LeftClick, and the press and release are expected at the moved
                // point, where the pointer stayed.
                Assert.Equal(new[] { "Left down " + moved, "Left up " + moved }, target.Log);

                // Nothing: no click
                target.Log.Clear();
                // Nothing has no case in DoClick, so the decision is spent without any button
                // event.
                CData.MoveLeft = E_ClickKind.Nothing;
                Helpers.RestAndMove(form, Rest, -100, 0);
                Assert.Empty(target.Log);
            }
        }

        [Fact]
        public void DragPressesAndTheNextDecisionReleases()
        {
            Helpers.Store(null);
            using (Target target = new Target("Target", Area))
            using (MainForm form = Helpers.Start())
            {
                // Down maps to Drag, so only the press arrives and the button stays held.
                Helpers.RestAndMove(form, Rest, 0, 100);
                Assert.Equal(new[] { "Left down " + Rest }, target.Log);

                // whatever the move, the button is released
                Point drop = new Point(Rest.X + 50, Rest.Y - 50);
                // The next rest is at drop and the move goes right, but while dragging any
                // direction releases, so the up lands at drop.
                Helpers.RestAndMove(form, drop, 100, 0);
                Assert.Equal(new[] { "Left down " + Rest, "Left up " + drop }, target.Log);
            }
        }

        [Fact]
        public void WinPosPlacesTheWindow()
        {
            foreach (E_WinPos pos in Enum.GetValues(typeof(E_WinPos)))
            {
                Helpers.Store(() => CData.WinPos = pos);
                using (MainForm form = Helpers.Start())
                {
                    Rectangle wa = Screen.PrimaryScreen.WorkingArea;
                    int[] xs = { wa.Left, wa.Left + (wa.Width - form.Width) / 2, wa.Right - form.Width };
                    int[] ys = { wa.Top, wa.Top + (wa.Height - form.Height) / 2, wa.Bottom - form.Height };
                    // want is indexed by the enum's integer value, so its order must follow
                    // E_WinPos's declared values. Entry 0 is the window's own location and always
                    // matches.
                    Point[] want =
                    {
                        form.Location,
                        new Point(xs[1], ys[0]), new Point(xs[2], ys[0]), new Point(xs[2], ys[1]), new Point(xs[2], ys[2]),
                        new Point(xs[1], ys[2]), new Point(xs[0], ys[2]), new Point(xs[0], ys[1]), new Point(xs[0], ys[0])
                    };
                    Assert.Equal(want[(int)pos], form.Location);
                }
            }
        }

        [Fact]
        public void PostedOptionMessageReloadsTheOptions()
        {
            Helpers.Store(null);
            using (MainForm form = Helpers.Start())
            {
                // The registry holds hidari_sita while memory says Stay, so the window moves only
                // if the message handler reloads from the registry.
                Helpers.Store(() => CData.WinPos = E_WinPos.hidari_sita);
                CData.WinPos = E_WinPos.Stay;
                CData.PostOptionMessage();
                Helpers.Pump(300);

                Rectangle wa = Screen.PrimaryScreen.WorkingArea;
                Assert.Equal(E_WinPos.hidari_sita, CData.WinPos);
                // hidari_sita puts the window at the left edge and the bottom of the working area,
                // as in Place.
                Assert.Equal(new Point(wa.Left, wa.Bottom - form.Height), form.Location);
            }
        }

        [Fact]
        public void LoadRegRules()
        {
            // an unknown KetteiKind reads as Seisi
            Helpers.Store(() => CData.UseMouseLock = true);
            // The value 7 is written straight to the registry, bypassing CData. LoadReg reads it
            // as Seisi, and UseMouseLock keeps the true that Store wrote.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ShinobiClick\\Env").SetValue("KetteiKind", 7);
            CData.LoadReg();
            Assert.Equal(E_KetteiKind.Seisi, CData.KetteiKind);
            Assert.True(CData.UseMouseLock);

            // mouse mode turns UseMouseLock off
            Helpers.Store(() => { CData.KetteiKind = E_KetteiKind.mouse; CData.UseMouseLock = true; });
            // In mouse mode LoadReg forces UseMouseLock to false even though true was stored.
            CData.LoadReg();
            Assert.Equal(E_KetteiKind.mouse, CData.KetteiKind);
            Assert.False(CData.UseMouseLock);

            // a missing key leaves the values
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\ShinobiClick");
            // With the key gone, LoadReg keeps the value already in memory, here 42.
            CData.SeisiTime = 42;
            CData.LoadReg();
            Assert.Equal(42, CData.SeisiTime);
        }
    }
}
