using CefSharp;
using CefSharp.Wpf;
using System;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using GalriVia;
using TaobaoLiveTools.Config;
using Newtonsoft.Json;

namespace TaobaoLiveTools
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        string calabashIniFile;//ini配置文件

        string calabashIdentId;//设备id

        public static string EcaVersion;//渠道号

        /// <summary>
        /// Mutex是静态的，说明一个应用程序（可能有多次运行）使用同一个Mutex，mutex的名字必须是唯一的
        /// </summary>
        private static Mutex mutex;

        [DllImport("kernel32")]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// 读取配置ini 文件
        /// </summary>
        public static string Read(string section, string key, string def, string filePath)
        {
            StringBuilder retVal = new StringBuilder(1024);//申明一个变量
            GetPrivateProfileString(section, key, def, retVal, 1024, filePath);
            return retVal.ToString();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            DispatcherUnhandledException += App_DispatcherUnhandledException;

            EcaVersion = this.GetEcaVersion();

            //当前应用已在运行就不能再次进入
            mutex = new Mutex(true, "OnlyRun_CRNS");

            if (mutex.WaitOne(0, false))
            {
                base.OnStartup(e);
            }
            else
            {
                MessageBox.Show("程序已经在运行！", "提示");
                this.Shutdown();
                return;
            }


            //初始化cef设置
            CefSettings settings = new CefSettings();
            settings.PersistUserPreferences = true;
            settings.WindowlessRenderingEnabled = true;
            settings.CachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calabash", "Eca");
            settings.SetOffScreenRenderingBestPerformanceArgs();
            Cef.Initialize(settings);


            UpdateNew(true);

            GetCalabashId();

            KeepAlive();

            GetInform();

        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Log.Write("有未处理的异常:" + e.Exception.Message, Log.LogType.Error);
            e.Handled = true;
        }

        private string GetEcaVersion()
        {
            string configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EcaConfig.ini");
            return App.Read("Vendor", "Code", "", configPath);
        }

        public void UpdateNew(bool isShowOK)
        {

            string url = TaobaoLiveTools.Config.InfoConfig.NormalUpdateUrl;
            string newinfo = GalriVia.Network.HttpGetConnectToServer(string.Format(GalriVia.Encrypt.TEXT("{0}?code={1}"), url, 7), 15000);
            if (string.IsNullOrEmpty(newinfo)) return;
            string[] info = newinfo.Split('^');
            int newForcedupgrade = 0;
            if (info.Length >= 4)
            {
                newForcedupgrade = int.Parse(info[0]);
            }
            if (newForcedupgrade == -1)
                return;
            if (newForcedupgrade > 0)
            {
                string downloadUrl = info[2];
                string content = info[3];
                DialogUpdate dialogUpdate = new DialogUpdate();
                dialogUpdate.DownloadURL = downloadUrl;
                dialogUpdate.ContentText = content;
                dialogUpdate.ShowDialog();
            }
            else
            {
                if (isShowOK)
                    GalriVia.Error.ShowError(GalriVia.Encrypt.TEXT("未知错误"));
            }

        }

        /// <summary>
        /// 获取cid
        /// </summary>
        private void GetCalabashId()
        {
            string calabashFolders = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalriVia");
            if (!Directory.Exists(calabashFolders)) { Directory.CreateDirectory(calabashFolders); }
            calabashIniFile = Path.Combine(calabashFolders, "pluginsinfo.ini");

            if (GetStringValue("base", "info", out calabashIdentId))
            { return; }
            else
            {
                calabashIdentId = Guid.NewGuid().ToString();
                SetValue("base", "info", calabashIdentId);
            }

        }

        /// <summary>
        /// 保活服务
        /// </summary>
        private void KeepAlive()
        {
            Task.Factory.StartNew(() =>
            {
                while(true)
                {
                    try
                    {
                        SendKeepAlive();
                    }
                    catch (Exception ) { }
                    Thread.Sleep(TimeSpan.FromMinutes(1));
                }
            });
        }

        private readonly string host = "report.example";

        private readonly int port = 19863;

        /// <summary>
        /// 上报当前客户端状态
        /// </summary>
        private void SendKeepAlive()
        {
           
            string path = "/api/log/taobao_keepAlive";
            var dataInfo = new KeepAliveData();
            dataInfo.id = this.calabashIdentId;
            dataInfo.version = TaobaoLiveTools.Config.InfoConfig.VersionName;
            dataInfo.userInfo = new UserInfos()
            {
                userId = UserInfo.UserId,
                nickname = UserInfo.NickName,
                phone = UserInfo.Phone
            };
            using (var client = new HttpClient())
            {
                var httpContent = new StringContent(JsonConvert.SerializeObject(dataInfo));
                var response = client.PostAsync(("http://" + host + ":" + port) + path, httpContent).Result;
                var result = response.Content.ReadAsStringAsync().Result;
            }
        }


        private bool GetStringValue(string section, string key, out string value)
        {
            StringBuilder stringBuilder = new StringBuilder(1024);
            int ret = GetPrivateProfileString(section, key, "", stringBuilder, 1024, calabashIniFile);
            value = null;
            if (ret == 0)
            {
                return false;
            }
            value = stringBuilder.ToString();
            return true;
        }

        private bool SetValue<T>(string section, string key, T value)
        {
            return WritePrivateProfileString(section, key, value.ToString(), calabashIniFile);
        }

        private void GetInform()
        {
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(5000);
                new InformProcess();
            });
        }

        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperation dispatcherOperation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, exitFrameCallback, frame);
            Dispatcher.PushFrame(frame);
            if (dispatcherOperation.Status != DispatcherOperationStatus.Completed)
            {
                dispatcherOperation.Abort();
            }
        }

        private static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);

        private static Object ExitFrame(Object state)
        {
            DispatcherFrame frame = state as DispatcherFrame;

            frame.Continue = false;
            return null;
        }
    }
}
