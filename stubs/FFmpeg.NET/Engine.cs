// Stand-in for the FFmpeg.NET engine (xFFmpeg.NET is served only for netstandard2.1): runs the real
// ffmpeg with the given arguments and reports its log lines, progress, completion and errors.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using FFmpeg.NET.Events;

namespace FFmpeg.NET.Events
{
    public class ConversionProgressEventArgs : EventArgs
    {
        public double? Bitrate { get; set; }

        public long SizeKb { get; set; }
    }

    public class ConversionDataEventArgs : EventArgs
    {
        public string Data { get; set; }
    }

    public class ConversionCompleteEventArgs : EventArgs
    {
    }

    public class ConversionErrorEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }
}

namespace FFmpeg.NET
{
    public class Engine
    {
        private static readonly Regex ProgressLine = new Regex(@"size=\s*(\d+)\s*[kK]i?B.*bitrate=\s*([\d.]+)kbits/s");

        private readonly string ffmpegPath;

        public Engine(string ffmpegPath)
        {
            this.ffmpegPath = ffmpegPath;
        }

        public event EventHandler<ConversionProgressEventArgs> Progress;
        public event EventHandler<ConversionDataEventArgs> Data;
        public event EventHandler<ConversionCompleteEventArgs> Complete;
        public event EventHandler<ConversionErrorEventArgs> Error;

        /// <summary>
        /// Complete on exit code 0, Error with ffmpeg's last error line otherwise; a cancelled run
        /// is ended and reports neither.
        /// </summary>
        public Task ExecuteAsync(string arguments, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                ProcessStartInfo info = new ProcessStartInfo(this.ffmpegPath, arguments)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = true
                };
                Process process;
                try
                {
                    process = Process.Start(info);
                }
                catch (Exception ex)
                {
                    this.Error?.Invoke(this, new ConversionErrorEventArgs { Exception = ex });
                    return;
                }
                using (process)
                using (cancellationToken.Register(() => Kill(process)))
                {
                    process.StandardInput.Close();
                    string line, lastLine = "", lastError = null;
                    while ((line = process.StandardError.ReadLine()) != null)
                    {
                        if (line.Trim().Length == 0)
                        {
                            continue;
                        }
                        lastLine = line;
                        if (line.IndexOf("error", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            lastError = line;
                        }
                        this.Data?.Invoke(this, new ConversionDataEventArgs { Data = line });
                        Match match = ProgressLine.Match(line);
                        if (match.Success)
                        {
                            this.Progress?.Invoke(this, new ConversionProgressEventArgs
                            {
                                SizeKb = long.Parse(match.Groups[1].Value),
                                Bitrate = double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture)
                            });
                        }
                    }
                    process.WaitForExit();
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    if (process.ExitCode == 0)
                    {
                        this.Complete?.Invoke(this, new ConversionCompleteEventArgs());
                    }
                    else
                    {
                        this.Error?.Invoke(this, new ConversionErrorEventArgs { Exception = new Exception(lastError ?? lastLine) });
                    }
                }
            });
        }

        private static void Kill(Process process)
        {
            try
            {
                process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
