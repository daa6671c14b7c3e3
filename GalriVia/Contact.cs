namespace GalriVia
{
    public static class Contact
    {
        /// <summary>
        /// 用户群号，显示在错误提示的“请加群”之后
        /// </summary>
        public static string qqNumber = "";
    }
}
