namespace GalriVia.ClientIPC.PacketWrapper
{
    /// <summary>
    /// 包头类，由操作字段和包体长度两个字段组成；
    /// </summary>
    public class PacketHead
    {
        /// <summary>
        /// 包头长度；
        /// </summary>
        public static int Length
        {
            // The header is 8 bytes: an int option followed by an int body length.
            get { return sizeof(int) + sizeof(int); }
        }

        /// <summary>
        /// 操作号；
        /// </summary>
        public int MsgOption { get; set; } // 消息类型

        /// <summary>
        /// 包体长度；
        /// </summary>
        public int MsgLength { get; set; } // 包内容长度（包不包含头信息，只有内容）

        /// <summary>
        /// 包头初始化，必须指定操作号和包体长度；
        /// </summary>
        /// <param name="msgOption">操作号</param>
        /// <param name="msgLength">包体长度</param>
        public PacketHead(int msgOption, int msgLength)
        {
            MsgOption = msgOption;
            MsgLength = msgLength;
        }
    }
}
