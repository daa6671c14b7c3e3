/*
 * Shows a server notice once per notice code. The constructor first reads the last seen code from
 * inform.json in the working directory, then synchronously downloads the notice JSON with a
 * 10-second timeout. When the received informCode differs from the stored one, the whole response
 * replaces the local file and its content is shown in a TipDialogWindow on the UI dispatcher. Read
 * or network failures leave no notice shown: the local read error is ignored, and the download
 * error is only written to the console.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TaobaoLiveTools
{
    class InformProcess
    {
        string informCode = "";
        string content = "";

        public InformProcess()
        {
            // The local code must be loaded first, because GetInfo compares the server's code
            // against it.
            ReadLocalInfo();
            GetInfo();
        }

        private void ReadLocalInfo()
        {
            string infos = ".\\inform.json";
            if (System.IO.File.Exists(infos))
            {
                try
                {
                    var infosJson = System.IO.File.ReadAllText(infos);
                    JObject localInfo = JObject.Parse(infosJson);
                    // If the file is missing or unreadable, informCode keeps its initial value, so
                    // any code received from the server counts as new.
                    informCode = localInfo.Value<string>("informCode");
                }
                catch (Exception)
                {
                }
            }

        }

        private void GetInfo()
        {
            //服务地址
            string serverAdress = "http://update.vendor.example:19845/taobaozhushou/taobaoZhushouInform.json";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverAdress);
                request.Method = "GET";
                request.Timeout = 10000;
                request.KeepAlive = false;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();

                JObject newInfo = new JObject();
                using (StreamReader reader = new StreamReader(myResponseStream, Encoding.UTF8))
                {
                    newInfo = JObject.Parse(reader.ReadToEnd());
                }
                // A match means this notice was already seen, so nothing is written or shown.
                if (newInfo.Value<string>("informCode") != informCode)
                {
                    content = newInfo.Value<string>("content");
                    // Saving the full response stores the new informCode, which suppresses the
                    // same notice on the next start.
                    writeJsonFile(".\\inform.json", JsonConvert.SerializeObject(newInfo));
                    updateInformWindow();
                }
                if(response != null)
                    response.Close();
                if (request != null)
                    request.Abort();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void writeJsonFile(string path, string jsonConents)
        {
            //重写文件
            if (File.Exists(path))
            {
                // The file is deleted before it is reopened, so a shorter new text cannot leave
                // bytes of the old, longer text behind it.
                File.Delete(path);
            }
            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.WriteLine(jsonConents);
                }
            }
        }

        private void updateInformWindow()
        {
            // BeginInvoke queues the modal dialog on the application's UI thread and returns
            // without waiting for the dialog to close.
            App.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new System.Threading.ThreadStart(() =>
                {
                    TipDialogWindow tips = new TipDialogWindow("Inform", this.content);
                    tips.ShowDialog();
                }));
        }
    }
}
