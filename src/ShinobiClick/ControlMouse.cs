/*
 * Injects synthetic mouse input into Windows and plays an embedded sound cue for most actions.
 * SoundInit must run first, because every click and Play method uses the static SoundPlayer fields
 * it creates, which stay null until then. Move places the cursor with an absolute SendInput event,
 * while the click methods send button flags without coordinates, so they act wherever the cursor
 * currently is and a caller targets a point by calling Move first. LeftClick and Move go through
 * SendInput with the INPUT structs declared here, the other clicks through mouse_event, and
 * LeftDown and LeftUp split one press so the cursor can move while the button is held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ShinobiClick
{
    class ControlMouse
    {
        // サウンドファイルを格納しておくフィールド
        protected static System.Media.SoundPlayer LeftClickSound;
        protected static System.Media.SoundPlayer RightClickSound;
        protected static System.Media.SoundPlayer DoubleClickSound;
        protected static System.Media.SoundPlayer LeftDownSound;
        protected static System.Media.SoundPlayer LeftUpSound;

        protected static System.Media.SoundPlayer WarpSound;
        protected static System.Media.SoundPlayer WakeupSound;
        protected static System.Media.SoundPlayer StopSound;

        // マウスイベントの種類
        private const int INPUT_MOUSE = 0;
        private const int INPUT_KEYBOARD = 1;
        private const int INPUT_HARDWARE = 2;

        // マウスイベントのフラグ
        private const int MOUSEEVENTF_MOVE = 0x0001;
        private const int MOUSEEVENTF_ABSOLUTE = 0x8000;                        // 絶対座標指定
        private const int MOUSEEVENTF_LEFTDOWN  = 0x0002; //left button down
        private const int MOUSEEVENTF_LEFTUP    = 0x0004; //left button up
        private const int MOUSEEVENTF_RIGHTDOWN = 0x0008; //right button down
        private const int MOUSEEVENTF_RIGHTUP   = 0x0010; //right button up
        private const int MOUSEEVENTF_MIDDLEDOWN = 0x0020; //middle button down
        private const int MOUSEEVENTF_MIDDLEUP   = 0x0040; //middle button up
        private const int MOUSEEVENTF_WHEEL      = 0x0800; //wheel button rolled

        private const int WHEEL_DELTA = 120;   //Delta constant for mouse wheel.

        // キーイベントのフラグ
        private const int KEYEVENTF_KEYDOWN = 0x0000;
        private const int KEYEVENTF_KEYUP = 0x0002;
        private const int KEYEVENTF_EXTENDEDKEY = 0x0001;
        private const int VK_SHIFT = 0x10;

        // マウスポインタを移動する
        [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void SetCursorPos(int X, int Y);

        // マウスイベント
        [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void mouse_event(int dwFlags, int dx, int dy, int cButtons, int dwExtraInfo);

        /// <summary>
        /// SendInput reads nInputs consecutive INPUT structs starting at the reference, and cbsize
        /// must equal the native size of one INPUT, which each call supplies through
        /// Marshal.SizeOf.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern void
        SendInput(
        int nInputs,                    //イベントの数
        ref INPUT pInputs,             //イベント用の構造体
        int cbsize                     //構造体のサイズ
        );

        [DllImport("user32.dll", EntryPoint = "MapVirtualKeyA")]
        private static extern int
      MapVirtualKey(
      int wCode,                      //仮想キーコード(アプリケーションによって意味合いが違う)
      int wMapType                    //変換させるキーの設定"vkey"を指定の場合、左右シフトの区別がつかない
);

        // ---------------------------------------------
        //
        //   構造体設定
        //
        // ---------------------------------------------
        struct MOUSEINPUT
        {
            /// <summary>
            /// For plain button events dx and dy are ignored; with MOUSEEVENTF_ABSOLUTE they are
            /// normalised coordinates from 0 to 65535 across the primary screen, as Move computes
            /// them.
            /// </summary>
            public int dx;
            public int dy;

            //ホイールを動かしたときのスクロール量を設定します
            //(120の整数値は、1ノッチ分を表し、120未満の数値はジグスクロールします。)
            public int mouseData;
            //マウスイベントのフラグ
            public int dwFlags;
            /// <summary>
            /// A time of 0 lets the system supply its own timestamp.
            /// </summary>
            public int time;
            /// <summary>
            /// IntPtr matches the pointer-sized native field, so the struct, and with it INPUT, is
            /// larger in a 64-bit process.
            /// </summary>
            public IntPtr dwExtraInfo;
        };

        struct KEYBDINPUT
        {
            /// <summary>
            /// Int16 matches the 16-bit native fields for the key code and scan code.
            /// </summary>
            public Int16 wVk;
            public Int16 wScan;
            public int dwFlags;
            public int time;
            public IntPtr dwExtraInfo;
        };

        struct HARDWAREINPUT
        {
            public int uMsg;
            public Int16 wParamL;
            public Int16 wParamH;
        };

        /// <summary>
        /// The three input kinds overlay one another in INPUTUNION, which follows type with the
        /// alignment of the native union: at offset 4 in a 32-bit process and 8 in a 64-bit one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct INPUT
        {
            public int type;
            public INPUTUNION u;
        };

        [StructLayout(LayoutKind.Explicit)]
        struct INPUTUNION
        {
            /// <summary>
            /// All three members start at offset 0, so the union takes the size of its largest
            /// member, MOUSEINPUT, and that fixes the INPUT size SendInput checks.
            /// </summary>
            [FieldOffset(0)]
            public MOUSEINPUT mi;
            [FieldOffset(0)]
            public KEYBDINPUT ki;
            [FieldOffset(0)]
            public HARDWAREINPUT hi;
        };
        // ---------------------------------------------

        // サウンドの初期化を行う
        // サウンドの種類毎に新しく生成し、
        // 実行ファイルから埋め込みリソースを取り出し
        // てセットする
        public static void SoundInit()
        {

            // Each player takes its stream from the embedded resources, and Load reads it in now
            // rather than at the first Play.
            LeftClickSound        = new System.Media.SoundPlayer();
            LeftClickSound.Stream = ShinobiClick.Properties.Resources.W_LeftClick;
            LeftClickSound.Load();
            
            RightClickSound        = new System.Media.SoundPlayer();
            RightClickSound.Stream = ShinobiClick.Properties.Resources.W_RightClick;
            RightClickSound.Load();

            DoubleClickSound        = new System.Media.SoundPlayer();
            DoubleClickSound.Stream = ShinobiClick.Properties.Resources.W_DoubleClick;
            DoubleClickSound.Load();

            LeftUpSound        = new System.Media.SoundPlayer();
            LeftUpSound.Stream = ShinobiClick.Properties.Resources.W_LeftUp;
            LeftUpSound.Load();

            LeftDownSound        = new System.Media.SoundPlayer();
            LeftDownSound.Stream = ShinobiClick.Properties.Resources.W_LeftDown;
            LeftDownSound.Load();

            WarpSound = new System.Media.SoundPlayer();
            WarpSound.Stream = ShinobiClick.Properties.Resources.W_Warp;
            WarpSound.Load();

            StopSound = new System.Media.SoundPlayer();
            StopSound.Stream = ShinobiClick.Properties.Resources.W_Stop;
            StopSound.Load();

            WakeupSound = new System.Media.SoundPlayer();
            WakeupSound.Stream = ShinobiClick.Properties.Resources.W_wakeup;
            WakeupSound.Load();
        }
        // ---------------
        //  左クリック
        // ---------------
        public void LeftClick(Point pt)
        {
            // Play starts the sound asynchronously and returns, so the click is injected while the
            // cue plays.
            LeftClickSound.Play();

            // Putting the down and up events in one array lets a single SendInput call deliver
            // them together, with no other input inserted between them.
            INPUT[] input = new INPUT[2];
            input[0].type = INPUT_MOUSE;
            input[0].u.mi.dwFlags = MOUSEEVENTF_LEFTDOWN;
            input[0].u.mi.dx = 0;
            input[0].u.mi.dy = 0;
            input[0].u.mi.mouseData = 0;
            input[0].u.mi.dwExtraInfo = IntPtr.Zero;
            input[0].u.mi.time = 0;

            input[1].type = INPUT_MOUSE;
            input[1].u.mi.dwFlags = MOUSEEVENTF_LEFTUP;
            input[1].u.mi.dx = 0;
            input[1].u.mi.dy = 0;
            input[1].u.mi.mouseData = 0;
            input[1].u.mi.dwExtraInfo = IntPtr.Zero;
            input[1].u.mi.time = 0;
            
            // Passing the first element by ref hands SendInput the start of the array, from which
            // it reads both structs; the 10 ms sleep then gives the target time to handle the
            // click before the caller continues.
            SendInput(2, ref input[0], Marshal.SizeOf(input[0]));
            System.Threading.Thread.Sleep(10);
        }

        // ---------------
        //  左ボタンダウン
        // ---------------
        public void LeftDown(Point pt)
        {
            LeftDownSound.Play();
            // Leaves the left button pressed until LeftUp is called, so cursor moves made in
            // between happen with the button held.
            mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            System.Threading.Thread.Sleep(10);
        }

        // ---------------
        //  左ボタンアップ
        // ---------------
        public void LeftUp(Point pt)
        {
            LeftUpSound.Play();
            mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
            System.Threading.Thread.Sleep(10);
        }

        // ---------------
        //  マウス移動
        // ---------------
        public void Move(Point pt)
        {
            // Pixel positions are scaled to the 0 to 65535 range of absolute moves, multiplying
            // before dividing to keep precision; for example, x = 960 on a 1920-pixel-wide screen
            // gives 960 * 65535 / 1920 = 32767 after integer division.
            INPUT[] input = new INPUT[1];
            input[0].type = INPUT_MOUSE;
            // ABSOLUTE together with MOVE makes dx and dy a position on the primary screen rather
            // than a relative offset.
            input[0].u.mi.dwFlags = MOUSEEVENTF_ABSOLUTE | MOUSEEVENTF_MOVE;

            // 絶対座標→目的位置 X
            input[0].u.mi.dx = pt.X * 65535 / Screen.PrimaryScreen.Bounds.Width;
            
            // 絶対座標→目的位置 Y
            input[0].u.mi.dy = pt.Y * 65535 / Screen.PrimaryScreen.Bounds.Height;

            input[0].u.mi.mouseData = 0;
            input[0].u.mi.dwExtraInfo = IntPtr.Zero;
            input[0].u.mi.time = 0;
            // Unlike the click methods, Move plays no sound and does not sleep afterwards.
            SendInput(1, ref input[0], Marshal.SizeOf(input[0]));
        }

        // ---------------
        //  右クリック
        // ---------------
        public void RightClick(Point pt)
        {
            RightClickSound.Play();

            // The right button is held for 100 ms before release, longer than any other press
            // here.
            mouse_event(MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, 0);
            System.Threading.Thread.Sleep(100);
            mouse_event(MOUSEEVENTF_RIGHTUP, 0, 0, 0, 0);

            System.Threading.Thread.Sleep(10);
        }

        // ------------------------
        //  左クリックのダブル
        // ------------------------
        public void LeftDoubleClick(Point pt)
        {
            // PlaySync blocks until the cue finishes, so the double click is sent only after the
            // sound ends, unlike the other methods that use asynchronous Play.
            DoubleClickSound.PlaySync();
            
            // The 6 ms gaps keep the two press-release pairs close together in time.
            mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            System.Threading.Thread.Sleep(6);
            mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);

            System.Threading.Thread.Sleep(6);

            mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            System.Threading.Thread.Sleep(6);
            mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
            
            System.Threading.Thread.Sleep(10);
        }
        
        // ワープ音を実行する
        public static void PlayWarpSound()
        {
            // Play is asynchronous, so these sound helpers return at once; they depend on
            // SoundInit having created the players.
            WarpSound.Play();
        }
        public static void PlayStopSound()
        {
            StopSound.Play();
        }
        public static void PlayWakeupSound()
        {
            WakeupSound.Play();
        }
    }
}
