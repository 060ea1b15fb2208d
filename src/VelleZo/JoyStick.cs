/*
 * Polls ten game controller buttons through a native library every 10 ms and turns each change in
 * their state into an OnButtonDown or OnButtonUp event carrying the button index. Init picks
 * t_joy_dll64.dll or t_joy_dll.dll by process bitness and initialises it. Start clears the
 * remembered states and enables a Windows Forms timer whose Tick handler does the polling, and
 * Stop disables it. Because it is a Forms timer, ticks and events run on the thread that pumps its
 * messages.
 */
using System;
using System.Runtime.InteropServices;

namespace VelleZo
{
    public class TEventArgs : EventArgs
    {
        /// <summary>
        /// Zero-based index of the button whose state changed.
        /// </summary>
        public int m_num;
        public string m_str;
    }

    public class JoyStick
    {
        [DllImport("t_joy_dll.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern bool InitJoyStick();

        [DllImport("t_joy_dll.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern int GetJoyStickKey(Int16 num);
        
        [DllImport("t_joy_dll64.dll", EntryPoint = "InitJoyStick", CallingConvention = CallingConvention.Cdecl)]
        protected static extern bool InitJoyStick64();

        [DllImport("t_joy_dll64.dll", EntryPoint = "GetJoyStickKey", CallingConvention = CallingConvention.Cdecl)]
        protected static extern int GetJoyStickKey64(Int16 num);


        public event VelleZo.TEventHandler OnButtonUp;
        public event VelleZo.TEventHandler OnButtonDown;

        private System.Windows.Forms.Timer Timer;
        /// <summary>
        /// Last reported state of each of the ten buttons, compared with every new poll.
        /// </summary>
        private int[] ButtonState = new int[10];

        public JoyStick()
        {
            this.Timer = new System.Windows.Forms.Timer();
            this.Timer.Enabled = false;
            this.Timer.Interval = 10;
            this.Timer.Tick += new System.EventHandler(Timer_Tick);
        }

        public bool Init()
        {
            bool bRet;
            if (Environment.Is64BitProcess)
            {
                bRet = InitJoyStick64();
            }
            else
            {
                bRet = InitJoyStick();
            }

            if (bRet == false)
            {
                return false;
            }

            return true;
        }

        public bool isUsing()
        {
            return this.Timer.Enabled;
        }

        public void Start()
        {
            // Resetting to 0 means that any button already held when Start runs raises
            // OnButtonDown on the first tick.
            for (int i = 0; i < 10; i++)
            {
                this.ButtonState[i] = 0;
            }
            this.Timer.Enabled = true;
        }

        public void Stop()
        {
            this.Timer.Enabled = false;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            int[] btnStates = new int[10];
            int i;
            // The native function is asked for buttons 1 to 10, while the arrays and event index
            // run from 0 to 9; the reading for button 3, for example, lands at index 2 and is
            // reported with m_num 2.
            Int16 SendNum = 1;

            for (i = 0; i < 10; i++)
            {
                int iRet;
                if (Environment.Is64BitProcess)
                {
                    iRet = GetJoyStickKey64(SendNum);
                }
                else
                {
                    iRet= GetJoyStickKey(SendNum);
                }
                SendNum++;
                btnStates[i] = iRet;
            }

            for(i=0;i<10;i++)
            {
                TEventArgs ev = new TEventArgs();
                if (this.ButtonState[i] != btnStates[i])
                {
                    ev.m_num = i;
                    // Any nonzero reading counts as pressed, and handlers receive a null sender.
                    if (btnStates[i] == 0)
                    {
                        this.OnButtonUp(null, ev);
                    }
                    else
                    {
                        this.OnButtonDown(null, ev);
                    }
                    // The new state is stored only when it changed, so each press or release is
                    // reported once.
                    this.ButtonState[i] = btnStates[i];
                }
            }
        }
    }
}
