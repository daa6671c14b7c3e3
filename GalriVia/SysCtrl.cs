using System.Diagnostics;
using System.IO;

namespace GalriVia
{
    public static class SysCtrl
    {
        public static void StartAppUseShellExecute(string workDir, string fileName, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(workDir, fileName), arguments);
            info.WorkingDirectory = workDir;
            info.UseShellExecute = true;
            Process.Start(info);
        }

        /// <summary>
        /// 直接启动程序（不经过 shell），不等待其结束
        /// </summary>
        public static void StartupAppUnlockWithoutWait(string directory, string exeName, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(directory, exeName), arguments);
            info.WorkingDirectory = directory;
            info.UseShellExecute = false;
            Process.Start(info);
        }

        /// <summary>
        /// 结束该名字（不含 .exe）的所有进程，结束不了的跳过
        /// </summary>
        public static void TaskkillByProgressName(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                try
                {
                    process.Kill();
                }
                catch
                {
                }
            }
        }

        public static void KillSelf()
        {
            Process.GetCurrentProcess().Kill();
        }
    }
}
