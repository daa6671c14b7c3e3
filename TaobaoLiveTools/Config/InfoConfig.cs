namespace TaobaoLiveTools.Config
{
    /// <summary>
    /// 产品信息与更新检查地址
    /// </summary>
    public static class InfoConfig
    {
        /// <summary>
        /// These are static readonly rather than const, so assemblies that reference them read the
        /// values at run time instead of copying them in at build.
        /// </summary>
        public static readonly string NormalUpdateUrl = "http://update.vendor.example:19845/taobaozhushou/checkUpdate.php";

        public static readonly string VersionName = "1.0.0";

        public static readonly string ProductName = "淘宝直播码提取工具";
    }
}
