namespace Calabash.Dialog.Conf
{
    /// <summary>
    /// 将程序的所有配置项集中到一个类里面去
    /// </summary>
    class Configture
    {
        #region API File

        /// <summary>
        /// 反馈的URL
        /// </summary>
        internal const string FEEDBACK_URL = "http://service.feedback.example:7001/recv_tip.php";

        /// <summary>
        /// 服务器信息
        /// </summary>
        internal const string PLATFORMS_STATUS_URL = "http://update12.status.example/query/platforms_status2.php";

        #endregion
    }
}
