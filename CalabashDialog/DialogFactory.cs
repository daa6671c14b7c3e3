using System;
using System.Windows;

namespace Calabash.Dialog
{
    public static class DialogFactory
    {
        /// <summary>
        /// 创建指定类型的对话框
        /// </summary>
        public static Window CreateDialog(Type type)
        {
            return Activator.CreateInstance(type) as Window;
        }
    }
}
