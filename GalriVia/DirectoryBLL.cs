using System;
using System.IO;

namespace GalriVia
{
    public static class DirectoryBLL
    {
        /// <summary>
        /// 程序所在目录
        /// </summary>
        public static string CurrentDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string ApplicationDataDirectory
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }

        public static string TempDirectory
        {
            get { return Path.GetTempPath(); }
        }

        /// <summary>
        /// 创建目录（含父目录），attributes 不是 Normal 时设置到该目录上
        /// </summary>
        public static void CreateFolder(string path, FileAttributes attributes)
        {
            DirectoryInfo directory = Directory.CreateDirectory(path);
            if (attributes != FileAttributes.Normal)
            {
                directory.Attributes |= attributes;
            }
        }

        public static bool DirectoryExsits(string path)
        {
            return Directory.Exists(path);
        }
    }
}
