// Stand-in for CefSharp.Wpf's ChromiumWebBrowser (see Cef.cs): no renderer, only the navigation
// events that its callers use.
using System;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private class Request : IRequest
        {
            public string Url { get; set; }
        }

        private class Frame : IFrame, IBrowser
        {
            public bool IsMainFrame
            {
                // In this stub every frame is the main frame, unlike CefSharp, where only the top
                // frame is.
                get { return true; }
            }

            public IFrame MainFrame
            {
                get { return this; }
            }

            /// <summary>
            /// This stub does nothing here, whereas CefSharp runs the script in the frame.
            /// </summary>
            public void ExecuteJavaScriptAsync(string code, string scriptUrl)
            {
            }
        }

        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            "Address", typeof(string), typeof(ChromiumWebBrowser),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAddressChanged));

        private readonly Frame frame = new Frame();

        public string Address
        {
            get { return (string)this.GetValue(AddressProperty); }
            set { this.SetValue(AddressProperty, value); }
        }

        public IRequestHandler RequestHandler { get; set; }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public IBrowser GetBrowser()
        {
            return this.frame;
        }

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChromiumWebBrowser)d).Navigate((string)e.NewValue);
        }

        private void Navigate(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return;
            }
            Request request = new Request { Url = address };
            if (this.RequestHandler != null)
            {
                if (this.RequestHandler.OnBeforeBrowse(this, this.frame, this.frame, request, false, false))
                {
                    return;
                }
                this.RequestHandler.OnBeforeResourceLoad(this, this.frame, this.frame, request);
            }
            this.FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(address));
        }
    }
}
