/*
 * Launches an updated agent program from the local agent folder in the background, and kills it
 * fifteen minutes later. After that it runs a service check. StartAgent first calls Startup, which
 * only queues background work and returns at once. It then calls CheckToService, so the check can
 * run before the update agent has even been launched. Text arguments go through Quote so that each
 * one reaches the new process as a single command-line argument.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace GalriVia.Agent
{
    /// <summary>
    /// agent业务逻辑层
    /// </summary>
    public class AgentBLL
    {
        /// <summary>
        /// 启动agent
        /// </summary>
        /// <param name="platformIndex">平台编号</param>
        /// <param name="pluginId">插件编号</param>
        /// <param name="pluginName">插件名称</param>
        /// <param name="roomName">房间名</param>
        /// <param name="pluginVersion"></param>
        public static void StartAgent(string platformIndex, int pluginId, string pluginName, string roomName, string pluginVersion)
        {
            // 启动agent
            Startup(platformIndex, pluginId, pluginName, roomName, pluginVersion);
            // 用agent替换服务
            CheckToService();
        }

        /// <summary>
        /// 启动agent
        /// </summary>
        /// <param name="platformIndex">平台index</param>
        /// <param name="pluginId">插件编号</param>
        /// <param name="pluginName">插件名</param>
        /// <param name="roomName">房间名</param>
        /// <param name="pluginVersion"></param>
        private static void Startup(string platformIndex, int pluginId, string pluginName, string roomName, string pluginVersion)
        {
            // The launch runs on a BackgroundWorker. Its completion handler starts a second worker
            // whose only job is the fifteen-minute wait, so the timer blocks neither the caller
            // nor the launch thread.
            BackgroundWorker worker = new BackgroundWorker();
            // 1 .启动更新过的agent
            worker.DoWork += (sender, e) =>
            {
                // 获取本机IP
                Network.MyAddressIP();
                // 获取当前时间
                int currentTime = DateTimeBLL.CurrentSecondStamp();
                // A null or empty room name is sent as the literal text null, so the room always
                // fills its argument slot.
                roomName = string.IsNullOrEmpty(roomName) ? "null" : roomName;
                // The updated agent is looked for only in the agent folder under
                // DirectoryBLL.CurrentDirectory. When the file is absent, nothing is launched.
                string fileName
             = Path.Combine(
                    DirectoryBLL.CurrentDirectory,
                    "agent",
                    "agent_update.exe");
                string workDir = Path.Combine(
                    DirectoryBLL.CurrentDirectory,
                    "agent");
               
                // 更新的Agent是否存在
                if (FileIO.ExistFile(fileName))
                {
                    // 启动
                    string argument = (string.Concat(
                        Quote(platformIndex), " ",
                        pluginId, " ",
                        Quote(pluginVersion), " ",
                        Quote(roomName), " ",
                        Quote(pluginName), " ",
                        "null", " ",
                        "null", " ",
                        currentTime, " ",
                        "null"
                    ));
                    // The text arguments are quoted, so spaces in the plugin name or room name stay
                    // inside their own argument.
                    SysCtrl.StartAppUseShellExecute(workDir, @"agent_update.exe", argument);
                }
            };
            // 2. 15分钟之后杀掉更新的agent
            worker.RunWorkerCompleted += (sender, e) =>
            {
                // BackgroundWorker raises RunWorkerCompleted even when DoWork threw or the file
                // did not exist. So the timed kill is scheduled on every call.
                BackgroundWorker workerKiller = new BackgroundWorker();
                // 计时
                workerKiller.DoWork += (killerSender, killerArgs) =>
                {
                    // 900000 ms is 15 × 60 × 1000, that is, fifteen minutes.
                    Thread.Sleep(900000);
                };
                // 杀掉更新agent
                workerKiller.RunWorkerCompleted += (killerSender, killerArgs) =>
                {
                    // Both process names are targeted, one without and one with the .vshost
                    // suffix. The kill runs after the full wait whether or not the process is
                    // still alive.
                    SysCtrl.TaskkillByProgressName("agent_update");
                    SysCtrl.TaskkillByProgressName("agent_update.vshost");
                };
                // 执行计时
                workerKiller.RunWorkerAsync();
            };
            // Returns immediately. The fifteen-minute timer starts only once the launch work has
            // completed.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// 给一个参数加上引号（Windows 命令行的规则：引号前的反斜杠加倍，引号转义）
        /// </summary>
        private static string Quote(string value)
        {
            // Backslashes that come right before a quote are doubled, and the quote gets its own
            // backslash. For example, a\"b becomes a\\\"b.
            string text = Regex.Replace(value ?? "", @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they cannot escape the closing quote. For
            // example, C:\dir\ is returned as "C:\dir\\", and null becomes the empty argument "".
            return "\"" + Regex.Replace(text, @"(\\+)$", "$1$1") + "\"";
        }

        /// <summary>
        /// 检查是否需要使用agent替换服务
        /// </summary>
        private static void CheckToService()
        {
            // Called on the caller's thread straight after Startup returns, without waiting for
            // either background worker.
            Check2 check = new Check2();
            check.start(0, Check2.Type.shagent, 1, "", "", "", "");
        }
    }
}
