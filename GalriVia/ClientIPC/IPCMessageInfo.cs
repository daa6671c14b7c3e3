/*
 * Defines the record for one connected TCP peer and the plain data classes exchanged with clients.
 * A User pairs a connected TcpClient and its stream with a PacketParser and a receive buffer.
 * Bytes read into that buffer can be pushed into the parser to be reassembled into packets, and
 * Close releases them. Every class whose name ends in Message, except HeartbeatMessage2, carries a
 * MessageType field set to its own class name. Their constructors only copy arguments into fields,
 * with timestamps supplied by the caller.
 */
using GalriVia.IPC.PacketWrapper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;

namespace GalriVia.ClientIPC
{
    public class User
    {
        public int userId;
        public TcpClient tcpClient;
        public UdpClient udpClient;
        public NetworkStream ns;
        public PacketParser parser;
        /// <summary>
        /// Receive buffer whose size comes from the constructor's bufferSize; Close leaves it
        /// untouched.
        /// </summary>
        public byte[] buffer;
        
        public User(int uid,TcpClient tcpClient,int bufferSize)
        {
            // With a null tcpClient nothing is assigned, so userId stays 0, every reference field
            // stays null, and a later Close does nothing.
            if (tcpClient != null)
            {
                userId = uid;
                this.tcpClient = tcpClient;
                // TcpClient.GetStream throws when the client is not connected, so the client must
                // already be connected when passed in.
                this.ns = this.tcpClient.GetStream();
                this.parser = new PacketParser();
                this.buffer = new byte[bufferSize];
            }
        }
        /// <summary>
        /// Each resource is set to null after release, so a second call skips it; udpClient and
        /// buffer are not touched here.
        /// </summary>
        public void Close()
        {
            try
            {
                if (this.tcpClient != null)
                {
                    this.tcpClient.Close();
                    this.tcpClient = null;
                }
                if (this.ns != null)
                {
                    ns.Close();
                    ns.Dispose();
                    ns = null;
                }
                if (this.parser != null)
                {
                    parser.Clear();
                    parser = null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("关闭网络流异常:" + ex.Message);
            }

        }

    }
}
//通讯协议
namespace GalriVia.ClientIPC
{
    public class PressedKeyInfo
    {
        /// <summary>
        /// Compared against the KeyCodeDefinitions constants in GetTextParts to pick a display
        /// label.
        /// </summary>
        public int KeyCode;
        public string KeyText;
        //在键盘在按下状态时进行检验
        public long PressedTimeMs;	//按下时间
        public long DurationMs; //按下后到现在的持续时间

        public PressedKeyInfo(int keyCode, string keyText, long pressedTimeMs, long DurationMs)
        {
            this.KeyCode = keyCode;
            this.KeyText = keyText;
            this.PressedTimeMs = pressedTimeMs;
            this.DurationMs = DurationMs;
        }

        /// <summary>
        /// Because this is an iterator, the switch runs only when the sequence is enumerated, and
        /// it then overwrites KeyText as a side effect; it always yields exactly one string. For
        /// example, a KeyCode equal to SYSKEY_RIGHT_SHIFT yields "Shift" and leaves KeyText as
        /// "Shift", while a code matching no case yields the KeyText given to the constructor
        /// unchanged.
        /// </summary>
        public IEnumerable<string> GetTextParts()
        {
            switch (this.KeyCode)
            {
                case KeyCodeDefinitions.ENTER:
                    this.KeyText = "Enter";
                    break;
                case KeyCodeDefinitions.SPACE:
                    this.KeyText = "Space";
                    break;
                case KeyCodeDefinitions.BACK:
                    this.KeyText = "Back";
                    break;
                case KeyCodeDefinitions.SYSKEY_LEFT_SHIFT:
                case KeyCodeDefinitions.SYSKEY_RIGHT_SHIFT:
                    this.KeyText = "Shift";
                    break;
                case KeyCodeDefinitions.ARROW_DOWN:
                    this.KeyText = "↓";
                    break;
                case KeyCodeDefinitions.ARROW_LEFT:
                    this.KeyText = "←";
                    break;
                case KeyCodeDefinitions.ARROW_UP:
                    this.KeyText = "↑";
                    break;
                case KeyCodeDefinitions.ARROW_RIGHT:
                    this.KeyText = "→";
                    break;
            }
            yield return this.KeyText;
        }
    }
    public class KeyboardStateMessage//实时广播给客户端
    {
        public string MessageType = "KeyboardStateMessage";
        /// <summary>
        /// The constructor replaces this initial list with the caller's list reference, which is
        /// null if null was passed.
        /// </summary>
        public List<PressedKeyInfo> PressedKeysList = new List<PressedKeyInfo>();
        public bool IsShiftDown;
        public bool IsCapsLockActive;
        /// <summary>
        /// Defaults to false through the constructor's optional parameter.
        /// </summary>
        public bool IsRemoveMessage;
        public long TimeStamp;

