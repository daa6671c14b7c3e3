using System;
using System.Diagnostics;

namespace GalriVia.FFmpeg
{
    public static class FFmpegConfig
    {
        public static string FFmpegPath { get; set; }
    }

    public class CompletedEventArgs : EventArgs
    {
        public CompletedEventArgs(CompletionStatus status)
        {
            this.Status = status;
        }

        public CompletionStatus Status { get; private set; }
    }

    public class StartedEventArgs : EventArgs
    {
    }

    public class StatusUpdatedEventArgs : EventArgs
    {
    }

    public class ProcessEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 运行一次 ffmpeg 并等待其结束；Output 是 ffmpeg 写到错误流的日志
    /// </summary>
    public class FFmpegProcess
    {
        private Process process;
        private bool cancelled;

        public event CompletedEventHandler Completed;

        public string Output { get; private set; }

        public CompletionStatus RunFFmpeg(string arguments)
        {
            CompletionStatus status;
            this.cancelled = false;
            this.Output = "";
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(FFmpegConfig.FFmpegPath, arguments);
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                info.RedirectStandardError = true;
                info.RedirectStandardInput = true;
                using (Process p = Process.Start(info))
                {
                    this.process = p;
                    p.StandardInput.Close();
                    this.Output = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    this.process = null;
                    status = this.cancelled ? CompletionStatus.Cancelled
                        : (p.ExitCode == 0 ? CompletionStatus.Success : CompletionStatus.Error);
                }
            }
            catch (Exception ex)
            {
                this.process = null;
                Console.WriteLine("FFmpegProcess.RunFFmpeg error: " + ex.Message);
                status = CompletionStatus.Error;
            }
            this.Completed?.Invoke(this, new CompletedEventArgs(status));
            return status;
        }

        /// <summary>
        /// 结束正在运行的 ffmpeg，没有运行时不做任何事
        /// </summary>
        public void Cancel()
        {
            Process p = this.process;
            if (p == null)
            {
                return;
            }
            try
            {
                this.cancelled = true;
                p.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
