using System;
using System.ComponentModel;
using System.Windows;

namespace TaobaoLiveTools
{
    /// <summary>
    /// 主窗口：每个页面一个标签页；关闭时在事件总线上发出 "shutdown"
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // This handler never cancels the close; it only posts "shutdown" to the event bus.
            EventBusSingleton.Instance.eventBus.Post("shutdown", TimeSpan.Zero);
        }
    }
}
