/*
 * Keeps a TCP connection to a hotkey server and keeps a table of hotkey registrations in step with
 * that server. Outgoing requests are serialized to JSON and framed by SendMessage with a packet
 * head. Replies arrive in ReceiveTcpMessage, which feeds a packet parser, and ParseMessage
 * dispatches each reply by its Action value. Each register, update, unregister and heartbeat
 * request starts a one-shot response timer that resends on timeout until a reply stops it or the
 * resend count runs out; after Connect, a repeating timer also sends a heartbeat every 30 seconds.
 * The hotkey dictionary, guarded by hotkeyInfoDictionaryLocker, is shared by caller threads, timer
 * threads and the read callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using System.Threading;
using GalriVia.ClientIPC.PacketWrapper;
using System.Windows;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalriVia.ClientIPC
{
    /// <summary>
    /// Code here runs on three kinds of thread: the caller's, the thread-pool threads that raise
    /// System.Timers.Timer Elapsed events, and the I/O callback thread of BeginRead. SetText,
    /// OnHotkeyPressed and the events are invoked from the last two, so handlers that touch UI
    /// controls must marshal to the UI thread themselves.
    /// </summary>
    public class IPCSocket
    {
		public delegate void SetTextBoxContentDelegate (String str);

		/// <summary>
		/// 显示信息委托
		/// </summary>
		/// <param name="msg"></param>
		public delegate void ShowMessageDelegate (String title, String msg);

		/// <summary>
		/// Receives one text line for every frame sent and every packet received, and is checked
		/// for null before each call.
		/// </summary>
		public SetTextBoxContentDelegate SetText;
		public ShowMessageDelegate ShowMessageTip;

        // 断开连接的事件
        public delegate void SocketDisconnectedDelegate();
        /// <summary>
        /// Raised when the server closes the stream (a zero-byte read) or a read fails. In the
        /// zero-byte case it fires before DisConnect runs; in the failure case it fires after.
        /// </summary>
        public event SocketDisconnectedDelegate OnDisconned;

		public delegate void MessageReceiveHandler(IPCSocket client, string msg);

		/// <summary>
		/// Gets the whole text of each read chunk, trimmed, rather than the parsed packets. Over
		/// TCP one chunk may hold several packets or only part of one.
		/// </summary>
		public event MessageReceiveHandler OnReceiveMessage;

        public delegate void OnHotkeyPressedDelegate(int functionId);

        /// <summary>
        /// Called from the read callback with the FunctionId of a pressed-notify. The
        /// acknowledgement to the server is sent only after it returns, and if it throws, no
        /// acknowledgement is sent.
        /// </summary>
        public OnHotkeyPressedDelegate OnHotkeyPressed;

        /// <summary>
        /// 10 × 1024 × 1024 = 10,485,760 bytes. This is the size of the single receive buffer given
        /// to User and used by every BeginRead, so one read delivers at most this many bytes.
        /// </summary>
        private readonly int BUFFER_SIZE = 10 * 1024 * 1024;
		private User userClient;
		private IPAddress localAddress;
		private int tcpPort = -1;
        private bool isDisconnectManually = false;

        /// <summary>
        /// Stays -1 until a register reply arrives. ProcessRegisterResponse then stores the
        /// server's ClientId, and every later heartbeat, settings and pressed-reply message carries
        /// it.
        /// </summary>
        private int clientId = -1;
        /// <summary>
        /// Read once when the object is created and sent in every hotkey settings request.
        /// </summary>
        private int processId = Process.GetCurrentProcess().Id;

        private bool isRegisterSuccess = false;  //注册消息已成功发出并受到返回消息

        public bool IsRegisterSuccess { get { return this.isRegisterSuccess; } }

        public string PluginId { get; set; }

        private Platform platformId;

        #region 热键相关

        /// <summary>
        /// Registered hotkeys keyed by FunctionId, one entry per id. Register paths keep the first
        /// entry for an id and ignore later duplicates. Update paths overwrite KeyList, ColdTime
        /// and TimeStamp in place, and unregister paths remove entries. Tokens from server replies
        /// are written into these entries.
        /// </summary>
        private Dictionary<int, HotkeyRequestInfo> hotkeyInfoDictionary;

        // 热键字典锁
        private readonly Object hotkeyInfoDictionaryLocker = new Object();

        // 最近一次撤销请求的热键列表，超时重发时发送它
        private List<HotkeyRequestInfo> unregisterRequestList = new List<HotkeyRequestInfo>();

        #endregion

        #region Timer

        // 发送心跳包
        private System.Timers.Timer sendHeartbeatTimer;
        // 期望心跳包返回
        private System.Timers.Timer heartbeatResponseTimer;
        /// <summary>
        /// The Elapsed handler checks this count and then increments it. Timeouts at counts 0 to 5
        /// each resend, and the seventh timeout (count 6) clears it and stops. With 5000 ms
        /// timeouts, that means resends at 5, 10, 15, 20, 25 and 30 s, and the chain ends at 35 s.
        /// </summary>
        private int heartbeatResponseTimerCount;
        // 期望注册返回
        private System.Timers.Timer registerResponseTimer;
        /// <summary>
        /// Same check-then-increment scheme for register resends. It is cleared only when the limit
        /// is passed, not when a reply stops the timer.
        /// </summary>
        private int registerResponseTimerCount;
        // 期望注册更新返回
        private System.Timers.Timer regUpdateResponseTimer;
        /// <summary>
        /// Same scheme for update resends.
        /// </summary>
        private int regUpdateResponseTimerCount;
        // 期望撤销返回
        private System.Timers.Timer unregisterResponseTimer;
        /// <summary>
        /// Same scheme for unregister resends.
        /// </summary>
        private int unregisterResponseTimerCount;

        #endregion

        #region Const Value

        // 发送心跳包的定时
        private const int SEND_HEARTBEAT_INTERVAL = 30000;

        // 单个最长等待响应时间
        private const int RESPONSE_TIME_OUT = 5000;

        // 最大重发次数
        private const int MAX_RESEND_TIMES = 5;

        #endregion

		/// <summary>
		/// Records only the endpoint; neither the hotkey dictionary nor the timers are created
		/// here, so Connect's null check skips starting the heartbeat. A call with exactly two
		/// arguments binds to this overload, not to the one with the optional list.
		/// </summary>
		public IPCSocket(IPAddress ipAddress, int port)
        {
            this.localAddress = ipAddress;
            this.tcpPort = port;
		}

        /// <summary>
        /// 构造函数(可以携带热键请求列表)
        /// </summary>
        /// <param name="ipAddress">IP变量</param>
        /// <param name="port">端口变量</param>
        /// <param name="list">热键列表</param>
        public IPCSocket(IPAddress ipAddress, int port, List<HotkeyRequestInfo> list = null)
        {
            this.localAddress = ipAddress;
            this.tcpPort = port;

            this.hotkeyInfoDictionary = new Dictionary<int, HotkeyRequestInfo>();

            // Entries from list are stored without sending anything; a later RegisterHotkey() with
            // no argument sends them all. If list repeats a FunctionId, the first entry wins.
            if (list != null && list.Count > 0)
            {
                foreach (var info in list)
                {
                    lock (hotkeyInfoDictionaryLocker)
                    {
                        if (!this.hotkeyInfoDictionary.ContainsKey(info.FunctionId))
                        {
                            this.hotkeyInfoDictionary.Add(info.FunctionId, info);
                        }
                    }
                }
            }

            // From here on all timers exist, but none runs yet; Connect starts only the heartbeat
            // timer.
            InitTimers();
        }

        /// <summary>
        /// 初始化定时器
        /// </summary>
        private void InitTimers()
        {
            this.sendHeartbeatTimer = new System.Timers.Timer();
            // AutoReset keeps its default of true, so this timer fires every 30 s from Connect
            // until DisConnect stops it, whether or not replies arrive.
            this.sendHeartbeatTimer.Interval = SEND_HEARTBEAT_INTERVAL;
            this.sendHeartbeatTimer.Elapsed += sendHeartbeatTimer_Elapsed;

            this.heartbeatResponseTimer = new System.Timers.Timer();
            // The response timers are one-shot: each send restarts its timer, and the matching
            // reply stops it in ParseMessageAction, which ends the resend chain.
            this.heartbeatResponseTimer.AutoReset = false;
            this.heartbeatResponseTimer.Interval = RESPONSE_TIME_OUT;
            this.heartbeatResponseTimer.Elapsed += heartbeatResponseTimer_Elapsed;

            this.registerResponseTimer = new System.Timers.Timer();
            this.registerResponseTimer.AutoReset = false;
            this.registerResponseTimer.Interval = RESPONSE_TIME_OUT;
            this.registerResponseTimer.Elapsed += registerResponseTimer_Elapsed;

            this.regUpdateResponseTimer = new System.Timers.Timer();
            this.regUpdateResponseTimer.AutoReset = false;
            this.regUpdateResponseTimer.Interval = RESPONSE_TIME_OUT;
            this.regUpdateResponseTimer.Elapsed += regUpdateResponseTimer_Elapsed;

            this.unregisterResponseTimer = new System.Timers.Timer();
            this.unregisterResponseTimer.AutoReset = false;
            this.unregisterResponseTimer.Interval = RESPONSE_TIME_OUT;
            this.unregisterResponseTimer.Elapsed += unregisterResponseTimer_Elapsed;
        }
        
        /// <summary>
        /// 心跳定时器发送心跳请求
        /// </summary>
        private void sendHeartbeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each tick also restarts heartbeatResponseTimer through SendHeartbeatRequest.
            SendHeartbeatRequest();
        }
        
        /// <summary>
        /// 注册报文重发定时器
        /// </summary>
        private void registerResponseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.registerResponseTimerCount++ > MAX_RESEND_TIMES)
            {
                this.registerResponseTimerCount = 0;
                return;
            }

            // A register resend sends the whole current dictionary, even when the timed-out
            // request carried a single entry from RegisterHotkey(HotkeyRequestInfo). Resending
            // goes through SendHotkeySettingRequest, which restarts this timer and continues the
            // chain.
            lock (hotkeyInfoDictionaryLocker)
            {
                SendHotkeySettingRequest(ActionType.CLIENT_REGISTER_REQUEST, this.hotkeyInfoDictionary.Values.ToList());
            }
        }

        /// <summary>
        /// 更新报文重发定时器
        /// </summary>
        private void regUpdateResponseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.regUpdateResponseTimerCount++ > MAX_RESEND_TIMES)
            {
                this.regUpdateResponseTimerCount = 0;
                return;
            }

            // An update resend likewise sends every held entry, not only those in the request that
            // timed out.
            lock (hotkeyInfoDictionaryLocker)
            {
                SendHotkeySettingRequest(ActionType.CLIENT_REG_UPDATE_REQUEST, this.hotkeyInfoDictionary.Values.ToList());
            }
        }

        /// <summary>
        /// 注销报文重发定时器
        /// </summary>
        private void unregisterResponseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.unregisterResponseTimerCount++ > MAX_RESEND_TIMES)
            {
                this.unregisterResponseTimerCount = 0;
                return;
            }

            // A resend carries the list that the unregister request carried, not what the
            // dictionary still holds.
            SendHotkeySettingRequest(ActionType.CLIENT_UNREGISTER_REQUEST, this.unregisterRequestList);
        }

        /// <summary>
        /// 心跳返回定时器
        /// </summary>
        private void heartbeatResponseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // When the count runs out, nothing more happens: the connection stays open and the 30
            // s timer keeps sending new heartbeats.
            if (this.heartbeatResponseTimerCount++ > MAX_RESEND_TIMES)
            {
                this.heartbeatResponseTimerCount = 0;
                return;
            }

            SendHeartbeatRequest();
        }

        /// <summary>
        /// 链接IPC热键服务器
        /// </summary>
        /// <returns></returns>
		public bool Connect()
        {
            try
            {
                // Cleared first, so that read failures on the new connection are treated as
                // unexpected in ReceiveTcpMessage and lead to DisConnect.
                this.isDisconnectManually = false;

                // -1 marks an unset port. Both constructors copy the port from their argument, so
                // this branch is taken only when -1 or a null address was passed in.
                if (this.localAddress != null && this.tcpPort != -1)
                {
                    TcpClient client = new TcpClient();
                    //请求连接Tcp服务器
                    client.Connect(this.localAddress, this.tcpPort);

                    if (client != null)
                    {
                        this.userClient = new User(-1, client, BUFFER_SIZE);
                    }

                    // Starts the receive loop. ReceiveTcpMessage ends this read and begins the
                    // next one, so only one read is pending at a time while connected.
                    this.userClient.ns.BeginRead(this.userClient.buffer, 0, BUFFER_SIZE, ReceiveTcpMessage, this.userClient);

                    if (this.sendHeartbeatTimer != null)
                    {
                        this.sendHeartbeatTimer.Start();
                    }
                }
                else
                {
                    this.ShowMessageTip("提示", "连接失败！");

                    return false;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(String.Format(Encrypt.TEXT("[ERROR] 连接失败:{0}{1}{2}"), exception.Message, Environment.NewLine, exception.StackTrace));
                return false;
            }

            return true;//连接成功
		}

        /// <summary>
        /// 断开链接IPC热键服务器
        /// </summary>
        /// <returns></returns>
        public bool DisConnect()
        {
            try
            {
                // Set before Close, so the pending read, which then ends in an exception, is
                // handled by ReceiveTcpMessage as a manual disconnect and does not call DisConnect
                // again.
                this.isDisconnectManually = true;
                if (this.userClient != null)
                {
                    this.userClient.Close();
                    // Setting userClient to null is what makes SendMessage refuse later sends and
                    // makes a second DisConnect return false.
                    this.userClient = null;

                    if (this.sendHeartbeatTimer != null)
                    {
                        this.sendHeartbeatTimer.Stop();
                    }
                }
                else
                {
                    this.ShowMessageTip("提示", "连接已断开，请勿重复尝试！");

                    return false;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(String.Format(Encrypt.TEXT("[ERROR] 断开连接失败:{0}{1}{2}"), exception.Message, Environment.NewLine, exception.StackTrace));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 注册一个或多个热键
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool RegisterHotkey(List<HotkeyRequestInfo> list = null)
        {
            try
            {
                // Duplicate ids, whether already stored or repeated in list, keep the first entry.
                if (list != null && list.Count > 0)
                {
                    foreach (var info in list)
                    {
                        lock (hotkeyInfoDictionaryLocker)
                        {
                            if (!this.hotkeyInfoDictionary.ContainsKey(info.FunctionId))
                            {
                                this.hotkeyInfoDictionary.Add(info.FunctionId, info);
                            }
                        }
                    }
                }

                // Sends the entire dictionary, not only the new entries. With a null or empty list
                // this resends everything already held; with nothing held, nothing is sent, yet
                // true is returned.
                if (hotkeyInfoDictionary.Count > 0)
                {
                    // 注册消息
                    SendHotkeySettingRequest(ActionType.CLIENT_REGISTER_REQUEST, this.hotkeyInfoDictionary.Values.ToList());
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(string.Format(Encrypt.TEXT("[ERROR] ClientIPC.ClientIPCBll.RegisterHotkey:{0}{1}{2}"), exception.Message, Environment.NewLine, exception.StackTrace));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores keyInfo only if its id is new, but always sends keyInfo alone. If the id was
        /// already present, the dictionary keeps the older entry while the message carries keyInfo.
        /// The Count check always passes at that point. A null keyInfo throws, and the method
        /// returns false.
        /// </summary>
        public bool RegisterHotkey(HotkeyRequestInfo keyInfo)
        {
            try
            {
                lock (hotkeyInfoDictionaryLocker)
                {
                    if (!this.hotkeyInfoDictionary.ContainsKey(keyInfo.FunctionId))
                    {
                        this.hotkeyInfoDictionary.Add(keyInfo.FunctionId, keyInfo);
                    }
                }

                if (hotkeyInfoDictionary.Count > 0)
                {
                    List<HotkeyRequestInfo> list = new List<HotkeyRequestInfo>();
                    list.Add(keyInfo);
                    // 注册消息
                    SendHotkeySettingRequest(ActionType.CLIENT_REGISTER_REQUEST, list);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(string.Format(Encrypt.TEXT("[ERROR] ClientIPC.ClientIPCBll.RegisterHotkeySingle:{0}{1}{2}"), exception.Message, Environment.NewLine, exception.StackTrace));
                return false;
            }

            return true;
        }

        /// <summary>
		/// 更改一条快捷键
		/// </summary>
		/// <param name="functionId"></param>
		/// <param name="keyList"></param>
		/// <param name="coldTime"></param>
		public bool UpdateHotkey(int functionId, List<int> keyList, int coldTime)
        {
            try
            {
                Console.WriteLine(String.Format(Encrypt.TEXT("[INFO] ClientIPC.IPCSocket.UpdateHotkey.functionId: {0}"), functionId));

                // When the id is present, the stored entry gets a fresh copy of keyList, the new
                // ColdTime and the current millisecond timestamp. The stored entry itself, not a
                // copy, is then sent.
                if (this.hotkeyInfoDictionary.ContainsKey(functionId))
                {
                    lock (this.hotkeyInfoDictionaryLocker)
                    {
                        // The copy is taken before the stored list is cleared, since keyList may be
                        // that list. Later changes to the caller's keyList do not reach the stored entry.
                        List<int> keys = new List<int>(keyList);
                        this.hotkeyInfoDictionary[functionId].KeyList.Clear();
                        this.hotkeyInfoDictionary[functionId].KeyList = keys;
                        this.hotkeyInfoDictionary[functionId].ColdTime = coldTime;
                        this.hotkeyInfoDictionary[functionId].TimeStamp = IPCUtils.GetTimeStampMs();
                    }

                    List<HotkeyRequestInfo> list = new List<HotkeyRequestInfo>();
                    list.Add(this.hotkeyInfoDictionary[functionId]);
                    SendHotkeySettingRequest(ActionType.CLIENT_REG_UPDATE_REQUEST, list);
                }
                else
                {
                    // A new entry is built with an empty string as its first argument, and keyList
                    // is stored without copying. It is added locally and sent as an update
                    // request, not a register request.
                    HotkeyRequestInfo info = new HotkeyRequestInfo("", functionId, keyList, coldTime, IPCUtils.GetTimeStampMs());
                    lock (hotkeyInfoDictionaryLocker)
                    {
                        if (!hotkeyInfoDictionary.ContainsKey(info.FunctionId))
                        {
                            hotkeyInfoDictionary.Add(info.FunctionId, info);
                        }
                    }
                    List<HotkeyRequestInfo> list = new List<HotkeyRequestInfo>();
                    list.Add(info);
                    SendHotkeySettingRequest(ActionType.CLIENT_REG_UPDATE_REQUEST, list);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(String.Format(Encrypt.TEXT("[ERROR] ClientIPC.IPCSocket.UpdateHotkey: {0}{1}{2}"), exception.Message, Environment.NewLine, exception.StackTrace));
                return false;
            }
            
			return true;
		}

        /// <summary>
        /// 更改多条快捷键
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool UpdateHotkey(List<HotkeyRequestInfo> list)
        {
            // A null list returns false without sending. An empty list still sends the whole
            // dictionary.
            if (list == null)
            {
                return false;
            }
            
            try
            {
                // Existing entries take the caller's TimeStamp, not the current time. For new ids
                // the caller's object itself becomes the stored entry.
                foreach (var info in list)
                {
                    if (this.hotkeyInfoDictionary.ContainsKey(info.FunctionId))
                    {
                        lock (hotkeyInfoDictionaryLocker)
                        {
                            List<int> keys = new List<int>(info.KeyList);
                            this.hotkeyInfoDictionary[info.FunctionId].KeyList.Clear();
                            this.hotkeyInfoDictionary[info.FunctionId].KeyList = keys;
                            this.hotkeyInfoDictionary[info.FunctionId].ColdTime = info.ColdTime;
                            this.hotkeyInfoDictionary[info.FunctionId].TimeStamp = info.TimeStamp;
                        }
                    }
                    else
                    {
                        lock (hotkeyInfoDictionaryLocker)
                        {
                            if (!hotkeyInfoDictionary.ContainsKey(info.FunctionId))
                            {
                                hotkeyInfoDictionary.Add(info.FunctionId, info);
                            }
                        }
                    }
                }

                // Sends every held entry, not just those in list, and restarts the update timer
                // once.
                SendHotkeySettingRequest(ActionType.CLIENT_REG_UPDATE_REQUEST, this.hotkeyInfoDictionary.Values.ToList());

            }
            catch (Exception exception)
            {
                Console.WriteLine("UpdateHotkey error: " + exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 跟新单条快捷键列表
        /// </summary>
        /// <param name="keyInfo"></param>
        /// <returns></returns>
        public bool UpdateHotkey(HotkeyRequestInfo keyInfo)
        {
            // A null keyInfo returns false without touching the dictionary or sending.
            if (keyInfo == null)
            {
                return false;
            }

            try
            {
                if (this.hotkeyInfoDictionary.ContainsKey(keyInfo.FunctionId))
                {
                    lock (hotkeyInfoDictionaryLocker)
                    {
                        List<int> keys = new List<int>(keyInfo.KeyList);
                        this.hotkeyInfoDictionary[keyInfo.FunctionId].KeyList.Clear();
                        this.hotkeyInfoDictionary[keyInfo.FunctionId].KeyList = keys;
                        this.hotkeyInfoDictionary[keyInfo.FunctionId].ColdTime = keyInfo.ColdTime;
                        this.hotkeyInfoDictionary[keyInfo.FunctionId].TimeStamp = keyInfo.TimeStamp;
                    }
                }
                else
                {
                    lock (hotkeyInfoDictionaryLocker)
                    {
                        if (!hotkeyInfoDictionary.ContainsKey(keyInfo.FunctionId))
                        {
                            hotkeyInfoDictionary.Add(keyInfo.FunctionId, keyInfo);
                        }
                    }
                }
                
                // The message carries keyInfo's own fields, such as its Token, rather than those
                // of the stored entry it was merged into.
                List<HotkeyRequestInfo> list = new List<HotkeyRequestInfo>();
                list.Add(keyInfo);
                SendHotkeySettingRequest(ActionType.CLIENT_REG_UPDATE_REQUEST, list);

            }
            catch (Exception exception)
            {
                Console.WriteLine("UpdateHotkey error: " + exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 撤销单个热键
        /// </summary>
        /// <param name="functionId"></param>
        /// <returns></returns>
        public bool UnRegisterHotkey(int functionId)
        {
            try
            {
                // An unknown id sends nothing, and the method still returns true.
                if (this.hotkeyInfoDictionary.ContainsKey(functionId))
                {
                    lock (hotkeyInfoDictionaryLocker)
                    {
                        List<HotkeyRequestInfo> list = new List<HotkeyRequestInfo>();
                        list.Add(this.hotkeyInfoDictionary[functionId]);

                        // Sent before the removal, while the lock is held.
                        // SendHotkeySettingRequest keeps this one-element list for resends, so the
                        // removed entry can still be resent after it leaves the dictionary.
                        SendHotkeySettingRequest(ActionType.CLIENT_UNREGISTER_REQUEST, list);

                        this.hotkeyInfoDictionary.Remove(functionId);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("UnRegisterHotkey error: " + exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 撤销所有热键
        /// </summary>
        /// <returns></returns>
        public bool UnRegisterHotkey()
        {
            try
            {
                // With an empty dictionary this still sends a request with a count of 0 and an
                // empty list, and it starts the unregister timer.
                lock (hotkeyInfoDictionaryLocker)
                {
                    // The dictionary is cleared right after sending. A resend on timeout sends the
                    // list that was sent here.
                    SendHotkeySettingRequest(ActionType.CLIENT_UNREGISTER_REQUEST, this.hotkeyInfoDictionary.Values.ToList());

                    this.hotkeyInfoDictionary.Clear();
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("UnRegisterHotkey error: " + exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
		/// 发送热键设置消息
		/// </summary>
        private bool SendHotkeySettingRequest(ActionType action, List<HotkeyRequestInfo> list)
        {
            try
            {
                // list.Count is sent as a separate field next to the list. A null list throws
                // here; the error is logged, false is returned and no timer is started.
                string messageString = JsonConvert.SerializeObject(new HotkeySettingRequsetMessage(action, this.clientId, this.platformId, this.processId, list.Count, list, IPCUtils.GetTimeStampMs()));
				// SendMessage logs and swallows its own write errors, so the timer below starts
				// even when nothing reached the server, and the timeout then drives a resend.
				SendMessage(messageString);

                // Only these three actions have response timers here; a heartbeat send starts its
                // own timer in SendHeartbeatRequest.
                switch (action)
                {
                    case ActionType.CLIENT_REGISTER_REQUEST:
                        this.registerResponseTimer.Start();
                        break;
                    case ActionType.CLIENT_REG_UPDATE_REQUEST:
                        this.regUpdateResponseTimer.Start();
                        break;
                    case ActionType.CLIENT_UNREGISTER_REQUEST:
                        // Keeps the list reference, not a copy, and a resend passes the same
                        // reference back in. Any later change to that list object would show up in
                        // resends.
                        this.unregisterRequestList = list;
                        this.unregisterResponseTimer.Start();
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SendRegisterRequest error: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 发送快捷键触发返回信息
        /// </summary>
        /// <param name="functionId"></param>
        /// <returns></returns>
        private bool SendOnPressedResponse(int functionId)
        {
            try
            {
                // Acknowledges a pressed-notify with this client's id, the function id, a fixed
                // text and the current timestamp. No timer waits for a reply to it.
                string messageString = JsonConvert.SerializeObject(new OnHotkeyPressedMessage(ActionType.CLIENT_ON_HOTKEY_PRESSED_RESPONSE, this.clientId, functionId, "OnPressedExcuted", IPCUtils.GetTimeStampMs()));
                SendMessage(messageString);
            }
            catch (Exception ex)
            {
                Console.WriteLine("SendOnPressedResponse error: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 心跳请求
        /// </summary>
        /// <returns></returns>
        private bool SendHeartbeatRequest()
        {
            try
            {
                string messageString = JsonConvert.SerializeObject(new HeartbeatMessage(ActionType.CLIENT_HEARTBEAT_REQUEST, this.clientId, IPCUtils.GetTimeStampMs()));
                SendMessage(messageString);
                // Started after the write. A heartbeat reply stops it in ParseMessageAction;
                // otherwise heartbeatResponseTimer_Elapsed resends.
                this.heartbeatResponseTimer.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine("SendHeartbeatRequest error: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 把字符串打包成符合约定格式的报文内容
        /// </summary>
        /// <param name="content"></param>
		public void SendMessage(string content)
        {
            // userClient is null before Connect succeeds and after DisConnect, so nothing can be
            // sent in those states.
            if (this.userClient == null)
            {
                this.ShowMessageTip("提示", "未连接，请先尝试连接操作。");
                return;
            }

            try
            {
                Byte[] buffer = Encoding.UTF8.GetBytes(content);
                // A frame is a PacketHead carrying the body's UTF-8 length in bytes, followed by
                // the body. For example, the text "热键" is 2 characters but 6 bytes, so the head
                // carries 6.
                PacketMessage packet = new PacketMessage(new PacketHead(0, buffer.Length), buffer);

                // 防止粘包
                Thread.Sleep(10);

                // The write blocks the calling thread, which may be a caller, a timer thread or
                // the read callback thread.
                this.userClient.ns.Write(packet.RawData, 0, packet.Length);
                this.userClient.ns.Flush();

                ConsoleBLL.WriteLine(String.Format("向服务器发送：{1}", this.userClient.tcpClient.Client.RemoteEndPoint, content), ConsoleColor.White);
                if (this.SetText != null)
                {
                    this.SetText(String.Format("向服务器发送：{1}", this.userClient.tcpClient.Client.RemoteEndPoint, content));
                }
            }
            catch (Exception exception)
            {
                // A write error is logged here and not rethrown, so callers' try blocks and return
                // values do not reflect it.
                Console.WriteLine(String.Format("[ERROR] 向服务端发送信息失败:{0}{1}{2}", exception.Message, Environment.NewLine, exception.StackTrace));
            }

        }

        /// <summary>
        /// 测试，发送数据
        /// </summary>
        public bool TestSendMessage(Byte[] buffer)
        {
            // Writes the bytes exactly as given, with no PacketHead, and unlike SendMessage it
            // reports a write failure by returning false.
            if (this.userClient == null)
            {
                this.ShowMessageTip("提示", "未连接，请先尝试连接操作。");
                return false;
            }

            try
            {
                this.userClient.ns.Write(buffer, 0, buffer.Length);
                this.userClient.ns.Flush();
            }
            catch (Exception exception)
            {
                Console.WriteLine(String.Format("[ERROR] 向服务端发送信息失败:{0}{1}{2}", exception.Message, Environment.NewLine, exception.StackTrace));
                return false;
            }

            return true;
        }

		/// <summary>
		/// 接收广播信息
		/// </summary>
        private void ReceiveUdpMessage(IAsyncResult asyncResult)
        {
            try
            {
                IPEndPoint remote = asyncResult.AsyncState as IPEndPoint;

                Byte[] receiveBytes = this.userClient.udpClient.EndReceive(asyncResult, ref remote);

                if (receiveBytes.Length == 0)
                {
                    Console.WriteLine("没有收到数据哦。");
                }

                string returnMessage = Encoding.UTF8.GetString(receiveBytes, 0, receiveBytes.Length);

                if (!String.IsNullOrEmpty(returnMessage))
                {
                    if (this.SetText != null)
                    {
                        this.SetText("收到广播：" + returnMessage);
                    }
                }

                if (this.userClient.udpClient != null)
                {
                    this.userClient.udpClient.BeginReceive(ReceiveUdpMessage, remote);
                }
            }
            catch (SocketException exception)
            {
                if (!isDisconnectManually)
                {
                    if (this.SetText != null)
                    {
                        this.SetText("接收Udp数据失败:" + exception.Message);
                    }
                }
                else
                {
                    if (this.SetText != null)
                    {
                        this.SetText("已与服务器断开连接");
                    }
                }
            }
            catch (Exception exception)
            {
                if (!isDisconnectManually)
                {
                    if (this.SetText != null)
                    {
                        this.SetText("接收Udp数据失败:" + exception.Message);
                    }
                }
                else
                {
                    if (this.SetText != null)
                    {
                        this.SetText("已与服务器断开连接");
                    }
                }
            }
        }

        /// <summary>
        /// 接收数据器
        /// </summary>
        private void ReceiveTcpMessage(IAsyncResult asyncResult)
        {
            try
            {
                // EndRead returns 0 when the server has closed its side of the connection.
                int readCount = this.userClient.ns.EndRead(asyncResult);

                // Order on a closed connection: the text notice goes out first, then OnDisconned,
                // then DisConnect. The method returns without starting another read.
                if (readCount == 0)
                {
                    if (this.SetText != null)
                    {
                        this.SetText("已与服务器断开连接");
                    }

                    if (OnDisconned != null)
                    {
                        OnDisconned.Invoke();
                    }

                    Console.WriteLine("已与服务器断开连接");

                    this.DisConnect();

                    return;
                }

                // Only the readCount bytes just received are handed to the parser. The loop then
                // takes packets until TryParseMessage returns null.
                this.userClient.parser.PushData(this.userClient.buffer, readCount);

                PacketMessage packet = null;
                while ((packet = this.userClient.parser.TryParseMessage()) != null)
                {
                    string msg = Encoding.UTF8.GetString(packet.MsgContent);

                    Console.WriteLine(String.Format(Encrypt.TEXT("[INFO] packet.message:{0}"), msg));

                    if (this.SetText != null)
                    {
                        this.SetText("收到消息：" + msg);
                    }

                    // Each message is dispatched on this callback thread before the next read
                    // begins, so a slow handler such as OnHotkeyPressed delays further receives.
                    ParseMessage(msg);
                }

                // If the client is no longer connected, no new read is started and the receive
                // loop ends.
                if (this.userClient.tcpClient != null && this.userClient.tcpClient.Connected)
                {
                    // This read is decoded before the next read starts to fill the same buffer.
                    string res = Encoding.UTF8.GetString(userClient.buffer, 0, readCount);
                    this.userClient.ns.BeginRead(this.userClient.buffer, 0, BUFFER_SIZE, ReceiveTcpMessage, this.userClient);

                    // OnReceiveMessage is raised after the next read has already begun.
                    if (this.OnReceiveMessage != null)
                    {
                        this.OnReceiveMessage(this, res.Trim());
                    }
                }
            }
            catch (Exception exception)
            {
                if (!isDisconnectManually)
                {
                    if (this.SetText != null)
                    {
						this.SetText(Encrypt.TEXT("[ERROR] 接收Tcp数据失败"));
                    }
                    
                    Console.WriteLine(String.Format(Encrypt.TEXT("[ERROR] 接收Tcp数据失败:{0}{1}{2}"), exception.Message, Environment.NewLine, exception.StackTrace));

                    // As for a closed stream, the client is closed and the heartbeat stops.
                    this.DisConnect();
                }
                else
                {
                    if (this.SetText != null)
                    {
						this.SetText(Encrypt.TEXT("[INFO] 已与服务器断开连接"));
                    }
                   
					Console.WriteLine(Encrypt.TEXT("[INFO] 已与服务器断开连接"));
                }

                // OnDisconned fires in both branches, including after a manual DisConnect, so
                // subscribers are told once whenever the receive loop ends in an exception.
                if (OnDisconned != null)
                {
                    this.OnDisconned();
                }
            }

        }

        private bool ParseMessage(string messageString)
        {
            try
            {
                // Malformed JSON throws; the error is logged and false is returned.
                JObject messageObj = JsonConvert.DeserializeObject<JObject>(messageString);
                // Messages without MessageType or Action are rejected before dispatch. MessageType
                // takes no part in choosing the handler.
                if (messageObj["MessageType"] == null || messageObj["Action"] == null)
                {
                    Console.WriteLine("ParseMessage failed:" + messageString);
                    return false;
                }

                string strAction = messageObj["Action"].ToString();
                int actionValue = -1;
                // TryParse sets actionValue to 0 on failure, replacing the -1. So "Action":"7"
                // gives 7, while "Action":"abc" gives 0, and that value is cast and dispatched
                // like any other.
                Int32.TryParse(strAction, out actionValue);
                ActionType actionType = (ActionType)actionValue;

                ParseMessageAction(messageObj, actionType);
            }
            catch (Exception ex)
            {
                Console.WriteLine("ParseMessage error: " + ex.Message);
                return false;
            }
            return true;
        }

        private bool ParseMessageAction(JObject messageObject, ActionType action)
        {
            // Each response first stops its matching timer, ending the resend chain even if
            // processing the body then fails. Unknown actions are ignored, and the method always
            // returns true.
            switch (action)
            {
                case ActionType.SERVER_REGISTER_RESPONSE:
                    this.registerResponseTimer.Stop();
                    ProcessRegisterResponse(messageObject);
                    break;
                case ActionType.SERVER_REG_UPDATE_RESPONSE:
                    this.regUpdateResponseTimer.Stop();
                    ProcessRegUpdateResponse(messageObject);
                    break;
                case ActionType.SERVER_UNREGISTER_RESPONSE:
                    this.unregisterResponseTimer.Stop();
                    ProcessUnRegisterResponse(messageObject);
                    break;
                // Pressed-notifies come from the server unprompted, so there is no timer to stop.
                case ActionType.SERVER_ON_HOTKEY_PRESSED_NOTIFY:
                    ProcessPressedNotify(messageObject);
                    break;
                case ActionType.SERVER_HEARTBEAT_RESPONSE:
                    this.heartbeatResponseTimer.Stop();
                    ProcessHeartbeatResponse(messageObject);
                    break;
                default:
                    break;
            }

            return true;
        }

        private bool ProcessRegisterResponse(JObject messageObject)
        {
            try
            {
                HotkeySettingResponseMessage responseMessage = messageObject.ToObject<HotkeySettingResponseMessage>();
                // Every later message this client sends carries the ClientId stored here.
                this.clientId = responseMessage.ClientId;

                // Tokens are copied only for ids still held; ids the server returns that are no
                // longer in the dictionary are skipped.
                foreach (var hotkeyInfo in responseMessage.HotkeyInfoList)
                {
                    if (this.hotkeyInfoDictionary.ContainsKey(hotkeyInfo.FunctionId))
                    {
                        lock (hotkeyInfoDictionaryLocker)
                        {
                            this.hotkeyInfoDictionary[hotkeyInfo.FunctionId].Token = hotkeyInfo.Token;
                        }
                    }
                }
                Console.WriteLine(String.Format("收到注册返回消息:ClientId = {0}, ListCount = {1}", responseMessage.ClientId, responseMessage.HotkeyInfoList.Count));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProcessRegisterResponse error:" + ex.Message);
                return false;
            }
            return true;
        }

        private bool ProcessRegUpdateResponse(JObject messageObject)
        {
            try
            {
                HotkeySettingResponseMessage responseMessage = messageObject.ToObject<HotkeySettingResponseMessage>();

                foreach (var hotkeyInfo in responseMessage.HotkeyInfoList)
                {
                    if (this.hotkeyInfoDictionary.ContainsKey(hotkeyInfo.FunctionId))
                    {
                        lock (hotkeyInfoDictionaryLocker)
                        {
                            this.hotkeyInfoDictionary[hotkeyInfo.FunctionId].Token = hotkeyInfo.Token;
                        }
                    }
                }
                Console.WriteLine(String.Format("收到注册更新返回消息:ClientId = {0}, ListCount = {1}", responseMessage.ClientId, responseMessage.HotkeyInfoList.Count));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProcessRegUpdateResponse error:" + ex.Message);
                return false;
            }
            return true;
        }

        private bool ProcessUnRegisterResponse(JObject messageObject)
        {
            try
            {
                HotkeySettingResponseMessage responseMessage = messageObject.ToObject<HotkeySettingResponseMessage>();

                // UnRegisterHotkey has usually removed these ids already. An id registered again
                // after the unregister was sent is removed here as well.
                foreach (var hotkeyInfo in responseMessage.HotkeyInfoList)
                {
                    if (this.hotkeyInfoDictionary.ContainsKey(hotkeyInfo.FunctionId))
                    {
                        lock (hotkeyInfoDictionaryLocker)
                        {
                            this.hotkeyInfoDictionary.Remove(hotkeyInfo.FunctionId);
                        }
                    }
                }
                Console.WriteLine(String.Format("收到注册取消返回消息:ClientId = {0}, ListCount = {1}", responseMessage.ClientId, responseMessage.HotkeyInfoList.Count));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProcessUnRegisterResponse error:" + ex.Message);
                return false;
            }
            return true;
        }

        private bool ProcessPressedNotify(JObject messageObject)
        {
            try
            {
                OnHotkeyPressedMessage responseMessage = messageObject.ToObject<OnHotkeyPressedMessage>();

                // The callback runs first, and the acknowledgement follows only if it returns
                // normally.
                if (OnHotkeyPressed != null)
                {
                    OnHotkeyPressed(responseMessage.FunctionId);
                }

                SendOnPressedResponse(responseMessage.FunctionId);

                Console.WriteLine(String.Format("收到快捷键触发消息:ClientId = {0}, FunctionId = {1}", responseMessage.ClientId, responseMessage.FunctionId));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProcessPressedNotify error:" + ex.Message);
                return false;
            }
            return true;
        }

        private bool ProcessHeartbeatResponse(JObject messageObject)
        {
            try
            {
                // The reply is only logged; its effect is the timer stop in ParseMessageAction.
                HeartbeatMessage responseMessage = messageObject.ToObject<HeartbeatMessage>();
                Console.WriteLine(String.Format("收到心跳返回消息:ClientId = {0}, TimeStamp = {1}", responseMessage.ClientId, responseMessage.TimeStamp));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProcessHeartbeatResponse error:" + ex.Message);
                return false;
            }
            return true;
        }
    }
}
