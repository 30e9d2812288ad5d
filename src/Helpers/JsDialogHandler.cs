using CefSharp;

namespace ZenbeRix.Browser.Helpers
{
    /// <summary>
    /// Suppresses the JavaScript dialogs of a page shown in the surf browser, so that no alert,
    /// confirm or prompt stops the surf.
    /// </summary>
    public class JsDialogHandler : IJsDialogHandler
    {
        public bool OnJSDialog(string originUrl, string messageText)
        {
            return true;
        }
    }
}
