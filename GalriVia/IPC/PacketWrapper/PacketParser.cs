/*
 * Reassembles framed packets from a byte stream. PushData appends received bytes to an internal
 * PacketBuffer, and TryParseMessage takes at most one complete packet off its front per call. A
 * frame is a head of two 32-bit integers, an option value and the payload length, followed by that
 * many payload bytes. Callers should keep calling TryParseMessage until it returns null, since one
 * read may hold several frames.
 */
using System;
using System.IO;
using GalriVia.ClientIPC.PacketWrapper;

namespace GalriVia.IPC.PacketWrapper
{
    public class PacketParser
    {
        PacketBuffer packetBuffer;
        public PacketParser()
        {
            packetBuffer = new PacketBuffer();
        }
        public void PushData(byte[] buffer,int readLength)
        {
            // push to buffer
            packetBuffer.WriteBytes(buffer, 0, readLength);        
        }
        /// <summary>
        /// Returns null while the buffer holds less than a head, or less than a head plus the
        /// declared payload, and the buffered bytes stay for the next call. For example, with a
        /// declared length of 20 and only 15 payload bytes buffered, nothing is removed.
        /// </summary>
        public PacketMessage TryParseMessage()//查看是否有完整包
        {
            try
            {
                if (packetBuffer.Length >= PacketHead.Length)
                {
                    //将packetBuffer的数据转化为Stream
                    using (MemoryStream ms = new MemoryStream(packetBuffer.Data))
                    {
                        BinaryReader br = new BinaryReader(ms);
                        int msgOption = br.ReadInt32();
                        int dataLength = br.ReadInt32();//包的大小
                        if ((packetBuffer.Length - PacketHead.Length) >= dataLength)//检查是否传输完毕
                        {
                            //构造包头
                            PacketHead head = new PacketHead(msgOption, dataLength);
                            byte[] data = br.ReadBytes(dataLength);//包头后的字节数组
                            //构造包对象
                            PacketMessage packet = new PacketMessage(head, data);
                            //移除已转换的包，已转换的包没什么作用
                            packetBuffer.Remove(PacketHead.Length + dataLength);
                            //返回转换好的包
                            return packet;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("PacketParser.TryParseMessage error: " + ex.Message);
                throw ex;
            }
            return null;
        }
        public void Clear()
        {
            this.packetBuffer.Clear();
        }
    }
}
