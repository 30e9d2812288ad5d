using CefSharp;

namespace ZenbeRix.Browser.Helpers
{
    /// <summary>
    /// Cancels every popup window that a page shown in the surf browser tries to open.
    /// </summary>
    public class LifespanHandler : ILifeSpanHandler
    {
        public bool OnBeforePopup(string targetUrl)
        {
            return true;
        }
    }
}
