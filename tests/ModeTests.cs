/*
 * Covers gamepad mode, reloading the options, and the stroke command that sleeps and wakes the
 * window. Button state is set by writing the state file, and strokes are made by jumping the
 * cursor 500 px left and right with Tick calls in between.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static ShinobiClick.Tests.Helpers;

namespace ShinobiClick.Tests
{
    // the gamepad mode and the sleep
    public class ModeTests
    {
        static void Press(string state)
        {
            // The pump gives the gamepad object time to notice the new file contents and raise its
            // events.
            File.WriteAllText(Helpers.JoyState, state);
            Helpers.Pump(100);
        }

        // strokes right and left of 500 px, idle ticks after each
        static void Command(MainForm form, int idle)
        {
            // Each jump between x 100 and 600 is 500 px, past the YokoIdouSize of 400 that Store
            // writes, giving right, left, right and left strokes to match the stored MoveCommand.
            Cursor.Position = new Point(100, 400);
            Helpers.Tick(form, 1);
            foreach (int x in new[] { 600, 100, 600, 100 })
            {
                Cursor.Position = new Point(x, 400);
                // Idle ticks add to CommandCount without making strokes.
                Helpers.Tick(form, 1 + idle);
            }
        }

        [Fact]
        public void GamepadPressMarksAndTheMoveDecides()
        {
            // Gamepad mode with a state file, so Init finds a gamepad, and with no button down.
            Helpers.Store(() => CData.KetteiKind = E_KetteiKind.joy, "0000000000");
            using (Target target = new Target("Target", Area))
            using (MainForm form = Helpers.Start())
            {
                // resting marks nothing
                Helpers.RestAndMove(form, Rest, 100, 0);
                // With the gamepad in use stillness is ignored, so resting and moving clicks
                // nothing.
                Assert.Empty(target.Log);

                // a press, then a move
                Cursor.Position = Rest;
                Press("0100000000");
                Cursor.Position = new Point(Rest.X + 100, Rest.Y);
                // The press has marked Rest, and this tick sees a 100 px rightward move and
                // right-clicks there, as Store maps Right.
                Helpers.Tick(form, 1);
                Press("0000000000");
                Helpers.Pump(200);
                Assert.Equal(new[] { "Right down " + Rest, "Right up " + Rest }, target.Log);

                // a press released without a move
                target.Log.Clear();
                // Pressed and released with the cursor still: the release cancels the mark, so the
                // following move clicks nothing.
                Press("0100000000");
                Press("0000000000");
                Cursor.Position = new Point(Rest.X + 100, Rest.Y);
                Helpers.Tick(form, 1);
                Helpers.Pump(200);
                Assert.Empty(target.Log);
            }
        }

        [Fact]
        public void WithoutTheGamepadRestingDecides()
        {
            // Gamepad mode with no state file: Init fails, the gamepad is stopped, and stillness
            // decides as usual.
            Helpers.Store(() => CData.KetteiKind = E_KetteiKind.joy);
            using (Target target = new Target("Target", Area))
            using (MainForm form = Helpers.Start())
            {
                Helpers.RestAndMove(form, Rest, 100, 0);
                Assert.Equal(new[] { "Right down " + Rest, "Right up " + Rest }, target.Log);
            }
        }

        [Fact]
        public void ReloadStartsAndStopsTheGamepad()
        {
            // Seisi mode leaves the gamepad stopped even though a state file exists.
            Helpers.Store(null, "0000000000");
            using (MainForm form = Helpers.Start())
            {
                Assert.False(form.Joy.isUsing());
                Helpers.Store(() => CData.KetteiKind = E_KetteiKind.joy, "0000000000");
                // Each posted option message reloads the stored mode and starts or stops the
                // gamepad to match.
                CData.PostOptionMessage();
                Helpers.Pump(300);
                Assert.True(form.Joy.isUsing());

                Helpers.Store(null, "0000000000");
                CData.PostOptionMessage();
                Helpers.Pump(300);
                Assert.False(form.Joy.isUsing());
            }
        }

        [Fact]
        public void MoveCommandSleepsAndWakes()
        {
            Helpers.Store(null);
            using (Target target = new Target("Target", Area))
            using (MainForm form = Helpers.Start())
            {
                Command(form, 0);
                Assert.True(form.Sleeping);

                // asleep, nothing is clicked
                Helpers.RestAndMove(form, Rest, 100, 0);
                // While asleep, Timer_Tick returns right after checking strokes, so there is no
                // mark and no click.
                Assert.Empty(target.Log);

                // The same command wakes the window again.
                Command(form, 0);
                Assert.False(form.Sleeping);
                Helpers.RestAndMove(form, Rest, 100, 0);
                Assert.Equal(new[] { "Right down " + Rest, "Right up " + Rest }, target.Log);
            }
        }

        [Fact]
        public void StrokesSlowerThanCommandTimeDoNotCount()
        {
            Helpers.Store(() => CData.CommandTime = 5);
            using (MainForm form = Helpers.Start())
            {
                // Trace with CommandTime 5: the first stroke sets the count to 0 and each later
                // tick adds one, so the second stroke lands at 3. By the third stroke the count
                // reaches 6, past 5, so the sequence restarts and four strokes are never seen
                // together.
                Command(form, 2);
                Assert.False(form.Sleeping);
            }
        }

        [Fact]
        public void StartSleepStartsAsleep()
        {
            // StartSleep is read at construction, so the window starts asleep.
            Helpers.Store(() => CData.StartSleep = true);
            using (MainForm form = Helpers.Start())
            {
                Assert.True(form.Sleeping);
            }
        }
    }
}
