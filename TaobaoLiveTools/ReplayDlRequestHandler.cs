using System;
using CefSharp;

namespace TaobaoLiveTools
{
    /// <summary>
    /// 主框架打开新页面时清除回放地址；请求回放视频（.m3u8）时记下它的地址
    /// </summary>
    public class ReplayDlRequestHandler : IRequestHandler
    {
        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            if (frame.IsMainFrame)
            {
                // Only a main-frame navigation clears the stored URL, so a new page never keeps
                // the previous page's replay address. Subframe loads leave it as it is.
                ReplayDlInfo.SetReplayDlUrl("");
            }
            // Returning false lets the navigation go ahead.
            return false;
        }

        public CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
        {
            // The query is cut off before the test, so "a.m3u8?t=1" matches. The stored URL keeps
            // its query.
            if (request.Url.Split('?')[0].EndsWith(".m3u8", StringComparison.OrdinalIgnoreCase))
            {
                ReplayDlInfo.SetReplayDlUrl(request.Url);
            }
            return CefReturnValue.Continue;
        }
    }
}
