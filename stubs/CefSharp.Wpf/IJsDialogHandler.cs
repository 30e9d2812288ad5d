// Stand-in for CefSharp.Wpf, the Chromium browser control, which the package registry does not
// serve. It runs no script, so nothing calls this handler.

namespace CefSharp
{
    public interface IJsDialogHandler
    {
        /// <summary>
        /// Called before a page's alert, confirm or prompt dialog is shown; true suppresses it.
        /// </summary>
        bool OnJSDialog(string originUrl, string messageText);
    }
}
