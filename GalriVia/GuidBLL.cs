using System;

namespace GalriVia
{
    public static class GuidBLL
    {
        /// <summary>
        /// 32 位十六进制字符的 GUID，不含连字符
        /// </summary>
        public static string GetGuidLetters()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
