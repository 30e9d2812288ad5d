/*
 * Sets the installed operating-system UI culture as the culture and UI culture of the startup
 * thread, and as the default for threads created later.
 */
using System.Globalization;
using System.Threading;
using System.Windows;

namespace ZenbeRix.Browser
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var culture = CultureInfo.InstalledUICulture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
