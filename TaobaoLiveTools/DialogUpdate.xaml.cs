/*
 * Runs the in-app update for this window. On load it builds a three-step task list: download a
 * zip, extract it, then copy its files over the application directory. Clicking auto-update starts
 * two background workers. One executes the steps in list order and records each step's reached
 * weight through ChangeBusinessValue. The other polls those weights and advances the progress bar
 * one weight unit every 150 ms. Both share _reachedTaskWeight and the volatile _updateFailed flag,
 * and any step can set that flag to stop the animation and show a manual-download prompt; after
 * full progress, confirming the restart copies CalabashDialog.exe and relaunches the executable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using GalriVia;
using GalriVia.ThreadTask;

using Calabash.Dialog;

using TaobaoLiveTools.Config;
using TaobaoLiveTools.Model;

namespace TaobaoLiveTools
{
    /// <summary>
    /// DialogUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class DialogUpdate : Window
    {
        #region 全自动更新
        /// <summary>
        /// Steps in execution order. The task runner and the progress animation both walk this list
        /// front to back, so the bar tracks the step that is currently running.
        /// </summary>
        private List<TaskArgsModel> _autoUpdateTasks = new List<TaskArgsModel>();

        /// <summary>
        /// Sum of all task weights and the denominator for the percentage. With weights of 40, 30
        /// and 30, each animated unit moves the bar by 1%.
        /// </summary>
        private int _totalWeight = 0;

        /// <summary>
        /// Target weight for each task Guid. The animation treats a task as finished once its
        /// reached weight has climbed to this value.
        /// </summary>
        private Dictionary<string, int> _taskWeight = new Dictionary<string, int>();

        /// <summary>
        /// Weight reached so far for each task Guid. Worker steps write it through
        /// ChangeBusinessValue and the animation loop polls it; AddTask seeds every entry with 1.
        /// </summary>
        private Dictionary<string, int> _reachedTaskWeight = new Dictionary<string, int>();

        // 某个任务失败时置位：进度不再等待，改为提示手动下载
        private volatile bool _updateFailed = false;
        #endregion

        #region public properties
        /// <summary>
        /// Copied into ContentTextBlock in Window_Loaded, so it must be set before the window is
        /// shown.
        /// </summary>
        public string ContentText { get; set; }

        /// <summary>
        /// Used both as the source of the automatic download and as the page opened by the
        /// manual-download button.
        /// </summary>
        public string DownloadURL { get; set; }

        /// <summary>
        /// Extraction folder chosen in InitAutoUpdateTasks, kept so CopyfileCalabashDialog can copy
        /// from it after the user confirms a restart.
        /// </summary>
        private string sourceFilePath = "";
        #endregion

        #region init
        public DialogUpdate()
        {
            this.InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left mouse button is not actually down, so the exception is
            // swallowed.
            try
            {
                this.DragMove();
            }
            catch { }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Switches to the update page and builds the task list here, so the auto-update button has
        /// steps to run.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ContentTextBlock.Text = ContentText;

            NoNeedUpdatePage.Visibility = System.Windows.Visibility.Collapsed;
            NeedUpdatePage.Visibility = System.Windows.Visibility.Visible;

            InitAutoUpdateTasks();
        }

        private void InitAutoUpdateTasks()
        {
            // One GUID names both the downloaded zip and its extraction folder, so repeated
            // updates in the shared temp directory do not collide.
            string guid = Guid.NewGuid().ToString();

            string generalFilename = Encrypt.TEXT("{0}.zip");//这是先要补充给出zip文件名后缀

            string downFileName = string.Format(generalFilename, guid);//这是从下载源下下来的文件名

            string downFilePath = Path.Combine(DirectoryBLL.TempDirectory, downFileName);//这是下载下来的文件存放的实际路径

            string sourceDirPath = Path.Combine(DirectoryBLL.TempDirectory, guid);//这是将下来的这份文件解压加压到系统建立的目录下的一个放置目录

            sourceFilePath = sourceDirPath;


            DownloadModel downloadModel = new DownloadModel();
            downloadModel.Url = DownloadURL;
            downloadModel.DownloadName = InfoConfig.ProductName + InfoConfig.VersionName;
            // The downloader saves under TempDirectory with this name, which must match
            // downFilePath so the unzip step finds the file.
            downloadModel.DownloadFileName = downFileName;


            AddTask(downloadModel);


            UnzipModel unzipModel = new UnzipModel();
            unzipModel.UnzipName = InfoConfig.ProductName + InfoConfig.VersionName;
            unzipModel.FileToUnzip = downFilePath;
            unzipModel.FileUnzipDirectory = sourceDirPath;

            AddTask(unzipModel);


            CopyModel copyModel = new CopyModel();
            copyModel.SourcePath = sourceDirPath;
            // Extracted files are copied directly over the application's own directory.
            copyModel.DestPath = DirectoryBLL.CurrentDirectory;

            AddTask(copyModel);
            RunModel runModel = new RunModel();
            runModel.ExeName = Encrypt.TEXT("TaobaoLiveTools.exe");
            runModel.ExeDirectory = DirectoryBLL.CurrentDirectory;
        }

        /// <summary>
        /// Ignores a model that is already in the list. Otherwise it registers the model's weight
        /// and adds it to the total, and it seeds the reached weight with 1, so the animation can
        /// show one unit for each task before that task reports anything.
        /// </summary>
        private void AddTask(TaskArgsModel model)
        {
            if (this._autoUpdateTasks.Contains(model))
            {
                return;
            }
            this._autoUpdateTasks.Add(model);
            this._taskWeight.Add(model.Guid, model.Weight);
            this._reachedTaskWeight.Add(model.Guid, 1);
            this._totalWeight += model.Weight;
        }
        #endregion

        #region 点击事件
        private void DownloadManualButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure to open the browser is ignored, so the button then does nothing
                // visible.
                Network.OpenSiteByDefaultBrowser(DownloadURL);
            }
            catch
            {

            }
        }

        private void DownloadAutoButton_Click(object sender, RoutedEventArgs e)
        {
            this.SynBusinessTask();
        }

        private void SynBusinessTask()
        {
            // Reset so that a second click after a failure runs both the steps and the animation
            // again.
            this._updateFailed = false;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler
                ((object sender, DoWorkEventArgs e) =>
                {
                    // Running count of units shown across all tasks; dividing it by _totalWeight
                    // gives the bar percentage.
                    double exactCount = 0;
                    foreach (TaskArgsModel task in _autoUpdateTasks)
                    {
                        double count = 0;//每个任务的计数
                        // Keeps stepping while this task has reached units not yet shown, or has
                        // not reached its full weight; a set _updateFailed exits at once. Example:
                        // with a weight of 40 and a reached weight of 14, count climbs to 14 and
                        // then waits for the next report.
                        while (!_updateFailed && (count < _reachedTaskWeight[task.Guid] || _reachedTaskWeight[task.Guid] < _taskWeight[task.Guid]))
                        {
                            // Every reached unit is shown but the task is unfinished, so it loops
                            // back to re-read the reached weight instead of advancing.
                            if (count >= _reachedTaskWeight[task.Guid])
                            {
                                continue;
                            }

                            count++;
                            exactCount++;

                            // Example: a total of 100 with exactCount at 25 gives 25, a quarter of
                            // the bar.
                            double currentProgress = 100.0 * exactCount / _totalWeight;

                            Console.WriteLine("----------------------------progress: " + currentProgress);

                            this.UpdateInstallProgress(currentProgress);

                            // Paces the bar at one unit per 150 ms, so the bar can lag behind the
                            // real work.
                            Thread.Sleep(150);
                        }
                    }
                });

            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler
                ((object sender, RunWorkerCompletedEventArgs e) =>
                {
                    //所有任务结果
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        // On failure the bar stays where it stopped and the text switches to the
                        // manual-download hint.
                        if (this._updateFailed)
                        {
                            ContentTextBlock.Text = Encrypt.TEXT("更新失败，请点击手动下载。");
                            return;
                        }
                        // On success the bar is forced to full, then a confirm/cancel dialog asks
                        // whether to restart now.
                        this.UpdateInstallProgress(100);
                        DialogQuestion dlg = DialogFactory.CreateDialog(typeof(DialogQuestion)) as DialogQuestion;
                        dlg.Title = Encrypt.TEXT("退出");
                        dlg.Content = Encrypt.TEXT("需要立即重启吗？");
                        dlg.ButtonCouple = new Tuple<string, string>(Encrypt.TEXT("确定"), Encrypt.TEXT("取消"));
                        dlg.OnChosen = dr =>
                        {
                            // Only Confirm acts; any other choice does nothing in this handler.
                            if (dr == Calabash.Dialog.DialogResult.Confirm)
                            {
                                // CalabashDialog.exe was skipped by CopyFile and is copied only
                                // here, just before the relaunch.
                                this.CopyfileCalabashDialog();

                                SysCtrl.StartupAppUnlockWithoutWait(DirectoryBLL.CurrentDirectory, Encrypt.TEXT("TaobaoLiveTools.exe"), "");

                                SysCtrl.KillSelf();
                            }
                        };
                        dlg.Show();
                    }));
                });

            worker.RunWorkerAsync();

            //继续运行任务
            BackgroundWorker taskWorker = new BackgroundWorker();
            // Runs the steps in list order on a second worker. An exception from any step is
            // logged and sets _updateFailed, which stops the animation, and the steps after the
            // throwing one do not run.
            taskWorker.DoWork += (object sender, DoWorkEventArgs ev) =>
            {
                try
                {
                    foreach (TaskArgsModel task in _autoUpdateTasks)
                    {
                        if (task is DownloadModel)
                        {
                            this.DownloadFile(task as DownloadModel);
                        }
                        else if (task is UnzipModel)
                        {
                            this.UnzipFile(task as UnzipModel);
                        }
                        else if (task is CopyModel)
                        {
                            this.CopyFile(task as CopyModel);
                        }
                        else if (task is RunModel)
                        {
                            this.RunFile(task as RunModel);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ConsoleBLL.LogError(ex);
                    this._updateFailed = true;
                }
            };
            taskWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Progress percentages map to weight units with integer math. For example, a weight of 40
        /// at 37.8% gives (int)37.8 = 37, then 40 * 37 / 100 = 14. Completion reports the full
        /// weight.
        /// </summary>
        private void DownloadFile(DownloadModel model)
        {
            Calabash.Net.Download download = new Calabash.Net.Download(model.Url, DirectoryBLL.TempDirectory, model.DownloadFileName);
            download.OnProgressChanged = (o, e) =>
            {
                this.ChangeBusinessValue(model.Guid, model.Weight * (int)e / 100);
            };
            download.OnDownloadCompleted = (o, e) =>
            {
                this.ChangeBusinessValue(model.Guid, model.Weight);
            };
            download.Start();
        }

        private void UnzipFile(UnzipModel model)
        {
            // A missing path or missing file sets _updateFailed and returns without throwing, so
            // the animation stops and the failure text appears.
            if (string.IsNullOrEmpty(model.FileToUnzip))
            {
                this._updateFailed = true;
                return;
            }

            if (!FileIO.ExistFile(model.FileToUnzip))
            {
                this._updateFailed = true;
                return;
            }

            // Creates the extraction folder and empties it, so the later copy sees only this
            // archive's contents.
            DirectoryBLL.CreateFolder(model.FileUnzipDirectory, FileAttributes.Normal);

            FileIO.DelectDirChild(model.FileUnzipDirectory);

            //目标文件一定为文件夹
            FileIO.UnZip(model.FileToUnzip, model.FileUnzipDirectory, "", false, (double progress) =>
                {
                    // Unzip progress is scaled the same way as the download: truncated percent
                    // times weight, divided by 100.
                    this.ChangeBusinessValue(model.Guid, model.Weight * (int)progress / 100);
                });
        }

        private void CopyFile(CopyModel model)
        {
            // Reports half the weight before checking and copying, so the bar covers that half
            // while the files are processed.
            this.ChangeBusinessValue(model.Guid, model.Weight / 2);

            // A missing source, or an empty file list below, counts as failure; a missing
            // destination is simply created.
            if (!DirectoryBLL.DirectoryExsits(model.SourcePath))
            {
                this._updateFailed = true;
                return;
            }

            if (!DirectoryBLL.DirectoryExsits(model.DestPath))
            {
                DirectoryBLL.CreateFolder(model.DestPath, FileAttributes.Normal);
            }


            List<FileInfo> listFile = FileIO.ListAllFiles(model.SourcePath);
            if (listFile == null || listFile.Count == 0)
            {
                this._updateFailed = true;
                return;
            }

            foreach (FileInfo file in listFile)
            {
                // Every file except CalabashDialog.exe is copied now; that one waits for
                // CopyfileCalabashDialog.
                if (!file.FullName.Contains("CalabashDialog.exe"))
                {
                    // Swaps the source folder prefix for the destination, so
                    // TempDirectory\guid\lib\a.dll becomes CurrentDirectory\lib\a.dll.
                    String destFilePath = file.FullName.Replace(model.SourcePath, model.DestPath);
                    if (FileIO.ExistFile(destFilePath))
                    {
                        // An existing file is renamed aside first instead of being overwritten.
                        FileIO.RenameFile(destFilePath, destFilePath + Encrypt.TEXT(".old"));
                        FileIO.CopyFile3(file.FullName, destFilePath);
                    }
                    else
                    {
                        FileIO.CopyFile3(file.FullName, destFilePath);
                    }
				}
			}
			// The full weight is reported only after every file is copied, which lets the
			// animation finish this task.
			this.ChangeBusinessValue(model.Guid, model.Weight);
		}

        /// <summary>
        /// Same pattern as CopyFile, but it copies only paths containing CalabashDialog.exe,
        /// reading from sourceFilePath. It returns quietly when the folder is missing or empty and
        /// sets no failure flag.
        /// </summary>
        private void CopyfileCalabashDialog()  
        {

            if (!DirectoryBLL.DirectoryExsits(sourceFilePath))
            {
                return;
            }

            if (!DirectoryBLL.DirectoryExsits(DirectoryBLL.CurrentDirectory))
            {
                DirectoryBLL.CreateFolder(DirectoryBLL.CurrentDirectory, FileAttributes.Normal);
            }
            List<FileInfo> listFile = FileIO.ListAllFiles(sourceFilePath);
            if (listFile == null || listFile.Count == 0)
            {
                return;
            }
            foreach (FileInfo file in listFile)
            {
                if (file.FullName.Contains("CalabashDialog.exe"))
                {
                    String destFilePath = file.FullName.Replace(sourceFilePath, DirectoryBLL.CurrentDirectory);
                    if (FileIO.ExistFile(destFilePath))
                    {
                        FileIO.RenameFile(destFilePath, destFilePath + Encrypt.TEXT(".old"));
                        FileIO.CopyFile3(file.FullName, destFilePath);
                    }
                    else
                    {
                        FileIO.CopyFile3(file.FullName, destFilePath);
                    }
                }
            }
      
        }
        /// <summary>
        /// Returns without reporting progress if the executable is missing. Otherwise it reports
        /// half the weight, launches the file, calls SysCtrl.KillSelf, and then reports the full
        /// weight.
        /// </summary>
        private void RunFile(RunModel model)
        {
            System.IO.FileInfo file = new System.IO.FileInfo(System.IO.Path.Combine(model.ExeDirectory, model.ExeName));
            if (!file.Exists)
            {
                return;
            }
            ChangeBusinessValue(model.Guid, model.Weight / 2);

            SysCtrl.StartupAppUnlockWithoutWait(file.DirectoryName, file.Name, "");

            SysCtrl.KillSelf();

            ChangeBusinessValue(model.Guid, model.Weight);
        }

        /// <summary>
        /// Overwrites a task's reached weight with an absolute value rather than an increment. An
        /// unknown Guid is added, and a null or empty Guid is ignored.
        /// </summary>
        public void ChangeBusinessValue(string guid, int value)
        {
            if (string.IsNullOrEmpty(guid))
            {
                return;
            }

            if (this._reachedTaskWeight.ContainsKey(guid))
            {
                this._reachedTaskWeight[guid] = value;
            }
            else
            {
                this._reachedTaskWeight.Add(guid, value);
            }
        }

        private void UpdateInstallProgress(double progress)
        {
            // Callers run on background workers, so the width change is queued to the UI thread.
            // The width is a fraction of the background: 25 on a 400-wide background gives 100.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
            {
                this.ProgressbarGrid.Width = progress * this.ProgressBackgroundGrid.ActualWidth / 100;
            }));
        }
        #endregion
    }
}
