namespace GalriVia.Model.Protocol
{
    /// <summary>
    /// 直播平台信息
    /// </summary>
    public class PlatformCell
    {
        public int Id { get; set; }

        /// <summary>
        /// The example keys its room history by Name and prints Alias with Id.
        /// </summary>
        public string Name { get; set; }

        public string Alias { get; set; }
    }
}
