using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CefSharp;
using FFmpeg.NET.Events;
using GalriVia;
using TaobaoLiveTools;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        private class Request : IRequest
        {
            public string Url { get; set; }
        }

        private class MainFrame : IFrame
        {
            public bool IsMainFrame
            {
                get { return true; }
            }

            public void ExecuteJavaScriptAsync(string code, string scriptUrl)
            {
            }
        }

        public class ReplaySubscriber
        {
            public readonly BlockingCollection<ReplayUrlState> States = new BlockingCollection<ReplayUrlState>();

            [EventBus.EventSubscriber]
            public void OnReplay(ReplayUrlState state)
            {
                this.States.Add(state);
            }
        }

        [Fact]
        public void RequestHandlerPostsTheReplayStateOnTheDefaultBus()
        {
            ReplaySubscriber subscriber = new ReplaySubscriber();
            // Registers on the default bus, which is where the handler posts.
            EventBus.SimpleEventBus.GetDefaultEventBus().Register(subscriber);
            ReplayDlRequestHandler handler = new ReplayDlRequestHandler();
            ReplayUrlState state;

            // Navigation is not cancelled, and the main-frame navigation posts None.
            Assert.False(handler.OnBeforeBrowse(null, null, new MainFrame(), new Request { Url = "http://127.0.0.1/live/page" }, false, false));
            Assert.True(subscriber.States.TryTake(out state, 3000));
            Assert.Equal(ReplayUrlState.None, state);

            // The stylesheet posts nothing. Only the m3u8 request posts Exsist and stores its full
            // URL, query included, and no further state follows.
            handler.OnBeforeResourceLoad(null, null, new MainFrame(), new Request { Url = "http://127.0.0.1/live/style.css" });
            handler.OnBeforeResourceLoad(null, null, new MainFrame(), new Request { Url = "http://127.0.0.1/replay/index.m3u8?auth=1" });
            Assert.True(subscriber.States.TryTake(out state, 3000));
            Assert.Equal(ReplayUrlState.Exsist, state);
            Assert.Equal("http://127.0.0.1/replay/index.m3u8?auth=1", ReplayDlInfo.ReplayDlUrl);
            Assert.False(subscriber.States.TryTake(out state, 300));
        }

        [Fact]
        public void FFmpegHelperCopiesTheReplayWithProgressAndCompletion()
        {
            string ffmpeg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe");
            // The link makes the name ffmpeg.exe in the base directory run the system ffmpeg, and
            // the clip is created through that same path.
            Process.Start("ln", "-sf /usr/bin/ffmpeg \"" + ffmpeg + "\"").WaitForExit();
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), GuidBLL.GetGuidLetters())).FullName;
            string clip = Path.Combine(folder, "replay.mp4");
            Process.Start(ffmpeg, "-loglevel error -f lavfi -i testsrc=duration=2:size=160x120:rate=10 -c:v mpeg4 -y \"" + clip + "\"").WaitForExit();

            FFmpegHelper helper = new FFmpegHelper();
            List<ConversionProgressEventArgs> progress = new List<ConversionProgressEventArgs>();
            ManualResetEventSlim completed = new ManualResetEventSlim();
            helper.ProgressEvent += (s, e) => progress.Add(e);
            helper.CompleteEvent += (s, e) => completed.Set();
            string saved = Path.Combine(folder, "saved.mp4");
            helper.exec(clip, saved);

            // Progress is read only after CompleteEvent. The last report has a size above zero,
            // and the copy keeps the 2-second duration.
            Assert.True(completed.Wait(30000));
            Assert.NotEmpty(progress);
            Assert.True(progress.Last().SizeKb > 0);
            Assert.Equal(2, new FFmpegAnalyzer("ffmpeg").GetDuration(saved));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UpdateStepsDownloadUnzipAndCopyKeepingTheOldFile()
        {
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), GuidBLL.GetGuidLetters())).FullName;
            byte[] served;
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            using (MemoryStream stream = new MemoryStream())
            {
                zip.AddEntry("TaobaoLiveTools.exe", "new exe");
                zip.AddEntry("plugins/a.dll", "new dll");
                zip.Save(stream);
                served = stream.ToArray();
            }
            int port = IPCSocketTests.FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Serves the zip to a single request. The listener is stopped once the download has
            // finished.
            Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                context.Response.ContentLength64 = served.Length;
                context.Response.OutputStream.Write(served, 0, served.Length);
                context.Response.Close();
            });

            List<double> downloaded = new List<double>();
            bool completed = false;
            Calabash.Net.Download download = new Calabash.Net.Download("http://127.0.0.1:" + port + "/update.zip", root, "u.zip");
            download.OnProgressChanged = (o, p) => downloaded.Add(p);
            download.OnDownloadCompleted = (o, e) => completed = true;
            // Start returns only after the download is done: by the next line, progress has ended
            // at 100 and the completion callback has fired.
            download.Start();
            listener.Stop();
            Assert.Equal(100, downloaded.Last());
            Assert.True(completed);

            string zipFile = Path.Combine(root, "u.zip");
            string unzipped = Path.Combine(root, "unzipped");
            List<double> unzipping = new List<double>();
            // Progress is reported per entry, so two entries give 50 and then 100. The zip file is
            // left in place.
            FileIO.UnZip(zipFile, unzipped, "", false, unzipping.Add);
            Assert.Equal(new[] { 50.0, 100.0 }, unzipping);
            Assert.True(FileIO.ExistFile(zipFile));

            string app = Path.Combine(root, "app");
            FileIO.Write2File(Path.Combine(app, "TaobaoLiveTools.exe"), "old exe", false);
            // Each file maps to the same relative path under app. An existing target is first
            // renamed with .old, so the old copy stays beside the new one. The plugins folder does
            // not exist in app yet, and CopyFile3 still places a.dll there.
            foreach (FileInfo file in FileIO.ListAllFiles(unzipped))
            {
                string target = file.FullName.Replace(unzipped, app);
                if (FileIO.ExistFile(target))
                {
                    FileIO.RenameFile(target, target + ".old");
                }
                FileIO.CopyFile3(file.FullName, target);
            }
            Assert.Equal("new exe", FileIO.ReadFromFile(Path.Combine(app, "TaobaoLiveTools.exe"), false));
            Assert.Equal("old exe", FileIO.ReadFromFile(Path.Combine(app, "TaobaoLiveTools.exe.old"), false));
            Assert.Equal("new dll", FileIO.ReadFromFile(Path.Combine(app, "plugins", "a.dll"), false));
            Directory.Delete(root, true);
        }
    }
}
