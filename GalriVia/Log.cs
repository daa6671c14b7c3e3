using System;
using System.IO;

namespace GalriVia
{
    /// <summary>
    /// Appends one timestamped line a call to a file named after the day under
    /// ApplicationData/Calabash/Log. Logging never throws to its caller.
    /// </summary>
    public static class Log
    {
        public enum LogType
        {
            Error
        }

        private static readonly object locker = new object();

        public static void Write(Exception ex, LogType type)
        {
            Write(ex.Message + " " + ex.StackTrace, type);
        }

        public static void Write(string message, LogType type)
        {
            try
            {
                string folder = Path.Combine(DirectoryBLL.ApplicationDataDirectory, "Calabash", "Log");
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, type, message);
                lock (locker)
                {
                    FileIO.Write2File(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), line + Environment.NewLine, true);
                }
            }
            catch
            {
            }
        }
    }
}
