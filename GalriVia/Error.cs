/*
 * Shows error text in a message box built from Encrypt.TEXT pieces and Contact.qqNumber; the
 * exception overload shows nothing unless the static isShowError flag is set, while the string
 * overload always shows.
 */
using System;
using System.Windows.Forms;

namespace GalriVia
{
    public class Error
    {
        public static bool isShowError = false;
        /// <summary>
        /// 弹窗显示错误信息
        /// </summary>
        /// <param name="ex">异常对象</param>
        public static void ShowError(Exception ex)
        {
          if(isShowError)     MessageBox.Show(Encrypt.TEXT("发生错误[3]：") + ex.Message + Encrypt.TEXT("\r\n") + ex.StackTrace + Encrypt.TEXT(" ,如需帮助，请加群") + Contact.qqNumber);
        }
        public static void ShowError(string s)
        {
            MessageBox.Show(Encrypt.TEXT("发生错误[4]：") + s + Encrypt.TEXT(" ,如需帮助，请加群") + Contact.qqNumber);
        }
    }
}
