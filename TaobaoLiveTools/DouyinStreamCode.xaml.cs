/*
 * WPF user control code-behind whose VIP button opens a modal payment window for this product's
 * plugin id.
 */
using System.Windows;
using System.Windows.Controls;
using GalriVia.Model.Protocol;

namespace TaobaoLiveTools
{
    public partial class DouyinStreamCode : UserControl
    {
        public DouyinStreamCode()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 续费、升级都打开本产品的支付页
        /// </summary>
        private void VipButton_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks this handler until the payment window closes, and the plugin id is
            // passed as a string.
            new PayWindow(PluginsMapping.TaobaoLiveTools.Id.ToString()).ShowDialog();
        }
    }
}
