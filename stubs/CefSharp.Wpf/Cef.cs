// Stand-in for CefSharp.Wpf, the Chromium browser control, which the package registry does not
// serve. It renders no page and runs no script: it only lets the program build and start.

namespace CefSharp
{
    public static class Cef
    {
        /// <summary>
        /// The real control starts Chromium with these settings; the stand-in has nothing to start.
        /// </summary>
        public static void Initialize(Wpf.CefSettings settings)
        {
        }
    }
}