        public KeyboardStateMessage(List<PressedKeyInfo> pressedKeysList, bool isShiftDown, bool isCapsLockActive, long timeStamp, bool isRemoveMessage = false)
        {
            this.PressedKeysList = pressedKeysList;
            this.IsShiftDown = isShiftDown;
            this.IsCapsLockActive = isCapsLockActive;
            this.TimeStamp = timeStamp;
            IsRemoveMessage = isRemoveMessage;
        }
    }

    public class MouseStatePressKeyMessage//实时广播给客户端
    {
        public string MessageType = "MouseStatePressKeyMessage";
        /// <summary>
        /// The constructor replaces this initial list with the caller's reference, so the empty
        /// list is never what callers see.
        /// </summary>
        public List<PressedKeyInfo> PressedKeysList = new List<PressedKeyInfo>();
        public long TimeStamp;

        public MouseStatePressKeyMessage(List<PressedKeyInfo> pressedKeysList, long timeStamp)
        {
            this.PressedKeysList = pressedKeysList;
            this.TimeStamp = timeStamp;
        }
    }
   
    public class MouseStateScrollMessage//实时广播给客户端
    {
        public string MessageType = "MouseStateScrollMessage";
        /// <summary>
        /// The four-element default is discarded; the constructor stores whatever array is passed,
        /// with no length check.
        /// </summary>
        public int[] ScrollCounts = new int[4];
        public long TimeStamp;

        public MouseStateScrollMessage(int[] scrollCounts, long timeStamp)
        {
            this.ScrollCounts = scrollCounts;
            this.TimeStamp = timeStamp;
        }
    }
    
    public class MouseStateMoveMessage//实时广播给客户端
    {
        public string MessageType = "MouseStateMoveMessage";
        public Point MouseLocation;
        public SizeF MouseSpeed;
        public long TimeStamp;

        public MouseStateMoveMessage(Point mouseLocation, SizeF mouseSpeed, long timeStamp)
        {
            this.MouseLocation = mouseLocation;
            this.MouseSpeed = mouseSpeed;
            this.TimeStamp = timeStamp;
        }
    }

    public class SettingMessage
    {
        public string MessageType = "SettingMessage";
        public long TimeStamp;

        public SettingMessage(long timeStamp)
        {
            this.TimeStamp = timeStamp;
        }
    }
    //发送端口给客户端，客户端创建HeartbeatClient
    public class SocketPortMessage
    {
        public string MessageType = "SocketPortMessage";

        public long TimeStamp;
        /// <summary>
        /// The -1 default lasts only until the constructor, which always overwrites it.
        /// </summary>
        public int port = -1;

        public SocketPortMessage(int port, long timeStamp)
        {
            this.port = port;
            this.TimeStamp = timeStamp;
        }
    }
    //热键
    //自身软件内部
    public class HotkeyInfo
    {
        public string Token = "";
        public int ClientId = -1;
        public int FunctionId = -1;
        public List<int> KeyList;//被转成虚拟key
        /// <summary>
        /// Not set by the constructor, so it starts at 0 until other code assigns it.
        /// </summary>
        public int LastPressedTime;
        public int ColdTime;
        public long TimeStamp;//时间戳

