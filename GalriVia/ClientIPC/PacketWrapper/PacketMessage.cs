/*
 * Frames a message for sending. RawData writes, through BinaryWriter, the option number as a
 * 4-byte int, then the content length as a 4-byte int, then the content bytes. For example, 3
 * bytes of content produce 11 bytes of RawData.
 */
using System;
using System.IO;

namespace GalriVia.ClientIPC.PacketWrapper
{
    public class PacketMessage
    {
        /// <summary>
        /// 消息头长度
        /// </summary>
        public static int HeadLength
        {
            get { return PacketHead.Length; }
        }

        /// <summary>
        /// 消息实际总长度 = 消息头 + 消息体
        /// </summary>
        public int Length
        {
            get { return HeadLength + MsgContent.Length; }
        }

        /// <summary>
        /// 消息头
        /// </summary>
        private PacketHead MsgHead { get; set; }

        /// <summary>
        /// 消息内容，可读可写，是字节数组
        /// </summary>
        public byte[] MsgContent { get; set; }

        public PacketMessage(PacketHead head, byte[] msgContent)
        {
            MsgHead = head;

            // The content is copied, so later changes to the caller's array do not alter this
            // message.
            MsgContent = new byte[msgContent.Length];
            Buffer.BlockCopy(msgContent, 0, MsgContent, 0, msgContent.Length);
        }

        /// <summary>
        /// 返回最终封装完整的消息包二进制流
        /// </summary>
        public byte[] RawData
        {
            get
            {
                byte[] msgData = new byte[HeadLength + MsgContent.Length];

                using (MemoryStream ms = new MemoryStream(msgData))
                {
                    BinaryWriter bw = new BinaryWriter(ms);
                    bw.Write(MsgHead.MsgOption);
                    // The length written is the actual content length. The head's own MsgLength is
                    // never written.
                    bw.Write(MsgContent.Length);
                    bw.Write(MsgContent);
                }

                return msgData;
            }
        }
    }
}
