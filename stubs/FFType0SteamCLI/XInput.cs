// Stand-in for the XInput part of the native launcher library (pads and keyboard are devices).
// The keyboard is read for real from the Windows Forms messages of the launcher's windows. No pad
// is connected here: a pad is there only once a caller (a test) sets its buttons with SetPadKey.
using System.Collections.Generic;
using System.Windows.Forms;

namespace FFType0SteamCLI
{
    public struct KeyInfo
    {
        public bool trigger;    // 前回の更新から押された
        public bool press;      // 押されている
    }

    public enum EnAppPadKey
    {
        A,
        B,
        X,
        Y,
        RIGHT_SHOULDER,
        RIGHT_THIMBLE,
        LEFT_TRIGGER,
    }

    public enum EnAppKeyboardKey
    {
        RET,
        UP,
        DOWN,
        LEFT,
        RIGHT,
        TAB,
        CTRL,
    }

    public partial class ApiMethod
    {
        private const int k_pad_max = 4;

        // Windowsの仮想キーコード (EnAppKeyboardKey の順)
        private static readonly Keys[] s_virtual_keys = { Keys.Return, Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Tab, Keys.ControlKey };

        // 入力の状態: 押されている / 前回の更新から押された
        private class KeyState
        {
            public bool[] press = new bool[16];
            public bool[] went_down = new bool[16];
            public KeyInfo[] info = new KeyInfo[16];

            public void SetKey(int key, bool down)
            {
                if (down && !press[key])
                {
                    went_down[key] = true;
                }
                press[key] = down;
            }

            public void Update()
            {
                for (int ii = 0; ii < info.Length; ii++)
                {
                    info[ii].trigger = went_down[ii];
                    info[ii].press = press[ii];
                    went_down[ii] = false;
                }
            }
        }

        private static KeyState s_keyboard = new KeyState();
        private static Dictionary<int, KeyState> s_pads = new Dictionary<int, KeyState>();

        // キーボードのメッセージを記録する
        private class KeyboardMessageFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == 0x100 || m.Msg == 0x101)
                {
                    int key = System.Array.IndexOf(s_virtual_keys, (Keys)(int)m.WParam);
                    if (key >= 0)
                    {
                        s_keyboard.SetKey(key, m.Msg == 0x100);
                    }
                }
                return false;
            }
        }

        /// <summary>Connects pad user_id (when not yet connected) and presses or releases one of its buttons.</summary>
        public static void SetPadKey(int user_id, EnAppPadKey app_key, bool press)
        {
            if (!s_pads.ContainsKey(user_id))
            {
                s_pads[user_id] = new KeyState();
            }
            s_pads[user_id].SetKey((int)app_key, press);
        }

        public void XInput_Init()
        {
            Application.AddMessageFilter(new KeyboardMessageFilter());
        }

        public bool XInput_IsEnabled(int user_id)
        {
            return s_pads.ContainsKey(user_id);
        }

        public int XInput_GetPadMax()
        {
            return k_pad_max;
        }

        public void XInput_Update()
        {
            s_keyboard.Update();
            foreach (KeyState pad in s_pads.Values)
            {
                pad.Update();
            }
        }

        public KeyInfo XInput_GetPadKey(int user_id, EnAppPadKey app_key)
        {
            return XInput_IsEnabled(user_id) ? s_pads[user_id].info[(int)app_key] : new KeyInfo();
        }

        public KeyInfo XInput_GetKeyboardKey(EnAppKeyboardKey app_key)
        {
            return s_keyboard.info[(int)app_key];
        }
    }
}
