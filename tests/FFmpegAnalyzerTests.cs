using System;
using System.IO;
using System.Threading;
using GalriVia;
using Xunit;

namespace Tests
{
    public class FFmpegAnalyzerTests
    {
        /// <summary>
        /// Starts one run and blocks until its callback fires, failing the test after 30 seconds.
        /// </summary>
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
            // Durations come back in whole seconds. A file that cannot be read gives 0 rather than
            // throwing.
            Assert.Equal(2, probe.GetDuration(clip));
            Assert.Equal(0, probe.GetDuration(Path.Combine(folder, "missing.mp4")));

            int frameCalls = 0;
            string frame = Path.Combine(folder, "first.jpg");
            Assert.True(Run(analyzer, cb => analyzer.ExtractFirstFrame(clip, frame, ok => { Interlocked.Increment(ref frameCalls); cb(ok); })));
            Assert.True(new FileInfo(frame).Length > 0);

            string cut = Path.Combine(folder, "cut.mp4");
            Assert.True(Run(analyzer, cb => analyzer.Cut(clip, cut, 0, 1, cb)));
            Assert.InRange(probe.GetDuration(cut), 0, 1);
            // A missing input reports false through the callback instead of throwing.
            Assert.False(Run(analyzer, cb => analyzer.Cut(Path.Combine(folder, "missing.mp4"), cut, 0, 1, cb)));
            // The wrapped callback counts its calls: one ExtractFirstFrame run fires it exactly
            // once.
            Assert.Equal(1, frameCalls);

            // Two runs at once on one analyzer, a long one and one that fails at once: each
            // reports its own result, and the long one is not cut short.
            string big = Path.Combine(folder, "big.mp4");
            // missingDone starts true, so only the callback can make it false; bigDone starts
            // false for the same reason.
            bool bigDone = false, missingDone = true;
            CountdownEvent both = new CountdownEvent(2);
            analyzer.Analysis($"-f lavfi -i testsrc=duration=60:size=320x240:rate=25 -c:v mpeg4 -y \"{big}\"", ok => { bigDone = ok; both.Signal(); });
            analyzer.ExtractFrame(Path.Combine(folder, "missing.mp4"), Path.Combine(folder, "still.jpg"), 0, ok => { missingDone = ok; both.Signal(); });
            Assert.True(both.Wait(30000));
            Assert.True(bigDone);
            Assert.False(missingDone);
            // The 60-second clip is complete, so the run that failed at once did not stop the long
            // one.
            Assert.Equal(60, probe.GetDuration(big));

            Directory.Delete(folder, true);
        }
    }
}
