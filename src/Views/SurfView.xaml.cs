/*
 * Code-behind for the surfing view. It hosts the main CefSharp browser, SurfBrowser, reloads it
 * whenever Helper.Instance raises RefreshTheWebBrowser, and gives it custom dialog and popup
 * handlers. Five star images, H1 to H5, act as a rating control: hovering lights the stars up to
 * the hovered one, leaving resets all five, and a click passes the star's Tag to the
 * SurfViewModel. Advertisement panels are shown or collapsed by width thresholds whenever the
 * control resizes.
 */
using CefSharp;
using CefSharp.Wpf;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using static System.Convert;
using ZenbeRix.Browser.Helpers;
using ZenbeRix.Browser.ViewModels;

namespace ZenbeRix.Browser.Views
{
    /// <summary>
    /// Interaction logic for SurfView.xaml
    /// </summary>
    public partial class SurfView 
    {
        public SurfView()
        {
            InitializeComponent();
            // Any refresh raised through Helper.Instance reloads the main browser SurfBrowser with the
            // given URL.
            Helper.Instance.RefreshTheWebBrowser += Helper_RefreshTheWebBrowser;

            // The dialog and popup handlers are set on SurfBrowser only; the advert browsers keep
            // CefSharp's default handling.
            SurfBrowser.JsDialogHandler = new JsDialogHandler();
            SurfBrowser.LifeSpanHandler = new LifespanHandler();
        }

        /// <summary>
        /// Loads the URL carried by the event into SurfBrowser, replacing the current page.
        /// </summary>
        private void Helper_RefreshTheWebBrowser(object sender, string url)
        {
            SurfBrowser.Load(url);
        }

        /// <summary>
        /// The hovered star's Tag is parsed as an integer n, and stars H1 through Hn get the plus
        /// image. For n = 3, H1 to H3 change while H4 and H5 keep their current image; n of 0 or
        /// less changes nothing. A Tag that is not a number makes ToInt32 throw.
        /// </summary>
        private void ImageH_MouseEnter(object sender, MouseEventArgs e)
        {
            var countH = ToInt32(((Image)sender).Tag.ToString());
            Uri plusRateUri = new Uri("/ZenbeRix.Browser;component/Images/PlusRate.png", UriKind.Relative);
            if (countH >= 1)
                H1.Source = new System.Windows.Media.Imaging.BitmapImage(plusRateUri);
            if (countH >= 2)
                H2.Source = new System.Windows.Media.Imaging.BitmapImage(plusRateUri);
            if (countH >= 3)
                H3.Source = new System.Windows.Media.Imaging.BitmapImage(plusRateUri);
            if (countH >= 4)
                H4.Source = new System.Windows.Media.Imaging.BitmapImage(plusRateUri);
            if (countH >= 5)
                H5.Source = new System.Windows.Media.Imaging.BitmapImage(plusRateUri);
        }

        /// <summary>
        /// Resets all five stars to the minus image, whichever one was left.
        /// </summary>
        private void ImageH_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri minusRateUri = new Uri("/ZenbeRix.Browser;component/Images/MinusRate.png", UriKind.Relative);
            H1.Source = new System.Windows.Media.Imaging.BitmapImage(minusRateUri);
            H2.Source = new System.Windows.Media.Imaging.BitmapImage(minusRateUri);
            H3.Source = new System.Windows.Media.Imaging.BitmapImage(minusRateUri);
            H4.Source = new System.Windows.Media.Imaging.BitmapImage(minusRateUri);
            H5.Source = new System.Windows.Media.Imaging.BitmapImage(minusRateUri);
        }

        /// <summary>
        /// A click on a star rates the page with the star's Tag, 1 to 5, and loads the next one.
        /// </summary>
        private void ImageH_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((SurfViewModel)DataContext).LoadNextWebBestCommand.Execute(((Image)sender).Tag);
        }

        /// <summary>
        /// Widths are in device-independent pixels. At 1770 or wider every advertisement shows;
        /// from 1440 up to below 1770 all show except the manual-surf one; below 1440 all five are
        /// collapsed. For example, at width 1600 the auto, best, pay and video adverts show while
        /// the manual one is hidden.
        /// </summary>
        private void UserControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (e.NewSize.Width >= 1770d)
            {
                AdvertisementManualSurf.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                AdvertisementManualSurf.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (e.NewSize.Width >= 1440d)
            {
                AdvertisementAutoSurf.Visibility = System.Windows.Visibility.Visible;
                AdvertisementBestSurf.Visibility = System.Windows.Visibility.Visible;
                AdvertisementPaySurf.Visibility = System.Windows.Visibility.Visible;
                AdvertisementVideoSurf.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                AdvertisementAutoSurf.Visibility = System.Windows.Visibility.Collapsed;
                AdvertisementBestSurf.Visibility = System.Windows.Visibility.Collapsed;
                AdvertisementPaySurf.Visibility = System.Windows.Visibility.Collapsed;
                AdvertisementVideoSurf.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
