/*
 * Exchanges ASCII-encoded JSON messages with another process through five named shared-memory
 * blocks of 1024 bytes each. The constructor opens all five blocks. Only if every Init returns 0
 * does it mark the object usable and prepare a reader worker. StartReader polls the keyboard block
 * every 20 ms. Each read is trimmed of NUL padding and handed to ParseMessage, which raises
 * SetText and OnKeyboardKeyPressed once per new keyboard timestamp. SendMessage writes into any
 * block by name, and Close stops the reader and closes every block.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace GalriVia.ClientIPC
{
    public class IPCShareMemory
    {
        // 共享内存名称必须相同，否则只有一个可以操作共享内存
        // KeyboardState共享内存名称
        private const string KeyboardStateMessageMemName = "KeyboardStateMessageMem";
        // MouseState共享内存名称
        private const string MouseStatePressKeyMessageMemName = "MouseStatePressKeyMessageMem";
        private const string MouseStateScrollMessageMemName = "MouseStateScrollMessageMem";
        private const string MouseStateMoveMessageMemName = "MouseStateMoveMessageMem";
        // Setting共享内存名称
        private const string SettingMessageMemName = "SettingMessageMem";

        /// <summary>
        /// Used as the Init size of every block, as the size of each read buffer and as the count
        /// passed to every Write.
        /// </summary>
        private const int MEMORY_SIZE = 1024;

        private ShareMemory keyboardStateMessageMem;
        private ShareMemory mouseStatePressKeyMessageMem;
        private ShareMemory mouseStateScrollMessageMem;
        private ShareMemory mouseStateMoveMessageMem;
        private ShareMemory settingMessageMem;

        // 消息类型, keyboardstate:0, mousestate:1, setting:2
        private const int KEYBOARDSTATE_MESSAGE = 0;
        /// <summary>
        /// Indices into lastRecordTimeStamp, whose five slots match the values 0 to 4 here.
        /// </summary>
        private const int MOUSE_PRESSKEY_MESSAGE = 1;
        private const int MOUSE_SCROLL_MESSAGE = 2;
        private const int MOUSE_MOVE_MESSAGE = 3;
        private const int SETTING_MESSAGE = 4;

        /// <summary>
        /// Created by the constructor only when all blocks opened. StartReader and StopReader
        /// replace this field or set it to null.
        /// </summary>
        private BackgroundWorker readShareMemWorker;

        // Whether the sharememory is build successfully. If not, IPC is unavailable
        private bool isBuildSuccess;
        /// <summary>
        /// True only when all five Init calls returned 0. When false, StartReader returns without
        /// reading.
        /// </summary>
        public bool IsBuildSuccess { get { return isBuildSuccess; } }

        public delegate void SetTextBoxContentDelegate(string str);
        /// <summary>
        /// Called on the reader's background thread with the raw JSON of each newer keyboard
        /// message, so a UI handler has to marshal to its own thread.
        /// </summary>
        public SetTextBoxContentDelegate SetText;

        public delegate void ShowMessageDelegate(string title, string msg);
        public ShowMessageDelegate ShowMessageTip;

        public delegate void OnKeyboardKeyPressedDelegate(KeyboardStateMessage keyBoardStateMessage);
        /// <summary>
        /// Raised on the same background thread, right after SetText, with the deserialized
        /// message.
        /// </summary>
        public OnKeyboardKeyPressedDelegate OnKeyboardKeyPressed;

        // 记录每种消息上次记录的时间
        private long[] lastRecordTimeStamp = new long[5];

        /// <summary>
        /// 默认构造函数，初始化共享内存
        /// </summary>
        public IPCShareMemory()
        {
            keyboardStateMessageMem = new ShareMemory();
            // In this class, a return value of 0 from Init is the only value treated as success.
            int keyboardFlag = keyboardStateMessageMem.Init(KeyboardStateMessageMemName, MEMORY_SIZE);

            mouseStatePressKeyMessageMem = new ShareMemory();
            int mPressFlag = mouseStatePressKeyMessageMem.Init(MouseStatePressKeyMessageMemName, MEMORY_SIZE);

            mouseStateScrollMessageMem = new ShareMemory();
            int mScrollFlag = mouseStateScrollMessageMem.Init(MouseStateScrollMessageMemName, MEMORY_SIZE);

            mouseStateMoveMessageMem = new ShareMemory();
            int mMoveFlag = mouseStateMoveMessageMem.Init(MouseStateMoveMessageMemName, MEMORY_SIZE);

            settingMessageMem = new ShareMemory();
            int settingFlag = settingMessageMem.Init(SettingMessageMemName, MEMORY_SIZE);

            // If any block fails, no worker is created, isBuildSuccess stays false and only the
            // console message reports it.
            if (keyboardFlag == 0 && mPressFlag == 0 && mScrollFlag == 0 && mMoveFlag == 0 && settingFlag == 0)
            {
                readShareMemWorker = new BackgroundWorker();
                readShareMemWorker.DoWork += new DoWorkEventHandler(readShareMemWorker_DoWork);
                readShareMemWorker.WorkerSupportsCancellation = true;

                isBuildSuccess = true;
            }
            else
            {
                Console.WriteLine("IPCShareMemory init failed！");
            }
        }

        /// <summary>
        /// 循环读取共享内存线程函数
        /// </summary>
        private void readShareMemWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // CancelAsync only sets CancellationPending. The loop exits at its next check, at most
            // one read plus a 20 ms sleep later.
            while (!( (BackgroundWorker)sender).CancellationPending)
            {
                // Only the keyboard block is polled. The other blocks are read only when a caller
                // passes their names to ReceiveMessage.
                ReceiveMessage(KeyboardStateMessageMemName);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// 开启共享内存读取
        /// </summary>
        public void StartReader()
        {
            // Without every block there is nothing to read.
            if (!this.isBuildSuccess)
            {
                return;
            }

            // 先关闭已经开启的读线程
            if (readShareMemWorker != null && readShareMemWorker.IsBusy)
            {
                // The old worker keeps running until it sees the flag. The 500 ms pause blocks the
                // caller for far longer than one 20 ms pass, so the old loop normally exits before
                // the new worker starts.
                readShareMemWorker.CancelAsync();
                readShareMemWorker = null;
                Thread.Sleep(500);
            }
            
            // A worker that exists but is idle, such as the one the constructor built, is reused
            // instead of being replaced.
            if (readShareMemWorker == null)
            {
                readShareMemWorker = new BackgroundWorker();
                readShareMemWorker.DoWork += new DoWorkEventHandler(readShareMemWorker_DoWork);
                readShareMemWorker.WorkerSupportsCancellation = true;
            }

            readShareMemWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 停止共享内存读取
        /// </summary>
        public void StopReader()
        {
            // Leaves the field null, so a later StartReader builds a fresh worker.
            if (readShareMemWorker != null && readShareMemWorker.IsBusy)
            {
                readShareMemWorker.CancelAsync();
                readShareMemWorker = null;
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Cancels the reader without the 500 ms pause that StopReader uses, then closes all five
        /// blocks.
        /// </summary>
        public void Close()
        {
            if (readShareMemWorker != null)
            {
                readShareMemWorker.CancelAsync();
            }
            readShareMemWorker = null;
            keyboardStateMessageMem.Close();
            mouseStatePressKeyMessageMem.Close();
            mouseStateScrollMessageMem.Close();
            mouseStateMoveMessageMem.Close();
            settingMessageMem.Close();
        }

        /// <summary>
        /// 从共享内存读取消息
        /// </summary>
        /// <param name="memoryName">共享内存类型</param>
        /// <returns>是否读取成功</returns>
        public bool ReceiveMessage(string memoryName)
        {
            // 读取内存
            if (string.IsNullOrEmpty(memoryName))
            {
                // An unknown name matches no case and leaves the buffer all zeros. After trimming,
                // that gives an empty string, which ParseMessage rejects. This method still
                // returns true.
                return false;
            }

            // A fresh buffer is allocated on every call, so nothing from an earlier read can leak
            // into this one.
            byte[] messageBuffer = new byte[MEMORY_SIZE];
            switch (memoryName)
            {
                case KeyboardStateMessageMemName:
                    keyboardStateMessageMem.Read(ref messageBuffer, 0, messageBuffer.Length);
                    break;
                case MouseStatePressKeyMessageMemName:
                    mouseStatePressKeyMessageMem.Read(ref messageBuffer, 0, messageBuffer.Length);
                    break;
                case MouseStateScrollMessageMemName:
                    mouseStateScrollMessageMem.Read(ref messageBuffer, 0, messageBuffer.Length);
                    break;
                case MouseStateMoveMessageMemName:
                    mouseStateMoveMessageMem.Read(ref messageBuffer, 0, messageBuffer.Length);
                    break;
                case SettingMessageMemName:
                    settingMessageMem.Read(ref messageBuffer, 0, messageBuffer.Length);
                    break;
                default:
                    break;
            }


            // 解析消息
            string strRead = Encoding.ASCII.GetString(messageBuffer);
            // The trim removes NUL bytes at both ends, so a message shorter than 1024 bytes
            // becomes plain JSON. ParseMessage's result is ignored here, so true only means a read
            // was made.
            ParseMessage(strRead.Trim("\0".ToArray()));

            return true;
        }

        /// <summary>
        /// 向共享内存写入消息
        /// </summary>
        public bool SendMessage(string memoryName, string content)
        {
            // Nothing is written for null or empty content.
            if (string.IsNullOrEmpty(memoryName) || string.IsNullOrEmpty(content))
            {
                return false;
            }

            switch (memoryName)
            {
                case KeyboardStateMessageMemName:
                    // Encoding.ASCII turns each non-ASCII character into '?', so the receiving
                    // side sees only 7-bit text.
                    keyboardStateMessageMem.Write(Encoding.ASCII.GetBytes(content), 0, MEMORY_SIZE);
                    break;
                case MouseStatePressKeyMessageMemName:
                    mouseStatePressKeyMessageMem.Write(Encoding.ASCII.GetBytes(content), 0, MEMORY_SIZE);
                    break;
                case MouseStateScrollMessageMemName:
                    mouseStateScrollMessageMem.Write(Encoding.ASCII.GetBytes(content), 0, MEMORY_SIZE);
                    break;
                case MouseStateMoveMessageMemName:
                    mouseStateMoveMessageMem.Write(Encoding.ASCII.GetBytes(content), 0, MEMORY_SIZE);
                    break;
                case SettingMessageMemName:
                    settingMessageMem.Write(Encoding.ASCII.GetBytes(content), 0, MEMORY_SIZE);
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// 解析JSON的字符串为IPCMessage，whosender键值暂时为client
        /// </summary>
        /// <param name="jsonString">JSON字符串</param>
        /// <returns></returns>
        public bool ParseMessage(string jsonString)
        {
            // This cheap text test skips JSON parsing for empty reads and for strings that lack
            // the key name anywhere.
            if (string.IsNullOrEmpty(jsonString) || !jsonString.Contains("MessageType"))
            {
                return false;
            }

            try
            {
                // Malformed JSON throws here. If MessageType appears only inside a value, the
                // indexer returns null and ToString throws. The catch below turns both cases into
                // false.
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(jsonString);
                string messageType = jsonObj["MessageType"].ToString();
                switch (messageType)
                {
                    case "KeyboardStateMessage":
                        KeyboardStateMessage keyboardStateMessage = jsonObj.ToObject<KeyboardStateMessage>();
                        // 记录键盘信息更新
                        if (keyboardStateMessage.TimeStamp > lastRecordTimeStamp[KEYBOARDSTATE_MESSAGE])
                        {
                            if (SetText != null) { SetText(jsonString); }
                            if (OnKeyboardKeyPressed != null) { OnKeyboardKeyPressed(keyboardStateMessage); }
                            
                            // 记录最后一次更新的id
                            lastRecordTimeStamp[KEYBOARDSTATE_MESSAGE] = keyboardStateMessage.TimeStamp;
                        }
                        break;
                    case "MouseStatePressKeyMessage":
                        MouseStatePressKeyMessage mousePressMessage = jsonObj.ToObject<MouseStatePressKeyMessage>();
                        break;
                    case "MouseStateScrollMessage":
                        MouseStateScrollMessage mouseScrollMessage = jsonObj.ToObject<MouseStateScrollMessage>();
                        break;
                    case "MouseStateMoveMessage":
                        MouseStateMoveMessage mouseMoveMessage = jsonObj.ToObject<MouseStateMoveMessage>();
                        break;
                    case "SettingMessage":
                        SettingMessage settingMessage = jsonObj.ToObject<SettingMessage>();
                        
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by SetText or OnKeyboardKeyPressed land here too. In that case
                // the timestamp is not recorded, so the same message is delivered again on the
                // next poll.
                Console.WriteLine("Parse Message error: " + ex.Message);
                return false;
            }
            

            return true;
        }
    }
}
