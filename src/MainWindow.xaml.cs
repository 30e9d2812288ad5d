/*
 * Sets up CefSharp once when the window is built, muting audio unless the saved surf type is
 * Video. Closing and minimizing only hide the window until Helper.CloseApplication has been set.
 */
using CefSharp;
using System;
using System.Windows;
using ZenbeRix.Browser.Helpers;
using ZenbeRix.Browser.Properties;

namespace ZenbeRix.Browser
{
    public partial class MainWindow
    {
        private readonly CefSharp.Wpf.CefSettings settings = new CefSharp.Wpf.CefSettings();
        public MainWindow()
        {
            InitializeComponent();

            // The null-conditional makes a missing SurfType setting count as not Video, so audio
            // is muted then.
            if (Settings.Default["SurfType"]?.ToString() != "Video")
            {
                settings.CefCommandLineArgs.Add("mute-audio");
            }

            CefSharp.Cef.Initialize(settings);
        }

        private void MainWindowElement_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Helper.CloseApplication)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void MainWindowElement_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
                Hide();
        }
    }
}
