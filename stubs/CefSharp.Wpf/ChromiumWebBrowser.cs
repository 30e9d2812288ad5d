// Stand-in for CefSharp.Wpf, the Chromium browser control, which the package registry does not
// serve. It renders no page, runs no script and opens no popup, so it never calls its handlers: it
// shows the address that it was asked to load as plain text.

using System;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl
    {
        public IJsDialogHandler JsDialogHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        /// <summary>
        /// May be called from any thread: the address is shown through the control's dispatcher.
        /// </summary>
        public void Load(string url)
        {
            Dispatcher.BeginInvoke(new Action(() => Content = url));
        }
    }
}
