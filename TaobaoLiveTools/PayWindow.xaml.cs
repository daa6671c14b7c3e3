/*
 * Hosts a CefSharp browser that shows a product purchase page in a borderless window. The
 * constructor picks the store URL from App.EcaVersion and the product id. After each page load,
 * the pay page is restyled with injected scripts. The window closes itself once the browser
 * reaches the store callback address.
 */
using GalriVia;
using CefSharp.Wpf;
using System;
using System.Windows;
using System.Windows.Input;

namespace TaobaoLiveTools
{
    /// <summary>
    /// PayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PayWindow : Window
    {
        string productId;

        public PayWindow(string productId)
        {
            InitializeComponent();
            this.productId = productId;
            // InitializeComponent must run first, because LoadPayPage sets the address on
            // cefBrowser.
            LoadPayPage();
        }

        #region 整个窗口或组件的鼠标事件
        private void TopGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed, so the error is
                // logged instead of crashing the window.
                this.DragMove();
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message, Log.LogType.Error);
            }
        }
        #endregion

        #region 解挂窗口和内嵌网页的事件
        /// <summary>
        /// 顶栏的关闭按钮点击时触发
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 顶栏的缩小按钮点击时触发
        /// </summary>
        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        #endregion

        private void LoadPayPage()
        {
            // Without a product id the browser is never given an address and the window stays
            // blank.
            if (string.IsNullOrEmpty(this.productId))
            {
                return;
            }

            // An empty EcaVersion or the value "standard", compared case-insensitively, selects
            // the plain store-access endpoint. Any other value is sent as agentId together with
            // the productId.
            if (string.IsNullOrEmpty(App.EcaVersion)
                || App.EcaVersion.ToLower() == "standard")// 直接访问商店那边的支付地址，然后拉起支付宝等支付
            {
                cefBrowser.Address = "http://assistant.vendor.example/api/StoreAccess";
            }
            else // 先在活动系统获取支付链接(然后 先访问商店重定向 然后拉起支付宝等支付)
            {
                cefBrowser.Address = "http://assistant.vendor.example/api/store?productId=" + this.productId + "&agentId=" + App.EcaVersion;
            }
        }

        private void CefBrowser_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            // Only pages whose URL contains "store/pay" are adjusted. The scripts remove the
            // content's top margin, hide body scrolling, and hide the version chooser and the
            // fixed header's parent, so the page fits the window.
            if (e.Url != null && e.Url.ToLower().Contains("store/pay"))
            {
                cefBrowser.GetBrowser().MainFrame.ExecuteJavaScriptAsync("document.getElementsByClassName('content')[0].style.marginTop = '0px'", "about:blank");
                cefBrowser.GetBrowser().MainFrame.ExecuteJavaScriptAsync("document.getElementsByTagName('body')[0].style.overflow = 'hidden'", "about:blank");

                cefBrowser.GetBrowser().MainFrame.ExecuteJavaScriptAsync("document.getElementsByClassName('verchoose')[0].style.display='none'", "about:blank");
                cefBrowser.GetBrowser().MainFrame.ExecuteJavaScriptAsync("document.getElementsByClassName('fixedheader')[0].parentElement.style.display='none'", "about:blank");
            }
        }

        private void CefBrowser_LayoutUpdated(object sender, System.EventArgs e)
        {
            // LayoutUpdated fires often, so it works as a repeated check of the address. Both
            // sides are lowercased, making the callback match case-insensitive, and any address
            // containing "redirect" is skipped, so only the final callback page closes the window.
            if (cefBrowser.Address != null && !cefBrowser.Address.ToLower().Contains("redirect") && cefBrowser.Address.ToLower().Contains("/api/StoreCallback".ToLower()))
                Close();
        }
    }
}
