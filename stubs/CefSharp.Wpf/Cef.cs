// Stand-in for CefSharp (the Chromium browser control for WPF), which the package registry does not
// serve for net48. There is no renderer: the browser control tells its request handler of each
// navigation and raises FrameLoadEnd with the address; scripts have no page to run in.
using System;

namespace CefSharp
{
    public class CefSettings
    {
        public bool PersistUserPreferences { get; set; }

        public bool WindowlessRenderingEnabled { get; set; }

        public string CachePath { get; set; }

        public void SetOffScreenRenderingBestPerformanceArgs()
        {
        }
    }

    public static class Cef
    {
        public static bool Initialize(CefSettings settings)
        {
            return true;
        }
    }

    public enum CefReturnValue
    {
        Cancel,
        Continue
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IFrame
    {
        bool IsMainFrame { get; }

        void ExecuteJavaScriptAsync(string code, string scriptUrl);
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
    }

    public interface IWebBrowser
    {
        string Address { get; }
    }

    /// <summary>
    /// OnBeforeBrowse is asked before a navigation (true cancels it); OnBeforeResourceLoad before
    /// each resource that a page requests.
    /// </summary>
    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);

        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(string url)
        {
            this.Url = url;
        }

        public string Url { get; private set; }
    }
}
