using System;
using System.IO.MemoryMappedFiles;

namespace GalriVia.ClientIPC
{
    /// <summary>
    /// 命名共享内存块
    /// </summary>
    public class ShareMemory
    {
        private MemoryMappedFile file;
        private MemoryMappedViewAccessor accessor;

        /// <summary>
        /// 打开或创建共享内存，成功返回 0
        /// </summary>
        public int Init(string name, long size)
        {
            try
            {
                this.file = MemoryMappedFile.CreateOrOpen(name, size);
                this.accessor = this.file.CreateViewAccessor(0, size);
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ShareMemory.Init error: " + ex.Message);
                return 1;
            }
        }

        public void Read(ref byte[] buffer, int offset, int length)
        {
            this.accessor.ReadArray(offset, buffer, 0, length);
        }

        /// <summary>
        /// 在 offset 处写入 data（至多 length 字节），length 剩余部分填 0
        /// </summary>
        public void Write(byte[] data, int offset, int length)
        {
            byte[] block = new byte[length];
            Buffer.BlockCopy(data, 0, block, 0, Math.Min(data.Length, length));
            this.accessor.WriteArray(offset, block, 0, length);
        }

        public void Close()
        {
            if (this.accessor != null)
            {
                this.accessor.Dispose();
                this.accessor = null;
            }
            if (this.file != null)
            {
                this.file.Dispose();
                this.file = null;
            }
        }
    }
}
