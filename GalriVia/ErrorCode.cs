/*
 * Holds a static table from integer codes to ErrorInfo entries, each pairing a message with a
 * TipType value.
 */
using System.Collections.Generic;

namespace GalriVia
{
    public class ErrorCode
    {
        /// <summary>
        /// Static and shared by the whole process; Dictionary is not thread-safe, so concurrent
        /// writes need outside locking.
        /// </summary>
        public static Dictionary<int, ErrorInfo> dictionary = new Dictionary<int, ErrorInfo>();
        public class ErrorInfo
        {
            #region Public Enumerator
            public enum TipType
            {
                LogOnly = 1,
                DlgOnly = 0x02,
                LogAndDlg = 11,
            }
            #endregion

            #region Public Attributes
            public TipType type;
            public string msg;
            #endregion

            #region Constructor
            public ErrorInfo(TipType type, string msg)
            {
                this.type = type;
                this.msg = msg;
            }
            #endregion
        }
    }
}
