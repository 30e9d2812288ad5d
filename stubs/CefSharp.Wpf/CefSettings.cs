// Stand-in for CefSharp.Wpf, the Chromium browser control, which the package registry does not
// serve. It renders no page and runs no script: it only lets the program build and start.

using System.Collections.Generic;

namespace CefSharp.Wpf
{
    public class CefSettings
    {
        /// <summary>
        /// Chromium command-line switches, such as "mute-audio", that Cef.Initialize would pass on.
        /// </summary>
        public List<string> CefCommandLineArgs { get; } = new List<string>();
    }
}
