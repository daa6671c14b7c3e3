namespace GalriVia.Model.Protocol
{
    /// <summary>
    /// 模块信息
    /// </summary>
    public class ModuleBlock
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Alias { get; set; }

        /// <summary>
        /// Only this block carries a process name; the platform and plugin cells have just Id, Name
        /// and Alias.
        /// </summary>
        public string ProcessName { get; set; }
    }
}
