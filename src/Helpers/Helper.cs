/*
 * Process-wide singleton that passes a page URL from any view model to the subscribers of
 * RefreshTheWebBrowser, plus a static flag set when the app closes for a restart; CallEvent does
 * nothing when no handler is attached.
 */
namespace ZenbeRix.Browser.Helpers
{
    public sealed class Helper
    {
        private Helper() { }

        //Instance variable
        static readonly Helper instance = new Helper();

        public static Helper Instance
        {
            get
            {
                return instance;
            }
        }

        public static bool CloseApplication = false;

        public delegate void RefreshTheWebBrowserHandler(object sender, string url);

        public event RefreshTheWebBrowserHandler RefreshTheWebBrowser;

        public void CallEvent(string url)
        {
            RefreshTheWebBrowser?.Invoke(this, url);
        }
    }
}
