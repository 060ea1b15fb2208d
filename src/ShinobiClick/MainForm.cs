/*
 * Turns pointer pauses and moves into mouse clicks. Every 100 ms tick reads the cursor and first
 * feeds it to the stroke check that toggles sleep. When awake, the tick either counts still ticks
 * until a rest point is marked or, once a point is marked, lets a move past Hutoumaido pick a
 * direction and click there. A gamepad press can mark the rest point instead, and while the
 * gamepad is in use stillness marks nothing. Options come from CData, and a posted option message
 * reloads them, re-places the window and starts or stops the gamepad.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShinobiClick
{
    /// <summary>
    /// The resident window: a 100 ms timer watches the cursor, marks the rest point and lets the
    /// next move decide the click; the move command puts it to sleep and wakes it.
    /// </summary>
    class MainForm : Form
    {
        // オプション変更のメッセージ
        internal const int WM_OPTION = 0x04C4;

        private ControlMouse Mouse;
        internal VelleZo.JoyStick Joy;
        private PictureBox Picture;
        /// <summary>
        /// Internal so tests can stop it and call Timer_Tick themselves.
        /// </summary>
        internal Timer Timer;

        // 静止の判定
        private Point SeisiPoint;
        /// <summary>
        /// SeisiPoint is where the current still spell began, and SeisiCount is how many ticks the
        /// cursor has stayed within Hutoumaido of it. The point does not follow small drift, so
        /// slow creep ends the spell once it leaves the tolerance.
        /// </summary>
        private int SeisiCount;

        // 静止点
        private bool Marked;
        /// <summary>
        /// RestPoint is set by Mark and read by DoClick, which runs only while Marked is true.
        /// </summary>
        private Point RestPoint;

        // ドラッグ中
        private bool Dragging;

        // 移動命令とスリープ
        internal bool Sleeping;
        /// <summary>
        /// StrokePoint moves only when a stroke is recorded, so each stroke is measured from the
        /// last stroke rather than from the previous tick, and a slow sweep still counts.
        /// </summary>
        private Point StrokePoint;
        /// <summary>
        /// Starts empty, not null, because CheckCommand reads its Length and appends to it.
        /// </summary>
        private String Strokes = "";
        /// <summary>
        /// Ticks since the first stroke of the current sequence.
        /// </summary>
        private int CommandCount;

        // ---------------
        //  初期化
        // ---------------
        public MainForm()
        {
            // 設定とサウンドを読み込む
            CData.LoadReg();
            ControlMouse.SoundInit();
            this.Mouse = new ControlMouse();

            // ウィンドウと状態の絵
            this.Text = "ShinobiClick";
            this.Icon = Properties.Resources.sinobi;
            this.TopMost = true;
            this.Picture = new PictureBox();
            this.Picture.Dock = DockStyle.Fill;
            this.Picture.Image = Properties.Resources.m_Nomal;
            this.Controls.Add(this.Picture);
            // The client area takes the picture's size before Place runs, because Place centres
            // and aligns the window using its final Width and Height.
            this.ClientSize = this.Picture.Image.Size;
            this.Place();

            // 静止と移動命令は今の位置から測る
            this.SeisiPoint = Cursor.Position;
            // Without this, the default (0,0) stroke origin would make the first tick with the
            // cursor at, say, x 600 read as a 600 px rightward stroke.
            this.StrokePoint = this.SeisiPoint;

            // 眠ったまま起動する
            if (CData.StartSleep == true)
            {
                // Sleeping is set directly, so no stop sound plays at start-up.
                this.Sleeping = true;
                this.Picture.Image = Properties.Resources.m_Sleep;
            }

            // ゲームパッド
            this.Joy = new VelleZo.JoyStick();
            this.Joy.OnButtonDown += new VelleZo.TEventHandler(this.Joy_OnButtonDown);
            this.Joy.OnButtonUp += new VelleZo.TEventHandler(this.Joy_OnButtonUp);
            // The handlers are attached before StartJoy, so presses reported after Start reach
            // this form.
            this.StartJoy();

            // 100 ms 毎に見張る
            this.Timer = new Timer();
            // SeisiTime and CommandTime are counted in these ticks, so a SeisiTime of 3 means
            // about 300 ms of stillness.
            this.Timer.Interval = 100;
            this.Timer.Tick += new EventHandler(this.Timer_Tick);
            this.Timer.Enabled = true;
        }

        // ---------------
        //  配置位置
        // ---------------
        private void Place()
        {
            // Positions come from the primary screen's working area, which excludes taskbars.
            // Example: for a 1000x700 area at (0,0) and a 100x80 window, center is 450, middle 310
            // and bottom 620.
            Rectangle wa = Screen.PrimaryScreen.WorkingArea;
            int left = wa.Left;
            int center = wa.Left + (wa.Width - this.Width) / 2;
            int right = wa.Right - this.Width;
            int top = wa.Top;
            int middle = wa.Top + (wa.Height - this.Height) / 2;
            int bottom = wa.Bottom - this.Height;

            // Stay はそのまま
            switch (CData.WinPos)
            {
                case E_WinPos.ue:          this.Location = new Point(center, top);    break;
                case E_WinPos.migi_ue:     this.Location = new Point(right, top);     break;
                case E_WinPos.migi:        this.Location = new Point(right, middle);  break;
                case E_WinPos.migi_sita:   this.Location = new Point(right, bottom);  break;
                case E_WinPos.sita:        this.Location = new Point(center, bottom); break;
                case E_WinPos.hidari_sita: this.Location = new Point(left, bottom);   break;
                case E_WinPos.hidari:      this.Location = new Point(left, middle);   break;
                case E_WinPos.hidari_ue:   this.Location = new Point(left, top);      break;
                // Stay, and any value not listed, leave both the location and StartPosition
                // unchanged.
                default:                   return;
            }
            // A manual start position keeps the location just set from being overridden when the
            // form is first shown.
            this.StartPosition = FormStartPosition.Manual;
        }

        // ---------------
        //  ゲームパッド開始・停止
        // ---------------
        private void StartJoy()
        {
            // In gamepad mode with no gamepad found, the gamepad is stopped, so stillness decides
            // as it does in the other modes.
            if (CData.KetteiKind == E_KetteiKind.joy && this.Joy.Init() == true)
            {
                this.Joy.Start();
            }
            else
            {
                // This branch also turns a running gamepad off when a reload switches the mode
                // away from joy.
                this.Joy.Stop();
            }
        }

        // ---------------
        //  オプション変更
        // ---------------
        protected override void WndProc(ref Message m)
        {
            // 設定を読み直して反映する
            if (m.Msg == WM_OPTION && m.WParam == (IntPtr)1)
            {
                // Reloading runs first because Place and StartJoy read the freshly loaded CData
                // values. The message is still handed to the base handler afterwards.
                CData.LoadReg();
                this.Place();
                this.StartJoy();
            }
            base.WndProc(ref m);
        }

        // ---------------
        //  静止点を決める
        // ---------------
        private void Mark(Point pt)
        {
            // Marking also sets the picture back to normal, which clears the image of the last
            // click.
            this.RestPoint = pt;
            this.Marked = true;
            this.Picture.Image = Properties.Resources.m_Nomal;
        }

        // ---------------
        //  ゲームパッドのボタン
        // ---------------
        private void Joy_OnButtonDown(object sender, VelleZo.TEventArgs e)
        {
            // 眠っている間は何もしない
            if (this.Sleeping == false)
            {
                // A press marks the current cursor position at once, without waiting for
                // stillness.
                this.Mark(Cursor.Position);
            }
        }

        /// <summary>
        /// If a move has already clicked, Marked is already false; otherwise this cancels the
        /// pending mark so a later move does not click.
        /// </summary>
        private void Joy_OnButtonUp(object sender, VelleZo.TEventArgs e)
        {
            // 移動に使われなかった静止点は取り消す
            this.Marked = false;
        }

        // ---------------
        //  タイマー
        // ---------------
        internal void Timer_Tick(object sender, EventArgs e)
        {
            Point pt = Cursor.Position;

            // 移動命令で眠る・起きる
            this.CheckCommand(pt);
            // Strokes are checked before this test, so the command can also wake the window.
            if (this.Sleeping == true)
            {
                return;
            }

            // 静止点からマウス移動精度の範囲を超えて動いたら、その方向でクリックする
            if (this.Marked == true)
            {
                // Example with Hutoumaido 7: RestPoint (500,350) and cursor (600,360) give dx 100
                // and dy 10. That is past the tolerance and mostly horizontal, so Right. A cursor
                // at (505,346) stays within 7 and waits.
                int dx = pt.X - this.RestPoint.X;
                int dy = pt.Y - this.RestPoint.Y;
                if (Math.Abs(dx) > CData.Hutoumaido || Math.Abs(dy) > CData.Hutoumaido)
                {
                    // A tie such as dx 50, dy -50 falls to the vertical branch, here Up.
                    if (Math.Abs(dx) > Math.Abs(dy))
                    {
                        this.DoClick(dx > 0 ? E_Move.Right : E_Move.Left);
                    }
                    else
                    {
                        this.DoClick(dy > 0 ? E_Move.Down : E_Move.Up);
                    }
                }
                // While a point is marked the still count is left alone; DoClick restarts it.
                return;
            }

            // ゲームパッド使用中は静止では決めない
            if (this.Joy.isUsing() == true)
            {
                // This skips only stillness: a mark made by a button press is decided above,
                // before this check.
                return;
            }

            // 静止時間だけ止まっていれば静止点にする
            if (Math.Abs(pt.X - this.SeisiPoint.X) <= CData.Hutoumaido
                && Math.Abs(pt.Y - this.SeisiPoint.Y) <= CData.Hutoumaido)
            {
                // Each tick within tolerance of SeisiPoint adds one, so with SeisiTime 3 the third
                // still tick marks. The mark uses SeisiPoint, not the drifted current point.
                this.SeisiCount++;
                if (this.SeisiCount >= CData.SeisiTime)
                {
                    this.Mark(this.SeisiPoint);
                }
            }
            else
            {
                // Leaving the tolerance starts a new spell at the current position with a count of
                // 0.
                this.SeisiPoint = pt;
                this.SeisiCount = 0;
            }
        }

        // ---------------
        //  クリック実行
        // ---------------
        private void DoClick(E_Move MoveTo)
        {
            // The mark is spent first, so one rest gives at most one click.
            this.Marked = false;

            // 静止点へ戻す
            if (CData.UseNotJump == false)
            {
                // Jumping back to RestPoint undoes the move that chose the direction, so the
                // pointer ends on the clicked point. With UseNotJump the pointer stays where the
                // move left it.
                this.Mouse.Move(this.RestPoint);
                ControlMouse.PlayWarpSound();
            }

            // ドラッグ中は、どの方向でもドロップ
            if (this.Dragging == true)
            {
                // A drag held from an earlier decision is released at the point marked this time,
                // whatever the direction.
                this.Mouse.LeftUp(this.RestPoint);
                this.Dragging = false;
                this.Picture.Image = Properties.Resources.m_Drop;
            }
            else
            {
                // GetClickKind picks the kind from the direction and the rest point. A kind with
                // no case here, such as Nothing, sends no button event and leaves the picture
                // unchanged.
                switch (CData.GetClickKind(MoveTo, this.RestPoint))
                {
                    case E_ClickKind.LeftClick:
                        this.Mouse.LeftClick(this.RestPoint);
                        this.Picture.Image = Properties.Resources.m_LeftClick;
                        break;
                    case E_ClickKind.RightClick:
                        this.Mouse.RightClick(this.RestPoint);
                        this.Picture.Image = Properties.Resources.m_RightClick;
                        break;
                    case E_ClickKind.DoubleClick:
                        this.Mouse.LeftDoubleClick(this.RestPoint);
                        this.Picture.Image = Properties.Resources.m_DoubleClick;
                        break;
                    case E_ClickKind.Drag:
                        this.Mouse.LeftDown(this.RestPoint);
                        this.Dragging = true;
                        this.Picture.Image = Properties.Resources.m_Drag;
                        break;
                }
            }

            // 今の位置から静止を数え直す
            this.SeisiPoint = Cursor.Position;
            // The reset matters: SeisiCount can still equal SeisiTime from the last rest, and the
            // pointer sits back on that rest point, so without it the next still tick would mark
            // again at once.
            this.SeisiCount = 0;
        }

        // ---------------
        //  移動命令
        // ---------------
        private void CheckCommand(Point pt)
        {
            String stroke = null;
            // The displacement is measured from the last stroke point, not from the previous tick.
            int dx = pt.X - this.StrokePoint.X;
            int dy = pt.Y - this.StrokePoint.Y;

            // 最初の一画から移動命令時間を過ぎたら忘れる
            if (this.Strokes.Length > 0)
            {
                // Once a sequence has started, the count runs on every tick whether or not the
                // cursor moves.
                this.CommandCount++;
                if (this.CommandCount > CData.CommandTime)
                {
                    // With CommandTime 30, a stroke up to 30 ticks after the first still joins the
                    // sequence; at tick 31 the sequence is dropped, and a stroke in that same tick
                    // starts a new one.
                    this.Strokes = "";
                }
            }

            // 横・縦の移動サイズ以上動いたら一画
            if (dx >= CData.YokoIdouSize)
            {
                // Horizontal is tested first, so a diagonal that passes both sizes counts as
                // horizontal, and at most one stroke is taken per tick. Example: YokoIdouSize 400,
                // StrokePoint x 100 and cursor x 600 give dx 500, a rightward stroke.
                stroke = "右";
            }
            else if (-dx >= CData.YokoIdouSize)
            {
                stroke = "左";
            }
            else if (dy >= CData.TateIdouSize)
            {
                stroke = "下";
            }
            else if (-dy >= CData.TateIdouSize)
            {
                stroke = "上";
            }
            if (stroke == null)
            {
                return;
            }
            // The first stroke of a sequence restarts the time limit.
            if (this.Strokes.Length == 0)
            {
                this.CommandCount = 0;
            }
            this.Strokes += stroke;
            this.StrokePoint = pt;

            // 移動命令どおりなら眠る・起きる
            if (this.Strokes.EndsWith(CData.MoveCommand, StringComparison.Ordinal) == true)
            {
                // EndsWith means stray strokes before the command do not block a match, and
                // Ordinal compares the characters exactly. Clearing the strokes means the command
                // must be made again in full to toggle back.
                this.Strokes = "";
                this.SetSleep(!this.Sleeping);
            }
        }

        // ---------------
        //  スリープ・起床
        // ---------------
        private void SetSleep(bool bSleep)
        {
            this.Sleeping = bSleep;
            // Any pending mark is cancelled in both directions, so going to sleep or waking never
            // clicks by itself.
            this.Marked = false;
            if (bSleep == true)
            {
                ControlMouse.PlayStopSound();
                this.Picture.Image = Properties.Resources.m_Sleep;
            }
            else
            {
                ControlMouse.PlayWakeupSound();
                this.Picture.Image = Properties.Resources.m_Nomal;
                // Waking restarts stillness from the current position, so a count left from before
                // sleep cannot mark at once.
                this.SeisiPoint = Cursor.Position;
                this.SeisiCount = 0;
            }
        }
    }
}
