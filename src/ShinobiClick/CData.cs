/*
 * Holds the application's settings as static fields that every caller shares, saves them under
 * HKEY_CURRENT_USER\Software\ShinobiClick\Env, and maps a gesture direction to a click kind.
 * LoadReg fills the fields from the registry and WriteReg stores them back. Code that changes a
 * field must call WriteReg for the change to outlast a restart, then PostOptionMessage so the
 * window titled ShinobiClick gets WM_OPTION. GetClickKind reads the Move* fields, but first checks
 * the title of the window under the point through the Win32 wrappers declared here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ShinobiClick
{
    class CData
    {
        /// <summary>
        /// LoadReg clears this at the start of every load and sets it only when the registry holds
        /// a positive value under InitKey.
        /// </summary>
        public static bool Init = false;   // 初期起動チェック用
        /// <summary>
        /// Name of the registry value that marks a completed first run; LoadReg and WriteReg read
        /// or write that marker only when this name is non-empty.
        /// </summary>
        private static string InitKey = "";

        // クリック方法
        public static E_KetteiKind KetteiKind = E_KetteiKind.Seisi;

        // ユニバーサルで起動しない
        public static bool StartSleep = false;

        // 縦の移動サイズ
        public static int TateIdouSize = 400;

        // 横の移動サイズ
        public static int YokoIdouSize = 400;

        // 静止認識時間
        public static int SeisiTime = 10;

        // 移動命令時間
        public static int CommandTime = 30;

        // マウス移動精度
        public static int mToukado = 3;

        // 移動命令
        public static String MoveCommand = "右左右左";

        // 配置位置
        public static E_WinPos WinPos = E_WinPos.ue;

        // クリック種別
        public static E_ClickKind MoveLeft = E_ClickKind.LeftClick;
        /// <summary>
        /// These per-direction kinds are what GetClickKind returns for a gesture; LoadReg
        /// overwrites them with the stored integers cast straight to E_ClickKind, with no range
        /// check.
        /// </summary>
        public static E_ClickKind MoveRight = E_ClickKind.RightClick;
        public static E_ClickKind MoveUp = E_ClickKind.DoubleClick;
        public static E_ClickKind MoveDown = E_ClickKind.Drag;

        // キーロック機能
        public static bool UseMouseLock;
        
        // ジャンプしない
        public static bool UseNotJump;

        // マウスが移動する有効範囲を取得する
        // マウス精度を数値指定できるようにする
        public static int Hutoumaido
        {
            get
            {
                // Computed as (10 - mToukado) * 10: the initial 3 gives 70 and the registry
                // default 7 gives 30, so a larger mToukado yields a smaller value.
                return (10 - mToukado) * 10;
            }
        }

        // 引数x、yで指定した座標から一番近い位置にあるウィンドウのハンドルを取得する
        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(int x, int y);

        // クラスもしくはウィンドウ名からウィンドウのハンドルを取得する
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr FindWindow(string cl, string txt);

        // キーイベントを送る
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool PostMessage(
            IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        // ウィンドウ名を返す
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int GetWindowText(
            IntPtr hWnd, System.Text.StringBuilder lpString, int cch);

        // オプション変更イベントを送る
        public static void PostOptionMessage()
        {
            // With a null class, FindWindow matches a top-level window whose title is exactly
            // ShinobiClick; when none is found nothing is posted, and PostMessage only queues the
            // message without waiting for it to be handled.
            IntPtr hWnd = CData.FindWindow(null, "ShinobiClick");
            if(hWnd != IntPtr.Zero)
            {
                // Custom message 0x04C4 with wParam 1 tells the running instance that the options
                // changed, so it reloads them.
                PostMessage(hWnd, MainForm.WM_OPTION, (IntPtr)1, IntPtr.Zero);
            }
        }

        // 左クリック固定のウィンドウ名称判定
        private static bool IsLeftClickOnlyControl(int x, int y)
        {
            // WindowFromPoint returns the window at the screen point, which can be a child control
            // rather than its top-level window, so the title tested is that control's.
            IntPtr handle = CData.WindowFromPoint(x, y);
            bool bRet = false;
            // GetWindowText returns null for an untitled window or a failed call, and null never
            // equals the literal, so such windows fall through to false.
            if (GetWindowText(handle) == "HeartyLadder-Panel")
            {
                return true;
            }
            return bRet;
        }

        // ウィンドウ名称取得
        public static string GetWindowText(IntPtr hWnd)
        {
            // The buffer takes up to 1000 characters; a longer title comes back cut to 999
            // characters plus the terminator.
            System.Text.StringBuilder buf = new System.Text.StringBuilder(1000);
            int n = GetWindowText(hWnd, buf, buf.Capacity);
            // A zero count means either an empty title or a failure such as an invalid handle;
            // both are returned as null.
            if (n == 0)
            {
                return null;
            }
            return buf.ToString();
        }

        // クリック種別を判断する
        public static E_ClickKind
            GetClickKind(
            E_Move         MoveTo
            ,System.Drawing.Point pt
            )
        {
            E_ClickKind EckRet;

            // LeftClick is both the forced answer for the fixed-title window and the fallback for
            // any E_Move value the switch does not list.
            EckRet = E_ClickKind.LeftClick;

            // 左クリックのみコントロールの場合は、左クリック
            // ・・・常に優先
            if (IsLeftClickOnlyControl(pt.X, pt.Y) == true)
            {
                return EckRet;
            }

            // Each direction returns the kind configured in its Move* field; with the initial
            // settings, for example, Up yields DoubleClick and Down yields Drag.
            switch(MoveTo)
            {
                case E_Move.Right:       EckRet = CData.MoveRight;    break;
                case E_Move.Left:        EckRet = CData.MoveLeft;     break;
                case E_Move.Down:        EckRet = CData.MoveDown;     break;
                case E_Move.Up:          EckRet = CData.MoveUp;       break;
            }

            return EckRet;
        }

        // 設定値をレジストリから取得する
        public static void LoadReg()
        {
            // Cleared first so that Init reflects only the marker read by this call, even when the
            // read below fails.
            CData.Init = false;

            // 設定ファイルがない場合は初期値
            // 設定ファイルがある場合は、読み込みを行う
            try
            {
                Microsoft.Win32.RegistryKey key;
                
                // OpenSubKey opens read-only and returns null when the key does not exist; the
                // first GetValue then throws, the catch swallows it, and the fields keep their
                // current values.
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\ShinobiClick\\Env");

                if (CData.InitKey != "")
                {
                    // The marker is stored as an Int32 by WriteReg; any positive value counts as a
                    // completed first run.
                    if ((int)key.GetValue(CData.InitKey, 0) > 0)
                    {
                        CData.Init = true;
                    }
                }
                // An absent value falls back to the second GetValue argument, while a value of
                // another registry type makes the cast throw, which ends the load with the fields
                // read so far updated and the rest unchanged.
                CData.MoveCommand               = (String)key.GetValue("MoveCommand", "右左右左");
                CData.SeisiTime                 = (Int32)key.GetValue("SeisiTime", 10);
                CData.CommandTime               = (Int32)key.GetValue("CommandTime", 30);
                CData.TateIdouSize              = (Int32)key.GetValue("TateIdouSize", 400);
                CData.YokoIdouSize              = (Int32)key.GetValue("YokoIdouSize", 400);
                // Only 1 and 2 select mouse and joy; 0, an absent value or any other number
                // selects Seisi.
                switch((Int32)key.GetValue("KetteiKind", 0))
                {
                    case 1:    CData.KetteiKind = E_KetteiKind.mouse;   break;
                    case 2:    CData.KetteiKind = E_KetteiKind.joy;     break;
                    default:   CData.KetteiKind = E_KetteiKind.Seisi;   break;
                }
                CData.MoveLeft                  = (E_ClickKind)(Int32)key.GetValue("MoveLeft", 0);
                CData.MoveRight                 = (E_ClickKind)(Int32)key.GetValue("MoveRight", 1);
                CData.MoveUp                    = (E_ClickKind)(Int32)key.GetValue("MoveUp", 2);
                CData.MoveDown                  = (E_ClickKind)(Int32)key.GetValue("MoveDown", 3);
                // Booleans are stored as integers, and only exactly 1 reads as true.
                if ((Int32)key.GetValue("UseMouseLock", 0) == 1)
                {
                    CData.UseMouseLock = true;
                }
                else
                {
                    CData.UseMouseLock = false;
                }

                if ((Int32)key.GetValue("UseNotJump", 0) == 1)
                {
                    CData.UseNotJump = true;
                }
                else
                {
                    CData.UseNotJump = false;
                }

                // This runs after UseMouseLock is read, so in mouse mode the stored lock setting
                // is overridden to off.
                if(CData.KetteiKind == E_KetteiKind.mouse)
                {
                    CData.UseMouseLock = false;
                    // マウスに変更した時は、ゲームパッドは使えない
                }
                
                // An absent StartSleep defaults to 1 and so reads as true, unlike the field
                // initializer false.
                if ((Int32)key.GetValue("StartSleep", 1) == 1)
                {
                    CData.StartSleep = true;
                }
                else
                {
                    CData.StartSleep = false;
                }
                CData.WinPos                    = (E_WinPos)(Int32)key.GetValue("WinPos", 0);
                // An absent Toukado defaults to 7 here, not to the field initializer 3.
                CData.mToukado                  = (Int32)key.GetValue("Toukado", 7);
                key.Close();
            }
            catch
            {
                // nop
            }
            // Runs when a marker name is set but no positive marker was read, including when the
            // read above failed; it overwrites the settings with fixed first-run values and saves
            // them, while KetteiKind and UseNotJump keep whatever the load left.
            if(!CData.Init && CData.InitKey != "")
            {
                // 初期化
                CData.MoveCommand = "右左右左";
                CData.SeisiTime = 8;
                CData.CommandTime = 1;
                CData.TateIdouSize = 400;
                CData.YokoIdouSize = 400;
                CData.MoveLeft = E_ClickKind.LeftClick;
                CData.MoveRight = E_ClickKind.LeftClick;
                CData.MoveUp = E_ClickKind.LeftClick;
                CData.MoveDown = E_ClickKind.LeftClick;
                CData.UseMouseLock = false;
                CData.StartSleep = true;
                CData.WinPos = E_WinPos.Stay;
                CData.mToukado = 3;
                // WriteReg also writes the marker value 1, so the next LoadReg sets Init and keeps
                // the stored settings.
                CData.WriteReg();
            }
        }
        
        // 設定値のレジストリ書き込み
        public static void WriteReg()
        {
            try
            {
                Microsoft.Win32.RegistryKey key;
                
                // CreateSubKey opens the key for writing and creates it if absent; an exception
                // from here on is swallowed, which can leave only some values written.
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ShinobiClick\\Env");

                // 初期起動かどうかを判別するためのレジストリを
                // 書き込む
                if (CData.InitKey != "")
                {
                    key.SetValue(CData.InitKey, 1);
                }
                // Enums are stored as their integer values and read back with matching casts,
                // except KetteiKind, which LoadReg maps only from the numbers 1 and 2, so the
                // enum's numbering decides how a saved value reads back.
                key.SetValue("WinPos", (Int32)CData.WinPos);
                key.SetValue("CommandTime", CData.CommandTime);
                key.SetValue("SeisiTime", CData.SeisiTime);
                key.SetValue("MoveCommand", CData.MoveCommand);
                key.SetValue("TateIdouSize", CData.TateIdouSize);
                key.SetValue("YokoIdouSize", CData.YokoIdouSize);
                key.SetValue("KetteiKind", (Int32)CData.KetteiKind);
                key.SetValue("MoveLeft", (Int32)CData.MoveLeft);
                key.SetValue("MoveRight", (Int32)CData.MoveRight);
                key.SetValue("MoveUp", (Int32)CData.MoveUp);
                key.SetValue("MoveDown", (Int32)CData.MoveDown);
                Int32 iWk;
                // Booleans are written as 0 or 1 so that LoadReg's comparison with 1 restores
                // them.
                iWk = 0;
                if (CData.UseMouseLock == true)
                {
                    iWk = 1;
                }
                key.SetValue("UseMouseLock", iWk);

                iWk = 0;
                if (CData.UseNotJump == true)
                {
                    iWk = 1;
                }
                key.SetValue("UseNotJump", iWk);

                iWk = 0;
                if (CData.StartSleep == true)
                {
                    iWk = 1;
                }
                key.SetValue("StartSleep", iWk);
                // mToukado is stored under the name Toukado, which is the name LoadReg reads.
                key.SetValue("Toukado", CData.mToukado);
                key.Close();
            }
            catch
            {
                //nop
            }
        }
    }
}
