/*
 * Growable byte buffer that collects data read from a TCP stream. WriteBytes appends at the end
 * and grows the array when needed, Remove drops bytes from the front once they are consumed, and
 * Clear releases the array. Length counts the valid bytes, while Data and Capacity can be larger.
 */
using System;

namespace GalriVia.ClientIPC.PacketWrapper
{
    /// <summary>
    /// 存储数据包等从Tcp流中读取的数据；
    /// 
    /// 可以获取数据包缓存区和数据长度；
    /// </summary>
    public class PacketBuffer
    {
        private byte[] packetBuffer;
        private int bufferLength;
        private int capacity;

        /// <summary>
        /// 数据包缓存区字节数组；
        /// </summary>
        public byte[] Data
        {
            // Returns the internal array itself, not a copy. Only its first Length bytes are
            // meaningful, and it is null before the first write and after Clear.
            get { return packetBuffer; }
        }

        /// <summary>
        /// 数据包大小；
        /// </summary>
        public int Length
        {
            get { return bufferLength; }
        }

        /// <summary>
        /// 缓存区大小；
        /// </summary>
        public int Capacity
        {
            get { return capacity; }
        }

        public byte[] UnCompelete
        {
            get
            {
                // Returns a new array of exactly Length bytes, so later writes or removals do not
                // change it.
                byte[] uncompeleteStream = new byte[bufferLength];
                Buffer.BlockCopy(packetBuffer, 0, uncompeleteStream, 0, bufferLength);
                return uncompeleteStream;
            }
        }

        /// <summary>
        /// 初始化包；
        /// </summary>
        public PacketBuffer()
        {
            packetBuffer = null;
            capacity = 0;
            bufferLength = 0;
        }

        /// <summary>
        /// 初始化包；
        /// </summary>
        /// <param name="data">包数据</param>
        /// <param name="length">数据长度</param>
        public PacketBuffer(byte[] data, int length)
        {
            packetBuffer = new byte[length];
            capacity = length;
            // The data is copied, so later changes to the caller's array do not affect the buffer.
            // The call throws if data holds fewer than length bytes.
            Buffer.BlockCopy(data, 0, packetBuffer, 0, length);
            bufferLength = length;
        }

        /// <summary>
        /// 动态扩展缓冲区；
        /// 
        /// 内部调用；
        /// </summary>
        /// <param name="count">扩展大小</param>
        private void EnsureCapacity(int count)
        {
            if (count <= capacity)
            {
                return;
            }

            // Capacity at least doubles when it grows. For example, with capacity 16, a need for
            // 20 grows it to 32, while a need for 40 grows it to exactly 40.
            if (count < 2 * capacity)
            {
                count = 2 * capacity;
            }

            byte[] buffer = new byte[count];
            this.capacity = count;
            Buffer.BlockCopy(packetBuffer, 0, buffer, 0, bufferLength);

            packetBuffer = buffer;
        }

        /// <summary>
        /// 写入byte数组类型；
        ///
        /// 会动态扩展；         
        /// </summary>
        /// <param name="source">数据</param>
        /// <param name="offset">偏移量</param>
        /// <param name="count">写入大小</param>
        public void WriteBytes(byte[] source, int offset, int count)
        {
            if (packetBuffer == null)
            {
                // The first write sizes the array to exactly its own count.
                packetBuffer = new byte[count];
                bufferLength = 0;
                capacity = count;
            }

            EnsureCapacity(bufferLength + count);
            Buffer.BlockCopy(source, offset, packetBuffer, bufferLength, count);
            bufferLength += count;
        }

        /// <summary>
        /// 移除缓存区前端数据；
        /// 
        /// 非线程安全，在调用处加锁；
        /// </summary>
        /// <param name="length">移除大小</param>
        public void Remove(int length)
        {
            if (packetBuffer == null)
            {
                return;
            }

            // Removing Length bytes or more empties the buffer but keeps the array and its
            // capacity.
            if (bufferLength <= length)
            {
                Array.Clear(packetBuffer, 0, bufferLength);
                bufferLength = 0;
                return;
            }
            else
            {
                // The remaining bytes move to the start of a new array of the same size. For
                // example, with Length 10, Remove(4) leaves 6 bytes at index 0 and capacity
                // unchanged.
                byte[] buffer = new byte[packetBuffer.Length];
                Buffer.BlockCopy(packetBuffer, length, buffer, 0, (bufferLength - length));
                bufferLength = bufferLength - length;
                packetBuffer = buffer;
            }
        }

        /// <summary>
        /// 清除缓冲区；
        /// </summary>
        public void Clear()
        {
            if (packetBuffer != null)
            {
                Array.Clear(packetBuffer, 0, bufferLength);
                // Dropping the array makes the next WriteBytes allocate a fresh one sized to that
                // write.
                packetBuffer = null;
                capacity = 0;
                bufferLength = 0;
            }
        }
    }
}
