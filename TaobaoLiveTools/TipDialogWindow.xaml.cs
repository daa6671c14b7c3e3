/*
 * One reusable dialog window whose code argument chooses which of four panels to show: network
 * error, a short tip, a server notice, or a download-destination form. The download form keeps the
 * chosen folder in DownloadFolder.txt under the working directory, so the folder persists between
 * runs. Confirming the form copies the folder and file name into ReplayDlInfo and closes the
 * dialog with DialogResult true, which a ShowDialog caller can test.
 */
using GalriVia;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace TaobaoLiveTools
{
    /// <summary>
    /// TipDialogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TipDialogWindow : Window
    {
        /// <summary>
        /// This file holds only the folder path text, written by OpenFolderButton_Click and read
        /// when the Download panel opens.
        /// </summary>
        string file = ".\\DownloadFolder.txt";

        public TipDialogWindow(string code, string inform = "")
        {
            InitializeComponent();
            this.PageShowControl(code, inform);
            this.Loaded += TipDialogWindow_Loaded;
        }

        private void TipDialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The default name is the local time as 14 digits (year, month, day, hour, minute,
            // second) followed by ".mp4". It is set on Loaded, so it reflects when the window
            // appears, not when it was constructed.
            tbFileName.Text = DateTime.Now.ToString("yyyyMMddHHmmss") + ".mp4";
        }

        #region PageShowControl
        public void PageShowControl(string code, string inform = "")
        {
            // All panels are hidden first, so exactly one is visible for a known code. An unknown
            // code leaves every panel hidden under the title.
            this.TitleTextBlock.Text = "提示";

            NetErrorPage.Visibility = Visibility.Hidden;
            TipPage.Visibility = Visibility.Hidden;
            InformPage.Visibility = Visibility.Hidden;
            DownloadPage.Visibility = Visibility.Hidden;
            switch (code)
            {
                case "NetError":
                    {
                        NetErrorPage.Visibility = Visibility.Visible;
                        break;
                    }
                case "Tip1":
                    {
                        TipPage.Visibility = Visibility.Visible;
                        TipText.Text = "请先将当前视频下载完再进行新的视频下载";
                        break;
                    }
                case "Tip2":
                    {
                        TipPage.Visibility = Visibility.Visible;
                        TipText.Text = "请输入正确的回放视频地址";
                        break;
                    }
                case "Tip3":
                    {
                        TipPage.Visibility = Visibility.Visible;
                        TipText.Text = "下载已完成";
                        break;
                    }
                // "Msg" reuses the tip panel with caller text, while "Inform" uses its own panel;
                // both take their text from the inform argument.
                case "Msg":
                    {
                        TipPage.Visibility = Visibility.Visible;
                        TipText.Text = inform;
                        break;
                    }
                case "Inform":
                    {
                        InformPage.Visibility = Visibility.Visible;
                        InformText.Text = inform;
                        break;
                    }
                case "Download":
                    {
                        //读取文件保存路径
                        if (File.Exists(file))
                        {
                            // When no folder was saved yet, the box keeps its XAML default and the
                            // user must pick a folder before downloading.
                            FolderurlTextbox.Text = System.IO.File.ReadAllText(file);
                        }
                        DownloadPage.Visibility = Visibility.Visible;
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion

        #region View's Event

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is not held, so the failure is ignored.
                this.DragMove();
            }
            catch
            {
            }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ReopenButton_Click(object sender, RoutedEventArgs e)
        {
            //重启应用
            System.Windows.Forms.Application.Restart();
            // Restart starts a new process, and Shutdown then ends this one.
            System.Windows.Application.Current.Shutdown();
        }

        private void VideoDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(FolderurlTextbox.Text))
            {
                // An empty folder box stops the download here, so ReplayDlInfo stays untouched and
                // the dialog stays open.
                MessageBox.Show("请先设置文件保存路径再进行下载.");
                return;
            }
                

            ReplayDlInfo.LocalPath = FolderurlTextbox.Text;

            if (!string.IsNullOrEmpty(tbFileName.Text))
            {
                // A blank file name leaves ReplayDlInfo.FileName at whatever value it held before.
                ReplayDlInfo.FileName = tbFileName.Text;
            }

            // Setting DialogResult to true is what a ShowDialog caller reads to start the
            // download.
            this.DialogResult = true;
            this.Close();
        }

        private void OpenFolderButton_Click(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fDialog = new System.Windows.Forms.FolderBrowserDialog();

            fDialog.ShowDialog();
            // A cancelled dialog normally returns an empty SelectedPath, so the current folder and
            // the saved file are kept.
            if (!string.IsNullOrEmpty(fDialog.SelectedPath))
            {
                FolderurlTextbox.Text = fDialog.SelectedPath;
                //保存文件保存路径
                writeFile(file, fDialog.SelectedPath);
            }
        }
        #endregion

        private void writeFile(string path, string conents)
        {
            //重写文件
            File.WriteAllText(path, conents);
        }
    }
}
