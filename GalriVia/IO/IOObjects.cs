namespace GalriVia.IO
{
    /// <summary>
    /// 目录筛选委托
    /// </summary>
    /// <param name="directory">目录绝对路径</param>
    /// <returns>返回true表示筛选通过，否则筛选不通过</returns>
    public delegate bool DirectoryScreeningHandler(string directory);
}
