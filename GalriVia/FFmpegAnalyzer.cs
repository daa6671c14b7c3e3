/*
 * Runs ffmpeg through FFmpegProcess to read a media file's duration, cut clips and extract frames.
 * The constructor writes the executable path into the static FFmpegConfig, so the last analyzer
 * constructed sets the path for every instance. GetDuration runs synchronously on the instance's
 * own process and parses its Output. The other operations go through Analysis, which starts a
 * fresh process on a task and reports success to a callback.
 */
using GalriVia.FFmpeg;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GalriVia
{
    public class FFmpegAnalyzer : IDisposable
    {
        public CompletedEventHandler Completed;


        private string path = "ffmpeg.exe";
        private FFmpegProcess ffmpeg = new FFmpegProcess();
        public FFmpegAnalyzer(string path = null)
        {
            if (!string.IsNullOrEmpty(path))
            {
                this.path = path;
            }
            FFmpegConfig.FFmpegPath = this.path;
        }

        /// <summary>
        /// 获取时长
        /// </summary>
        /// <remarks>2017年10月16日23:17:49</remarks>
        public int GetDuration(string src)
        {
            string command = $"-i \"{src}\"";
            CompletionStatus status = ffmpeg.RunFFmpeg(command);
            if (CompletionStatus.Success == status)
            {
                return 0;
            }
            string pattern = @"Duration: [0-9]{2}:[0-9]{2}:[0-9]{2}";

            // Only whole seconds are matched; any fraction after the seconds is ignored.
            Match match = Regex.Match(ffmpeg.Output, pattern);
            if (!match.Success)
            {
                return 0;
            }
            // Duration: 00:00:14 -> 14
            return Format(match.Value.Replace("Duration: ", ""));
        }

        /// <summary>
        /// 剪切视频
        /// </summary>
        /// <remarks>2017年10月14日16:34:49</remarks>
        public void Cut(string src, string target, int start, int duration, System.Action<bool> action)
        {
            // -ss before -i seeks in the input, the streams are copied without re-encoding, and -y
            // overwrites an existing target.
            string command = $"-ss {start} -t {duration} -i \"{src}\" -c:v copy -c:a copy \"{target}\" -y";
            Analysis(command, action);
        }

        /// <summary>
        /// 截取图片
        /// </summary>
        public void ExtractFrame(string src, string target, int second, System.Action<bool> action)
        {
            Analysis($"-ss {second} -i \"{src}\" -y -f image2 -vframes 1 \"{target}\"", action);
        }

        /// <summary>
        /// 截取所有帧图片
        /// </summary>
        /// <param name="r">/秒</param>
        /// <remarks>2017年10月16日23:47:14 未测试</remarks>
        public void ExtractFrames(string src, string targetDir, double r, System.Action<bool> action)
        {
            DirectoryBLL.CreateFolder(targetDir, System.IO.FileAttributes.Normal);
            // r is frames per second, and the output files are numbered through ffmpeg's %5d
            // pattern inside targetDir.
            Analysis($@"-i ""{src}"" -r {r} -f image2 ""{targetDir}\%5d.jpg""", action);
        }

        public void ExtractFirstFrame(string src, string target, System.Action<bool> action = null)
        {
            ExtractFrame(src, target, 1, action);
        }

        public void Analysis(string command, System.Action<bool> action)
        {
            // Each run has its own process, so its handler hears only that run, and runs started
            // together do not share one.
            FFmpegProcess ffmpeg = new FFmpegProcess();
            ffmpeg.Completed += (sender, e) =>
            {
                // The callback receives true only when the run's status is Success; a null action
                // is allowed.
                action?.Invoke(CompletionStatus.Success == e.Status);
            };
            TaskFactory taskFactory = new TaskFactory();
            taskFactory.StartNew(() =>
            {
                // Runs on a task, so Analysis returns before ffmpeg finishes; Cancel is called
                // after RunFFmpeg returns.
                ffmpeg.RunFFmpeg(command);
                ffmpeg.Cancel();
            });
        }

        [Obsolete]
        public void Analysis(IList<string> commands)
        {
            FFmpegProcess ffmpeg = new FFmpegProcess();
            ffmpeg.Completed += (object sender, CompletedEventArgs e) =>
            {
                Console.WriteLine(e.Status);
            };
            TaskFactory taskFactory = new TaskFactory();
            taskFactory.StartNew(() =>
            {
                // The commands run one after another on a single process, and each completion
                // status is only written to the console.
                foreach (string command in commands)
                {
                    ffmpeg.RunFFmpeg(command);
                    ffmpeg.Cancel();
                }
            });
        }

        private int Format(string time)
        {
            string[] times = time.Split(':');
            if (3 != times.Length)
            {
                return 0;
            }
            int h = 0;
            int.TryParse(times[0], out h);
            int m = 0;
            int.TryParse(times[1], out m);
            int s = 0;
            int.TryParse(times[2], out s);
            // For example "01:02:03" gives 3600 + 120 + 3 = 3723; a part that fails to parse
            // counts as 0, and input that does not split into three parts gives 0.
            return h * 3600 + m * 60 + s;
        }

        void IDisposable.Dispose()
        {
        }
    }
}
