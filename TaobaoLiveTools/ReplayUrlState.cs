namespace TaobaoLiveTools
{
    /// <summary>
    /// 当前页面是否有可下载的回放视频
    /// </summary>
    public enum ReplayUrlState
    {
        Exsist,
        None
    }
}
