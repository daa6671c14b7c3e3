namespace GalriVia.Model.Protocol
{
    /// <summary>
    /// 插件信息
    /// </summary>
    public class PluginCell
    {
        /// <summary>
        /// Same shape as PlatformCell: a numeric Id, a Name and an Alias.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Alias { get; set; }
    }
}
