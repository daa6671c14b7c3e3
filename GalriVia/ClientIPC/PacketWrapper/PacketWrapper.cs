/*
 * Extension methods for raw byte packets. GetPacket prefixes the payload with its length as a
 * 4-byte int, and ToHexString formats the bytes for logging.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace GalriVia.ClientIPC.PacketWrapper
{
    /// <summary>
    /// 数据包等封包和解析扩展类；
    /// 
    /// 可以对数据封包、打印等操作；
    /// </summary>
    public static class PacketWrapper
    {
        #region 转换为数据包类型；

        /// <summary>
        /// 数据封装为数据包字节数组类型；
        /// </summary>
        /// <param name="payload">数据包内容</param>
        /// <returns>数据包</returns>
        public static byte[] GetPacket(this byte[] payload)
        {
            byte[] packet;
            using (MemoryStream memStreamSend = new MemoryStream(payload.Length + 4))
            {
                // The prefix is written in the machine's byte order. For example, a 3-byte payload
                // becomes 7 bytes, starting 03 00 00 00 on little-endian hardware. Unlike
                // PacketMessage, no option number is written.
                memStreamSend.Write(BitConverter.GetBytes(payload.Length), 0, 4);
                memStreamSend.Write(payload, 0, payload.Length);
                packet = memStreamSend.ToArray();
            }
            return packet;
        }

        /// <summary>
        /// 包转化为16进制字符串格式
        /// </summary>
        /// <param name="packet">待打印的包</param>
        /// <returns>16进制数字符串，“ 0x?? ”格式</returns>
        public static string ToHexString(this byte[] packet)
        {
            StringBuilder ret = new StringBuilder();
            // A null packet gives an empty string. Every byte is followed by a space, so non-empty
            // output ends with one.
            if (packet != null)
            {
                foreach (var ele in packet)
                {
                    ret.Append(string.Format("0x{0:X2} ", ele));
                }
            }
            return ret.ToString();
        }

        #endregion
    }
}
