/*
 * Helper functions for the IPC client. GetTimeStampMs returns a millisecond Unix timestamp.
 * GetAddressIP and the port checks look at local addresses and at the endpoints currently in use.
 * StartExternalExe launches a program with an elevation request, and Convert2Int reads an int from
 * bytes. HotkeyTextFromKeyCode maps a Windows virtual-key code to display text.
 * HotkeyTextFromKeyCodeList builds a full hotkey string from these, always ordering modifiers
 * Ctrl, Shift, Alt before the other keys. KeyCodeDefinitions holds the key codes those functions
 * compare against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using System.Net;
using System.Diagnostics;

namespace GalriVia.ClientIPC
{
    /// <summary>
    /// 功能函数工具类
    /// </summary>
    public static class IPCUtils
    {
        /// <summary>
        /// 获取13位时间戳,Javascript获取客户端的时间转化为13位的毫秒数
        /// </summary>
        /// <returns>13位时间戳</returns>
        public static long GetTimeStampMs()
        {
            // Milliseconds since 1970-01-01 UTC, which is 13 digits for present-day dates.
            // Convert.ToInt64 rounds the double to the nearest value rather than truncating it.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
        }

        /// <summary>
        /// 获取本机的IPv4地址
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetAddressIP()
        {
            // If the host has several IPv4 addresses, the last one in the list wins. If it has
            // none, the result is null.
            IPAddress addrIp = null;
            foreach (IPAddress addr in System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList)
            {
                // Comparing the enum's name with InterNetwork is the same as testing for
                // AddressFamily.InterNetwork, that is, IPv4.
                if (addr.AddressFamily.ToString() == "InterNetwork")
                {
                    addrIp = addr;
                }
            }

            return addrIp;
        }

        /// <summary>
        /// 获取正在使用的Endpoint集合
        /// </summary>
        /// <returns></returns>
        public static IList<IPEndPoint> GetUsedIPEndPoint()
        {
            // The result combines TCP listeners, UDP listeners and the local ends of active TCP
            // connections. A port can therefore appear more than once, and IPv6 endpoints are
            // included.
            IPGlobalProperties ipgProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] tcpListenersEndPoints = ipgProperties.GetActiveTcpListeners();
            IPEndPoint[] udpListenersEndPoints = ipgProperties.GetActiveUdpListeners();
            TcpConnectionInformation[] tcpConnections = ipgProperties.GetActiveTcpConnections();

            IList<IPEndPoint> ipEndPoints = new List<IPEndPoint>();
            foreach (IPEndPoint ipep in tcpListenersEndPoints)
            {
                ipEndPoints.Add(ipep);
            }
            foreach (IPEndPoint ipep in udpListenersEndPoints)
            {
                ipEndPoints.Add(ipep);
            }
            foreach (TcpConnectionInformation conn in tcpConnections)
            {
                ipEndPoints.Add(conn.LocalEndPoint);
            }

            return ipEndPoints;
        }

        /// <summary>
        /// 判定端口是否已经被使用
        /// </summary>
        /// <param name="port">端口号</param>
        /// <returns>是否使用</returns>
        public static bool IsUsedIPEndPoint(int port)
        {
            // Matches the port on any local address and for either TCP or UDP.
            foreach (IPEndPoint endPoint in GetUsedIPEndPoint())
            {
                if (endPoint.Port == port)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 判定端口是否已经被使用
        /// </summary>
        /// <param name="ip">ip地址</param>
        /// <param name="port">端口号</param>
        /// <returns>是否使用</returns>
        public static bool IsUsedIPEndPoint(string ip, int port)
        {
            foreach (IPEndPoint endPoint in GetUsedIPEndPoint())
            {
                if (endPoint.Address.ToString() == ip && endPoint.Port == port)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 以管理员权限启动外部程序
        /// </summary>
        /// <param name="exePath">程序路径</param>
        /// <returns>是否启动成功</returns>
        public static bool StartExternalExe(string exePath)
        {
            // UseShellExecute has to be true for the runas verb to request elevation. The working
            // directory is this process's current directory, not the folder of exePath.
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            processStartInfo.UseShellExecute = true;
            processStartInfo.WorkingDirectory = Environment.CurrentDirectory;
            processStartInfo.FileName = exePath;
            processStartInfo.Verb = "runas";

            try
            {
                // Returns as soon as the process is started, without waiting for it. If the user
                // declines elevation or the file is missing, Process.Start throws, and the catch
                // returns false.
                Process.Start(processStartInfo);
            }
            catch
            {
                return false;
            }

            return true;
        }

        ////////////// 跟KeyboardHook一致的KeyCode转化函数 ///////////
        public static string HotkeyTextFromKeyCodeList(List<int> keyCodeList)
        {
            // Builds the hotkey text with modifiers in the fixed order Ctrl, Shift, Alt, whatever
            // order the codes arrive in. Other keys are appended in input order. For example, [A,
            // Alt, Shift, Ctrl] gives A, then Alt + A, then Shift + Alt + A, and finally Ctrl +
            // Shift + Alt + A.
            StringBuilder hotkey = new StringBuilder();
            foreach (int keyCode in keyCodeList)
            {
                string key = HotkeyTextFromKeyCode(keyCode);

                // 空 is the text HotkeyTextFromKeyCode returns for an unmapped code. Everything
                // from that code on is dropped, so [Ctrl, Tab, A] yields only Ctrl + , because Tab
                // has no mapping.
                if (key.Equals("空"))
                {
                    break;
                }

                if (key.Contains("Ctrl"))
                {
                    // Ctrl always goes at the front. Left and right Ctrl together produce the text
                    // twice.
                    hotkey.Insert(0, key);
                }
                else if (key.Contains("Shift"))
                {
                    int insertIndex = hotkey.ToString().IndexOf("Ctrl");
                    if (insertIndex == -1)
                    {
                        insertIndex = 0;
                    }
                    else
                    {
                        // Shift goes directly after the first Ctrl + , or at the front when there
                        // is no Ctrl.
                        insertIndex += "Ctrl + ".Length;
                    }
                    hotkey.Insert(insertIndex, key);
                }
                else if (key.Contains("Alt"))
                {
                    string tHotkey = hotkey.ToString();
                    int index = tHotkey.IndexOf("Shift");
                    // If Shift is missing, this position is recomputed from Ctrl below. If Ctrl is
                    // missing too, it is reset to 0. For example, [Ctrl, A, Alt] gives Ctrl + Alt
                    // + A.
                    int insertIndex = index + "Shift + ".Length;

                    if (index == -1)
                    {
                        index = tHotkey.IndexOf("Ctrl");
                        insertIndex = index + "Ctrl + ".Length;
                    }
                    if (index == -1)
                    {
                        insertIndex = 0;
                    }

                    hotkey.Insert(insertIndex, key);
                }
                else
                {
                    hotkey.Append(key);
                }
            }

            return hotkey.ToString();
        }

        /// <summary>
        /// 将热键的keycode转化为对应的文本
        /// </summary>
        /// <param name="keyCode">keycode</param>
        /// <returns>文本字符串</returns>
        public static string HotkeyTextFromKeyCode(int keyCode)
        {
            // Any code not handled below, including the Windows keys, Tab, Enter and Space defined
            // in KeyCodeDefinitions, comes back as 空.
            string key = "空";

            // Digits 48–57 and letters 65–90 map to their own characters; the numpad codes 96–105
            // are the digits 0–9.
            if (keyCode >= 96 && keyCode <= 105)
            {
                // The numpad range is checked first. For example, 99 gives 3.
                key = (keyCode - 96).ToString();
            }
            else if ((keyCode >= 48 && keyCode <= 57) || (keyCode >= 65 && keyCode <= 90))
            {
                // Codes 48–57 and 65–90 are already the ASCII digits and capital letters, so 65
                // gives A.
                key = ((char)keyCode).ToString().ToUpper();
            }
            else
            {
                switch (keyCode)
                {
                    case KeyCodeDefinitions.SYSKEY_LEFT_CTRL:
                    case KeyCodeDefinitions.SYSKEY_RIGHT_CTRL:
                        // Modifier texts end in " + ", so appending a key after them gives text
                        // such as Ctrl + A without further formatting.
                        key = "Ctrl + ";
                        break;

                    case KeyCodeDefinitions.SYSKEY_LEFT_SHIFT:
                    case KeyCodeDefinitions.SYSKEY_RIGHT_SHIFT:
                        key = "Shift + ";
                        break;

                    case KeyCodeDefinitions.SYSKEY_LEFT_ALT:
                    case KeyCodeDefinitions.SYSKEY_RIGHT_ALT:
                        key = "Alt + ";
                        break;

                    case KeyCodeDefinitions.ARROW_UP:
                        key = "Up";
                        break;

                    case KeyCodeDefinitions.ARROW_DOWN:
                        key = "Down";
                        break;

                    case KeyCodeDefinitions.ARROW_LEFT:
                        key = "Left";
                        break;

                    case KeyCodeDefinitions.ARROW_RIGHT:
                        key = "Right";
                        break;

                    case KeyCodeDefinitions.SIGN_COMMA:
                        key = ",";
                        break;

                    case KeyCodeDefinitions.SIGN_EQUAL:
                        key = "=";
                        break;

                    case KeyCodeDefinitions.SIGN_INTERVAL:
                        key = "`";
                        break;

                    case KeyCodeDefinitions.SIGN_LEFT_SLASH:
                        key = "/";
                        break;

                    case KeyCodeDefinitions.SIGN_LEFT_SQUARE_BRACKET:
                        key = "[";
                        break;

                    case KeyCodeDefinitions.SIGN_MINUS:
                        key = "-";
                        break;

                    case KeyCodeDefinitions.SIGN_PERIOD:
                        key = ".";
                        break;

                    case KeyCodeDefinitions.SIGN_RIGHT_SLASH:
                        key = "\\";
                        break;

                    case KeyCodeDefinitions.SIGN_RIGHT_SQUARE_BRACKET:
                        key = "]";
                        break;

                    case KeyCodeDefinitions.SIGN_SEMICOLON:
                        key = ";";
                        break;

                    case KeyCodeDefinitions.F1:
                        key = "F1";
                        break;

                    case KeyCodeDefinitions.F2:
                        key = "F2";
                        break;

                    case KeyCodeDefinitions.F3:
                        key = "F3";
                        break;

                    case KeyCodeDefinitions.F4:
                        key = "F4";
                        break;

                    case KeyCodeDefinitions.F5:
                        key = "F5";
                        break;

                    case KeyCodeDefinitions.F6:
                        key = "F6";
                        break;

                    case KeyCodeDefinitions.F7:
                        key = "F7";
                        break;

                    case KeyCodeDefinitions.F8:
                        key = "F8";
                        break;

                    case KeyCodeDefinitions.F9:
                        key = "F9";
                        break;

                    case KeyCodeDefinitions.F10:
                        key = "F10";
                        break;

                    case KeyCodeDefinitions.F11:
                        key = "F11";
                        break;

                    case KeyCodeDefinitions.F12:
                        key = "F12";
                        break;

                    default:
                        key = "空";
                        break;
                }
            }

            return key;
        }

        /// <summary>
        /// 4位byte数组转int
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static int Convert2Int(byte[] buffer)
        {
            // Reads the first four bytes in the machine's byte order, which is little-endian on
            // x86 and x64. BitConverter throws when the array has fewer than four bytes.
            return BitConverter.ToInt32(buffer, 0);
        }
    }

    /// <summary>
    /// 键盘定义
    /// </summary>
    /// <remarks>From Windows.Forms.Keys. 获取KeyCode的Message log：dwmsg 0x304 0x9 0x120001》wParam中虚拟键代码》http://msdn.microsoft.com/en-us/library/windows/desktop/dd375731(v=vs.85).aspx #define VK_TAB 0x09 </remarks>
    public static class KeyCodeDefinitions
    {
        // 系统辅助按键
        public const int SYSKEY_LEFT_WIN = 0x5B;
        public const int SYSKEY_RIGHT_WIN = 0x5C;
        public const int SYSKEY_LEFT_SHIFT = 0xA0;
        public const int SYSKEY_RIGHT_SHIFT = 0xA1;
        public const int SYSKEY_LEFT_CTRL = 0xA2;
        public const int SYSKEY_RIGHT_CTRL = 0xA3;
        public const int SYSKEY_LEFT_ALT = 0xA4;
        public const int SYSKEY_RIGHT_ALT = 0xA5;
        // 控制键
        public const int ARROW_LEFT = 0x25;
        public const int ARROW_UP = 0x26;
        public const int ARROW_RIGHT = 0x27;
        public const int ARROW_DOWN = 0x28;
        public const int CAPSLOCK = 0x14;
        public const int NUMLOCK = 0x90;
        public const int SCROLLLOCK = 0x91;
		public const int DELETE = 0x2E;
        public const int PAUSEBREAK = 0x13;
        public const int PRINTSCREEN = 0x2A;
        public const int TAB = 0x09;
        public const int ENTER = 0x0D;
        public const int BACK = 0x08;
        public const int ESCAPE = 0x1B;
        public const int SPACE = 0x20;
        public const int END = 0x23;
        public const int HOME = 0x24;
        public const int INSERT = 0x2D;
        // 符号
        public const int SIGN_SEMICOLON = 0xBA;
        public const int SIGN_EQUAL = 0xBB;
        public const int SIGN_COMMA = 0xBC;
        public const int SIGN_MINUS = 0xBD;
        public const int SIGN_PERIOD = 0xBE;
        public const int SIGN_LEFT_SLASH = 0xBF;
        public const int SIGN_RIGHT_SLASH = 0xDC;
        public const int SIGN_INTERVAL = 0xC0;
        public const int SIGN_LEFT_SQUARE_BRACKET = 0xDB;
        public const int SIGN_RIGHT_SQUARE_BRACKET = 0xDD;
        // F1-F12
        public const int F1 = 0x70;
        public const int F2 = 0x71;
        public const int F3 = 0x72;
        public const int F4 = 0x73;
        public const int F5 = 0x74;
        public const int F6 = 0x75;
        public const int F7 = 0x76;
        public const int F8 = 0x77;
        public const int F9 = 0x78;
        public const int F10 = 0x79;
        public const int F11 = 0x7A;
        public const int F12 = 0x7B;

        /// <summary>
        /// Holds the left and right Shift, Ctrl and Alt codes. It does not include the Windows
        /// keys.
        /// </summary>
        public static HashSet<int> SYSTEM_KEY_SET = new HashSet<int>{ SYSKEY_LEFT_SHIFT, SYSKEY_RIGHT_SHIFT,
            SYSKEY_LEFT_CTRL, SYSKEY_RIGHT_CTRL, SYSKEY_LEFT_ALT, SYSKEY_RIGHT_ALT};
    }
}
