/*
 * Downloads a replay stream to a local file through ffmpeg and hosts the page that drives it.
 * FFmpegHelper creates a FFmpeg.NET engine per run, forwards its progress and completion events,
 * and shows error dialogs. DownloadVideoPage starts, tracks and cancels runs, guarded by
 * isEngineBusy. ReplayDlInfo holds the URL, file name and output folder as static state. Setting
 * the URL posts a state to the event bus, which the page turns into the download button's enabled
 * state, and a posted "shutdown" string cancels any run.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Newtonsoft.Json;
using System.IO;
using System.Diagnostics;
using CefSharp;
using FFmpeg.NET;
using System.Threading;
using FFmpeg.NET.Events;

namespace TaobaoLiveTools
{
    public class FFmpegHelper
    {
        /// <summary>
        /// Token passed to each run; cancel swaps in a fresh source so the next run does not start
        /// already cancelled.
        /// </summary>
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public event EventHandler<ConversionProgressEventArgs> ProgressEvent;
        public event EventHandler<ConversionDataEventArgs> DataEvent;
        public event EventHandler<ConversionCompleteEventArgs> CompleteEvent;


        /// <summary>
        /// Copies the handlers attached at call time onto a new engine, so handlers subscribed
        /// later miss this run. ExecuteAsync is not awaited, so exec returns without waiting for
        /// the conversion. "-y" overwrites an existing output file and "-c copy" copies the streams
        /// without re-encoding.
        /// </summary>
        public void exec(string url, string path)
        {
            string ffmpegpath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe");

            Engine ffmpeg = new Engine(ffmpegpath);

            ffmpeg.Progress += ProgressEvent;
            ffmpeg.Data += DataEvent;
            ffmpeg.Complete += CompleteEvent;
            ffmpeg.Error += Ffmpeg_Error;

            ffmpeg.ExecuteAsync("-y -i " + QuoteArgument(url) + " -c copy   " + QuoteArgument(path), cancellationTokenSource.Token);
        }

        private static string QuoteArgument(string value)
        {
            // Quotes are stripped before wrapping, so a value cannot end the quoting early. For
            // example, null becomes "" and a"b becomes "ab".
            return "\"" + (value ?? "").Replace("\"", "") + "\"";
        }

        private void Ffmpeg_Error(object sender, ConversionErrorEventArgs e)
        {
            // The engine reports on a worker thread; windows are made on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // A 404 from the source gets the replay-download-failed message, and every other
                // error gets the network dialog. Invoke blocks the engine's thread until the modal
                // dialog closes.
                if (e.Exception.Message.Contains("HTTP error 404 Not Found"))
                {
                    TipDialogWindow tipDialog = new TipDialogWindow("Msg", "回放视频下载失败");
                    tipDialog.ShowDialog();
                }
                else
                {
                    TipDialogWindow tipDialog = new TipDialogWindow("NetError", "");
                    tipDialog.ShowDialog();
                }
            }));
        }

        public void cancel()
        {
            // A cancelled source cannot be reset, so it is disposed and replaced.
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Dispose();
            cancellationTokenSource = new CancellationTokenSource();
        }

    }



    /// <summary>
    /// DownloadVideoPage.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadVideoPage : UserControl
    {
        /// <summary>
        /// Created once per page and reused for every download.
        /// </summary>
        FFmpegHelper downloader ;

        public DownloadVideoPage()
        {
            InitializeComponent();

            // Registration lets the two HandleEvent subscribers receive event-bus posts, including
            // those from ReplayDlInfo.
            EventBusSingleton.Instance.eventBus.Register(this);
            BindingData();

            browser.RequestHandler = new ReplayDlRequestHandler();

            // Fills ReplayDlInfo.LocalPath, which DlButton_Click requires before it will start.
            GetLocalPath();

            downloader = new FFmpegHelper();
            // Subscribed before any exec call, so each engine receives these handlers.
            downloader.ProgressEvent += Downloader_ProgressEvent;
            downloader.CompleteEvent += Downloader_CompleteEvent;

        }


        private void Downloader_CompleteEvent(object sender, ConversionCompleteEventArgs e)
        {
            // The engine raises this off the UI thread, so the flag is cleared directly and the UI
            // work is dispatched.
            isEngineBusy = false;

            this.Dispatcher.Invoke(new Action(() =>
            {
                this.SpDownloadFile.Visibility = Visibility.Collapsed;

                TipDialogWindow tipDialog = new TipDialogWindow("Tip3", "");
                tipDialog.ShowDialog();
            }));
        }

        private void Downloader_ProgressEvent(object sender, ConversionProgressEventArgs e)
        {
            // The text is built on the event thread; only the label assignment goes through the
            // dispatcher.
            String progressInfo = "下载速度：" + e.Bitrate.ToString() + " Kbps  已下载：" + e.SizeKb + " Kb";

            this.Dispatcher.Invoke(new Action(() =>
            {
                this.LblProgress.Content = progressInfo;
            }));
        }

        private void BindingData()
        {
            DownloadVideoBrowserViewModel browserViewModel = new DownloadVideoBrowserViewModel("");           
            this.tbAddress.DataContext = browserViewModel;
            this.browser.DataContext = browserViewModel;
            this.BtnGo.DataContext = browserViewModel;
        }

        private void GetLocalPath()
        {
            // The relative path resolves against the working directory. The first run stores the
            // desktop path there, and later runs read whatever folder the file holds.
            if (File.Exists(".\\DownloadFolder.txt"))
            {
                ReplayDlInfo.LocalPath = File.ReadAllText(".\\DownloadFolder.txt");
            }
            else
            {
                File.WriteAllText(".\\DownloadFolder.txt", System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                ReplayDlInfo.LocalPath = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
        }

        [EventBus.EventSubscriber]
        public void HandleEvent(ReplayUrlState replayUrlState)
        {
            // Posts may arrive off the UI thread, hence Dispatcher.Invoke; states other than
            // Exsist and None are ignored.
            if (replayUrlState == ReplayUrlState.Exsist)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.BtnDownload.IsEnabled = true;
                }));
            }
            else if (replayUrlState == ReplayUrlState.None)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.BtnDownload.IsEnabled = false;
                }));
            }
        }

        [EventBus.EventSubscriber]
        public void HandleEvent(string info)
        {
            // The match is case-insensitive, so "Shutdown" also stops a running download.
            if (info.ToLower() == "shutdown")
            {
                if (downloader != null)
                {
                    downloader.cancel();
                }
            }
        }


        #region Event Function

        private void DlButton_Click(object sender, RoutedEventArgs e)
        {
            // Order is: refuse if busy, ask for confirmation, require URL, folder and file name,
            // then start.
            if (isEngineBusy)
            {
                TipDialogWindow tipDialog = new TipDialogWindow("Tip1", "");
                tipDialog.ShowDialog();
                return;
            }

            TipDialogWindow tipdlg = new TipDialogWindow("Download", "");
            tipdlg.ShowDialog();

            if (tipdlg.DialogResult != true)
            {
                return;
            }

            if (string.IsNullOrEmpty(ReplayDlInfo.ReplayDlUrl)
                || string.IsNullOrEmpty(ReplayDlInfo.LocalPath)
                || string.IsNullOrEmpty(ReplayDlInfo.FileName))
            {
                return;
            }   

            try
            {
                downloader.exec(ReplayDlInfo.ReplayDlUrl, ReplayDlInfo.LocalPath + "\\" + ReplayDlInfo.FileName);
            }
            catch (Exception)
            {
                // The download never started: say so, and leave the page free.
                TipDialogWindow tipDialog = new TipDialogWindow("Msg", "回放视频下载失败");
                tipDialog.ShowDialog();
                return;
            }

            // The busy flag is set only after exec returns without throwing.
            isEngineBusy = true;

            this.SpDownloadFile.Visibility = Visibility.Visible;
            this.LblFileName.Content = ReplayDlInfo.FileName;

        }

        private void OpenFilePathButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(ReplayDlInfo.LocalPath))
            {
                return;
            }

            try
            {
                // Prepare the process to run
                Process.Start("explorer.exe", ReplayDlInfo.LocalPath);
            }
            catch
            {
                MessageBox.Show("打开文件路径失败，请检查路径设置等.");
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears the UI, cancels the engine's token, then frees the page for a new download.
            this.LblProgress.Content = "";
            this.SpDownloadFile.Visibility = Visibility.Collapsed;

            downloader.cancel();
            isEngineBusy = false;
        }
        #endregion

        /// <summary>
        /// Set after a successful exec and cleared by completion or cancel; while set, the download
        /// button shows Tip1 instead of starting.
        /// </summary>
        private bool isEngineBusy = false;//默认不繁忙，可以点击先下载按钮。
    }

    public class ReplayDlInfo
    {
        public static string ReplayDlUrl = String.Empty;
        public static string FileName = "";
        public static string LocalPath = "";

        /// <summary>
        /// Stores the URL, then posts None for null or empty and Exsist otherwise, each delayed by
        /// 100 ms; DownloadVideoPage turns these into the download button's enabled state.
        /// </summary>
        public static void SetReplayDlUrl(string Url)
        {
            ReplayDlUrl = Url;

            if (string.IsNullOrEmpty(Url))
            {
                //没有视频
                EventBusSingleton.Instance.eventBus.Post(ReplayUrlState.None, TimeSpan.FromMilliseconds(100));
            }
            else
            {
                EventBusSingleton.Instance.eventBus.Post(ReplayUrlState.Exsist, TimeSpan.FromMilliseconds(100));
            }
        }
    }

}
