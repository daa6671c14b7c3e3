using System;
using System.IO;
using System.Threading;
using GalriVia;
using Xunit;

namespace Tests
{
    public class FFmpegAnalyzerTests
    {
        private static bool Run(FFmpegAnalyzer analyzer, Action<Action<bool>> start)
        {
            bool result = false;
            ManualResetEventSlim done = new ManualResetEventSlim();
            start(ok =>
            {
                result = ok;
                done.Set();
            });
            Assert.True(done.Wait(30000));
            // Analysis calls Cancel on the analyzer's process right after the run; let that pass
            // before the next run on the same analyzer starts.
            Thread.Sleep(300);
            return result;
        }

        [Fact]
        public void AnalyzerReadsDurationCutsAndExtractsFramesWithOneCallbackARun()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), GuidBLL.GetGuidLetters())).FullName;
            string clip = Path.Combine(folder, "clip.mp4");
            FFmpegAnalyzer analyzer = new FFmpegAnalyzer("ffmpeg");
            Assert.True(Run(analyzer, cb => analyzer.Analysis($"-f lavfi -i testsrc=duration=2:size=160x120:rate=10 -c:v mpeg4 -y \"{clip}\"", cb)));

            FFmpegAnalyzer probe = new FFmpegAnalyzer("ffmpeg");
            Assert.Equal(2, probe.GetDuration(clip));
            Assert.Equal(0, probe.GetDuration(Path.Combine(folder, "missing.mp4")));

            int frameCalls = 0;
            string frame = Path.Combine(folder, "first.jpg");
            Assert.True(Run(analyzer, cb => analyzer.ExtractFirstFrame(clip, frame, ok => { Interlocked.Increment(ref frameCalls); cb(ok); })));
            Assert.True(new FileInfo(frame).Length > 0);

            string cut = Path.Combine(folder, "cut.mp4");
            Assert.True(Run(analyzer, cb => analyzer.Cut(clip, cut, 0, 1, cb)));
            Assert.InRange(probe.GetDuration(cut), 0, 1);
            Assert.False(Run(analyzer, cb => analyzer.Cut(Path.Combine(folder, "missing.mp4"), cut, 0, 1, cb)));
            Assert.Equal(1, frameCalls);

            Directory.Delete(folder, true);
        }
    }
}