        public HotkeyInfo(string token, int clientId, int functionId, List<int> keyList, int coldTime, long timeStamp)
        {
            this.Token = token;
            this.ClientId = clientId;
            this.FunctionId = functionId;
            this.KeyList = keyList;
            this.ColdTime = coldTime;
            this.TimeStamp = timeStamp;
        }
    }
    //客户端发送给服务端的热键请求
    public class HotkeyRequestInfo
    {
        public string Token = "";
        public int FunctionId = -1;
        public List<int> KeyList;//被转成虚拟key
        public int ColdTime;
        public long TimeStamp;//时间戳
        public HotkeyRequestInfo(string token, int functionId, List<int> keyList, int coldTime, long timeStamp)
        {
            this.Token = token;
            this.FunctionId = functionId;
            this.KeyList = keyList;
            this.ColdTime = coldTime;
            this.TimeStamp = timeStamp;
        }
    }
    //服务端发送给客户端的热键响应结果
    public class HotkeyResponseInfo
    {
        public string Token = "";
        public int FunctionId = -1;
        public string Result = "";
        public int ColdTime;
        public long TimeStamp;//时间戳
        /// <summary>
        /// Unlike HotkeyRequestInfo, functionId comes before token here; because the two have
        /// different types, a call with them swapped fails to compile.
        /// </summary>
        public HotkeyResponseInfo(int functionId, string token, int coldTime, string result, long timeStamp)
        {
            this.FunctionId = functionId;
            this.Token = token;
            this.ColdTime = coldTime;
            this.Result = result;
            this.TimeStamp = timeStamp;
        }
    }
    //热键操作请求(注册和删除)
    //从客户端发来
    public class HotkeySettingRequsetMessage
    {
        public string MessageType = "HotkeySettingRequsetMessage";
        public ActionType Action;
        public int ClientId = -1;
        public int ProcessId = -1;
        /// <summary>
        /// Stored as passed and never checked against HotKeyInfoList.Count, so the two can
        /// disagree.
        /// </summary>
        public int ListCount = -1;
        public Platform PlatformId;
        public List<HotkeyRequestInfo> HotKeyInfoList;
        public long TimeStamp;

        /// <summary>
        /// The parameters take platformId before processId, the reverse of the field order above.
        /// </summary>
        public HotkeySettingRequsetMessage(ActionType action, int clientId,Platform platformId, int processId, int listCount, List<HotkeyRequestInfo> list, long timeStamp)
        {
            this.Action = action;
            this.ClientId = clientId;
            this.PlatformId = platformId;
            this.ProcessId = processId;
            this.ListCount = listCount;
            this.HotKeyInfoList = list;
            this.TimeStamp = timeStamp;
        }

    }
    //响应热键操作
    //给客户端发送结果
    public class HotkeySettingResponseMessage
    {
        public string MessageType = "HotkeySettingResponseMessage";
        public ActionType Action;
        public int ClientId = -1;
        public List<HotkeyResponseInfo> HotkeyInfoList;
        public long TimeStamp;

        public HotkeySettingResponseMessage(ActionType action, int clientId, List<HotkeyResponseInfo> list, long timeStamp)
        {
            this.Action = action;
            this.ClientId = clientId;
            this.HotkeyInfoList = list;
            this.TimeStamp = timeStamp;
        }

    }
    //响应热键按下
    //发送给客户端
    public class OnHotkeyPressedMessage
    {
        public string MessageType = "OnHotkeyPressedMessage";
        public ActionType Action;
        public int ClientId = -1;
        public int FunctionId = -1;
        public string Content = "";
        public long TimeStamp;
        public OnHotkeyPressedMessage(ActionType action, int clientId, int functionId, string content, long timeStamp)
        {
            this.Action = action;
            this.ClientId = clientId;
            this.FunctionId = functionId;
            this.Content = content;
            this.TimeStamp = timeStamp;
        }
    }

    //发送给客户端的心跳数据
    public class HeartbeatMessage
    {
        public string MessageType = "HeartbeatMessage";
        public ActionType Action;
        public int ClientId = -1;
        public long TimeStamp;
        public HeartbeatMessage(ActionType action,int clientId, long timeStamp)
        {
            this.Action = action;
            this.ClientId = clientId;
            this.TimeStamp = timeStamp;
        }
    }
    //2020.1.3新增的心跳机制
    public class HeartbeatMessage2
    {
        /// <summary>
        /// Computed on every read and without a setter, so it always returns the same tag; this
        /// class exposes it as Type rather than a MessageType field.
        /// </summary>
        public string Type
        {
            get { return "HeartbeatRequest"; }
        }
        public string PluginId
        {
            get;set;
        }
        public string BusinessId
        {
            get;set;
        }
        /// <summary>
        /// An int, unlike the long TimeStamp fields of the other messages.
        /// </summary>
        public int SecondStamp
        {
            get;set;
        }

    }
}
