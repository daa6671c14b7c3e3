/*
 * Keeps four string settings in one shared instance that is created on the first Instance() call
 * and returned on every later call. The private constructor leaves Instance() as the only way to
 * obtain it. The Obsolete attribute flags every use.
 */
using System;

namespace GalriVia.Model.Storage
{
    [Obsolete("新方法改用 DialogFactory.Skin")]
    public class LogoStorage
    {
        private static LogoStorage _instance;

        public string SystemIconSource
        {
            get; set;
        }
        public string CustomIconSource
        {
            get; set;
        }
        public string TitleBackground
        {
            get; set;
        }

        public string FrameBackground
        {
            get; set;
        }

        private LogoStorage()
        {

        }

        public static LogoStorage Instance()
        {
            if (_instance == null)
            {
                _instance = new LogoStorage();
            }
            return _instance;
        }


    }
}
