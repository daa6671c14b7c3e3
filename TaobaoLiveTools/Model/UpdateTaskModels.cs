using GalriVia.ThreadTask;

namespace TaobaoLiveTools.Model
{
    /// <summary>
    /// 下载任务
    /// </summary>
    public class DownloadModel : TaskArgsModel
    {
        public DownloadModel()
        {
            // Download weighs most: 50, against 30 for unzip, 20 for copy and 10 for run. The four
            // weights add up to 100, so changing one changes that total.
            this.Weight = 50;
        }

        public string Url { get; set; }

        public string DownloadName { get; set; }

        public string DownloadFileName { get; set; }
    }

    /// <summary>
    /// 解压任务
    /// </summary>
    public class UnzipModel : TaskArgsModel
    {
        public UnzipModel()
        {
            this.Weight = 30;
        }

        public string UnzipName { get; set; }

        public string FileToUnzip { get; set; }

        public string FileUnzipDirectory { get; set; }
    }

    /// <summary>
    /// 复制任务
    /// </summary>
    public class CopyModel : TaskArgsModel
    {
        public CopyModel()
        {
            this.Weight = 20;
        }

        public string SourcePath { get; set; }

        public string DestPath { get; set; }
    }

    /// <summary>
    /// 运行任务
    /// </summary>
    public class RunModel : TaskArgsModel
    {
        public RunModel()
        {
            this.Weight = 10;
        }

        public string ExeName { get; set; }

        public string ExeDirectory { get; set; }
    }
}
