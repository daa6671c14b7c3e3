using System.Threading;

namespace GalriVia.FFmpeg
{
    #region 回调处理程序

    /// <summary>
    /// 任务完成 回调函数定义。
    /// </summary>
    /// <param name="sender">task</param>
    /// <param name="e"></param>
    public delegate void CompletedEventHandler(object sender, CompletedEventArgs e);

    /// <summary>
    /// 任务启动 回调函数定义。
    /// </summary>
    /// <param name="sender">task</param>
    /// <param name="e"></param>
    public delegate void StartedEventHandler(object sender, StartedEventArgs e);

    /// <summary>
    /// 任务实时状态 回调义。
    /// </summary>
    /// <param name="sender">task</param>
    /// <param name="e"></param>
    public delegate void StatusUpdatedEventHandler(object sender, StatusUpdatedEventArgs e);

    /// <summary>
    /// ffmpeg进程将要退出时回调。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void CloseProcessEventHandler(object sender, ProcessEventArgs e);

    #endregion

    #region 枚举

    /// <summary>
    /// 任务完成状态。
    /// </summary>
    public enum CompletionStatus
    { 
        /// <summary>
        /// 未知
        /// </summary>
        None,

        /// <summary>
        /// 任务成功完成
        /// </summary>
        Success,

        /// <summary>
        /// 任务失败
        /// </summary>
        Error,

        /// <summary>
        /// 任务被强行停止
        /// </summary>
        Cancelled,

        /// <summary>
        /// 任务时间超时
        /// </summary>
        Timeout
    }

    /// <summary>
    /// ffmpeg流类型
    /// </summary>
    public enum FFmpegStreamType
    {
        /// <summary>
        /// 未知
        /// </summary>
        None,

        /// <summary>
        /// video
        /// </summary>
        Video,

        /// <summary>
        /// audio
        /// </summary>
        Audio
    }

    /// <summary>
    /// ffmepg进程的显示模式
    /// </summary>
    public enum FFmpegDisplayMode
    {
        /// <summary>
        /// 不显示界面。ffmpeg任务将不可见。
        /// </summary>
        None,

        /// <summary>
        /// 直接显示ffmpeg界面
        /// </summary>
        Native,

        /// <summary>
        /// 显示自定义的界面。
        /// </summary>
        Interface,

        /// <summary>
        /// 只显示任务的错误信息。
        /// </summary>
        ErrorOnly
    }

    #endregion

    #region 接口

    /// <summary>
    /// 显示任务的用户界面
    /// </summary>
    public interface IUserInterface
    {
        /// <summary>
        /// 终止任务。
        /// </summary>
        void Stop();

        /// <summary>
        /// 显示任务的界面。
        /// </summary>
        /// <param name="host">用户界面关联的任务</param>
        void DisplayTask(FFmpegProcess host);
    }

    #endregion
}
