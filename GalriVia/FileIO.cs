using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;

namespace GalriVia
{
    public static class FileIO
    {
        public static bool ExistFile(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 读取整个文件（UTF-8），文件不存在时返回空字符串；shared 为 true 时允许其它进程同时写该文件
        /// </summary>
        public static string ReadFromFile(string path, bool shared)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, shared ? FileShare.ReadWrite : FileShare.Read))
            using (StreamReader reader = new StreamReader(fs, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 写入文件（UTF-8），目录不存在时先创建；append 为 true 时追加到末尾
        /// </summary>
        public static void Write2File(string path, string text, bool append)
        {
            CreateFolderOf(path);
            if (append)
            {
                File.AppendAllText(path, text, Encoding.UTF8);
            }
            else
            {
                File.WriteAllText(path, text, Encoding.UTF8);
            }
        }

        /// <summary>
        /// 删除目录下的所有文件和子目录，目录本身保留
        /// </summary>
        public static void DelectDirChild(string dir)
        {
            DirectoryInfo directory = new DirectoryInfo(dir);
            foreach (FileInfo file in directory.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo sub in directory.GetDirectories())
            {
                sub.Delete(true);
            }
        }

        /// <summary>
        /// 解压到 targetDir（覆盖已有文件），每解压完一项以 0-100 报告进度；deleteZip 为 true 时解压后删除压缩包
        /// </summary>
        public static void UnZip(string zipFile, string targetDir, string password, bool deleteZip, Action<double> progress)
        {
            using (ZipFile zip = ZipFile.Read(zipFile))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                int done = 0;
                foreach (ZipEntry entry in zip.ToList())
                {
                    entry.Extract(targetDir, ExtractExistingFileAction.OverwriteSilently);
                    done++;
                    progress?.Invoke(100.0 * done / zip.Count);
                }
            }
            if (deleteZip)
            {
                File.Delete(zipFile);
            }
        }

        public static List<FileInfo> ListAllFiles(string dir)
        {
            if (!Directory.Exists(dir))
            {
                return new List<FileInfo>();
            }
            return new DirectoryInfo(dir).GetFiles("*", SearchOption.AllDirectories).ToList();
        }

        /// <summary>
        /// 移动文件，目标已存在时替换
        /// </summary>
        public static void RenameFile(string from, string to)
        {
            if (File.Exists(to))
            {
                File.Delete(to);
            }
            File.Move(from, to);
        }

        public static void CopyFile3(string source, string dest)
        {
            CreateFolderOf(dest);
            File.Copy(source, dest, true);
        }

        private static void CreateFolderOf(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
        }
    }
}
