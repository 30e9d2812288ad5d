// Stand-in for CefSharp.Wpf, the Chromium browser control, which the package registry does not
// serve. It opens no popup, so nothing calls this handler.

namespace CefSharp
{
    public interface ILifeSpanHandler
    {
        /// <summary>
        /// Called before a page opens a popup window at targetUrl; true cancels the popup.
        /// </summary>
        bool OnBeforePopup(string targetUrl);
    }
}
