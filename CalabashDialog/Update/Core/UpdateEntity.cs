/*
 * Downloads an update archive from URL, extracts it to a temporary folder, and later launches the
 * extracted installer. Update registers the download (weight 100) and the extraction (weight 50)
 * as steps on a DriveWidget and starts it. Each step reports its own share of progress through the
 * handler it is given, and the drive's progress events are forwarded to OnProgressChanged. Install
 * must run on the same instance after a finished Update, because the extraction folder name is
 * fixed per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using GalriVia;
using Ionic.Zip;

namespace Calabash.Dialog.Update.Core
{
    class UpdateEntity
    {
        private readonly string ZIP_FOLDER = Path.Combine(DirectoryBLL.TempDirectory, "Calabash", "Downloads");
        /// <summary>
        /// Both temp paths are built once per instance, so repeated Update calls on one instance
        /// reuse the same archive and extraction paths.
        /// </summary>
        private readonly string ZIP_FILEFULLNAME = Path.Combine(DirectoryBLL.TempDirectory, "Calabash", "Downloads", GuidBLL.GetGuidLetters() + ".zip");
        private readonly string UNZIP_DIR = Path.Combine(DirectoryBLL.TempDirectory, "Calabash", "Downloads", GuidBLL.GetGuidLetters());
        private Splash.Core.DriveWidget _drive = new Splash.Core.DriveWidget() { ProgressUnit = 10 };
        private bool _updateLock = false;
        private bool _eventInitialized = false;
        internal String URL { get; set; }
        internal event ProgressChangedHandler OnProgressChanged;
        internal void Update()
        {
            if (this._updateLock)
            {
                return;
            }
            // The lock is set before any work starts. Only the progress-100 handler added in
            // InitializeEvent clears it, so a run that never reaches 100 leaves Update blocked on
            // this instance.
            this._updateLock = true;
            DirectoryBLL.CreateFolder(ZIP_FOLDER, FileAttributes.Normal);
            this.InitializeEvent();
            this._drive.Add((object sender, SubProgressChangedHandler handler, int weight) => Download(handler, weight), 100);
            this._drive.Add((object sender, SubProgressChangedHandler handler, int weight) => Unzip(handler, weight), 50);
            this._drive.Start();
        }
        internal void Install()
        {
            // The agent_update process is stopped first, and any failure there is swallowed so the
            // install goes on.
            this.KillProcessReady();
            if (false == FileIO.ExistFile(Path.Combine(UNZIP_DIR, "Installer.exe")))
            {
                return;
            }
            SysCtrl.StartAppUseShellExecute(UNZIP_DIR, "Installer.exe", "");
            // The process ends itself half a second after the installer starts, on a background
            // task so this call returns at once. If Installer.exe is missing, nothing starts and
            // the process keeps running.
            var factory = new TaskFactory();
            factory.StartNew(() =>
            {
                Thread.Sleep(500);
                SysCtrl.KillSelf();
            });
        }
        private void InitializeEvent()
        {
            // The handlers are added on the first Update only; a later Update reuses them.
            if (this._eventInitialized)
            {
                return;
            }
            this._eventInitialized = true;
            // This adds the handlers subscribed to OnProgressChanged at this moment. Handlers
            // added to this class's event after the first Update are not forwarded to the drive.
            this._drive.OnProgressChanged += OnProgressChanged;
            this._drive.OnProgressChanged += (s, e) =>
            {
                if (100 == e)
                {
                    this._updateLock = false;
                }
            };
        }
        private void Download(SubProgressChangedHandler handler, int weight)
        {
            try
            {
                WebResponse response = ( WebRequest.Create(this.URL) as HttpWebRequest ).GetResponse() as HttpWebResponse;
                long sumLen = 0;
                long fileSize = response.ContentLength;
                using (Stream input = response.GetResponseStream())
                {
                    using (Stream output = new FileStream(this.ZIP_FILEFULLNAME, FileMode.Create))
                    {
                        byte[] buf = new byte[1024];
                        int len = input.Read(buf, 0, buf.Length);
                        while (0 < len)
                        {
                            sumLen += len;
                            // Pumps the Windows Forms message queue between 1 KB chunks.
                            System.Windows.Forms.Application.DoEvents();
                            output.Write(buf, 0, len);
                            // An unknown length (-1) reports no progress until the download ends.
                            if (0 < fileSize)
                            {
                                // Only this chunk's share is reported. With fileSize 2048 and
                                // weight 100, each full 1024-byte chunk reports 50, so a complete
                                // download adds up to the weight.
                                handler(len * 1.0 / fileSize * weight);
                            }
                            len = input.Read(buf, 0, buf.Length);
                        }
                        output.Close();
                    }
                    input.Close();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private void Unzip(SubProgressChangedHandler handler, int weight)
        {
            try
            {
                int lastExtracted = 0;
                using (ZipFile zip = ZipFile.Read(this.ZIP_FILEFULLNAME, new ReadOptions() { StatusMessageWriter = System.Console.Out, Encoding = Encoding.Default }))
                {
                    zip.ExtractProgress += delegate (object sender, ExtractProgressEventArgs e)
                    {
                        // Only events whose EntriesTotal matches the archive's entry count are
                        // counted. Reporting the difference from lastExtracted makes repeated
                        // events at the same count add 0. For example, 3 new entries out of 10
                        // with weight 50 report 15.
                        if (zip.Count == e.EntriesTotal)
                        {
                            handler(((e.EntriesExtracted - lastExtracted) * 1.0 / e.EntriesTotal) * weight);
                            lastExtracted = e.EntriesExtracted;
                        }
                    };
                    zip.ExtractAll(this.UNZIP_DIR, ExtractExistingFileAction.OverwriteSilently);
                }
                // The archive is deleted only after ExtractAll returns without an exception.
                File.Delete(this.ZIP_FILEFULLNAME);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private void KillProcessReady()
        {
            IEnumerable<string> processNames = new string[] { "agent_update" };
            try
            {
                foreach (var item in processNames)
                {
                    SysCtrl.TaskkillByProgressName(item);
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
