using System;
using System.ServiceProcess;
using GalriVia.Agent;

namespace GalriVia
{
    public class Check2
    {
        public enum Type
        {
            shagent
        }

        /// <summary>
        /// shagent: 刚启动的 agent 取代服务，所以正在运行的 agent 服务要停掉。
        /// 只有 type 决定要做什么，其余参数保留给调用方的格式。
        /// </summary>
        public void start(int delay, Type type, int times, string pluginName, string roomName, string version, string remark)
        {
            if (type != Type.shagent)
            {
                return;
            }
            try
            {
                StopAgentService();
            }
            catch (Exception)
            {
                // 没有服务管理器可用（非 Windows），不做其它处理
            }
        }

        private static void StopAgentService()
        {
            foreach (ServiceController service in ServiceController.GetServices())
            {
                if (service.ServiceName == AgentConfig.AGENT_SERVICE_NAME && service.Status == ServiceControllerStatus.Running)
                {
                    service.Stop();
                }
            }
        }
    }
}
