namespace GalriVia.Agent
{
    /// <summary>
    /// agent配置类
    /// </summary>
    public class AgentConfig
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public static readonly string AGENT_SERVICE_NAME = Encrypt.TEXT("DormelorAgentService");
        /// <summary>
        /// KEY 用发送端和接受端的KEY认证KEY_VALIDATE
        /// </summary>
        public static readonly string SEND_AGENT_KEY = Encrypt.TEXT("<send-agent-key>");
    }
}
