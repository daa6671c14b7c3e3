namespace GalriVia.ThreadTask
{
    /// <summary>
    /// 任务参数；Weight 是该任务在进度条中所占的份额，由各任务类型设置
    /// </summary>
    public class TaskArgsModel
    {
        public string Guid { get; } = System.Guid.NewGuid().ToString();

        public int Weight { get; set; }
    }
}
