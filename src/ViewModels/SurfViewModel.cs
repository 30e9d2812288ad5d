/*
 * Drives one surf session. The constructor records the chosen mode in user settings, restarts the
 * whole application when the mode switches into or out of Video, builds the API address and starts
 * a background worker. The worker ticks once a second while playing, lowering CountDown, and in
 * Auto and Video modes it calls LoadData when the count reaches zero. LoadData fetches the next
 * page description, parses it with ZenberixtDataClass, stores the URL, countdown and credit, and
 * passes the URL to Helper's event so the browser can navigate. The commands pause the session,
 * open external pages, or trigger a load by hand in the manual modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using ZenbeRix.Browser.Enumerables;
using ZenbeRix.Browser.Helpers;
using Application = System.Windows.Application;

namespace ZenbeRix.Browser.ViewModels
{
    public class SurfViewModel : ViewModelBase, IPageViewModel
    {
        public string Name => "Surf";

        #region Public Properties

        public MainViewModel MainViewModel;
        public RelayCommand<object> PlayCommand { get; set; }
        public RelayCommand<object> PauseCommand { get; set; }
        public RelayCommand<object> OpenNewWindowCommand { get; set; }
        public RelayCommand<object> OpenNewWindowClearUrlCommand { get; set; }
        public RelayCommand<object> ReportCommand { get; set; }

        public RelayCommand<object> AdministrationCommand { get; set; }

        public RelayCommand<object> LoadNextWebCommand { get; set; }
        public RelayCommand<object> LoadNextWebBestCommand { get; set; }

        public string Url { get; set; }

        public string CleanUrl
        {
            get
            {
                if (Url?.IndexOf("url=", StringComparison.Ordinal) == -1) return Url;
                return Url?.Substring(Url.IndexOf("url=", StringComparison.Ordinal) + 4, Url.Length - Url.IndexOf("url=", StringComparison.Ordinal) - 4);
            }
        }

        public int CountDown { get; set; }

        public Visibility CountDownManual
        {
            get
            {
                // Shows the manual controls only once the countdown has run out.
                return CountDown == 0 ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public Visibility AutoSurfVisible
        {
            get
            {
                return _surfType == SurfTypeEnum.Auto ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ManualSurfVisible
        {
            get
            {
                return _surfType == SurfTypeEnum.Manual ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility BestSurfVisible
        {
            get
            {
                return _surfType == SurfTypeEnum.Best ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility PaySurfVisible
        {
            get
            {
                return _surfType == SurfTypeEnum.Pay ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility VideoSurfVisible
        {
            get
            {
                return _surfType == SurfTypeEnum.Video ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string Credit { get; set; }
        public string Comment { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Public fields used by LoadData: apiUrl is fixed in the constructor, and agent is
        /// overwritten on each successful load.
        /// </summary>
        public string apiUrl = null;
        public string agent = null;
        /// <summary>
        /// Cleared only by LoadData after a non-empty response has been parsed.
        /// </summary>
        private bool firstStart = true;
        /// <summary>
        /// Set by StopBackgroundWorker and read by the worker at the top of each iteration.
        /// </summary>
        private bool stop = false;
        private readonly SurfTypeEnum _surfType;
        private readonly string _userName;
        /// <summary>
        /// Read by the worker on each tick; while false, the countdown and automatic loading are
        /// frozen.
        /// </summary>
        private bool isPlaying = false;
        /// <summary>
        /// Rating for the current page in Best mode; it stays -1 until LoadNextWebBest sets one.
        /// </summary>
        private int znamka = -1;
        private BackgroundWorker backgroundWorker;
        #endregion

        #region Constructor

        public SurfViewModel(MainViewModel mainViewModel, SurfTypeEnum surfType, string userName)
        {
            PlayCommand = new RelayCommand<object>(Play);
            PauseCommand = new RelayCommand<object>(Pause);
            OpenNewWindowCommand = new RelayCommand<object>(OpenNewPage);
            OpenNewWindowClearUrlCommand = new RelayCommand<object>(OpenNewPageClear);
            AdministrationCommand = new RelayCommand<object>(Administration);
            ReportCommand = new RelayCommand<object>(Report);
            LoadNextWebCommand = new RelayCommand<object>(LoadNextWeb);
            LoadNextWebBestCommand = new RelayCommand<object>(LoadNextWebBest);

            // The previous mode is read before the new one is saved, so that a switch into or out
            // of Video can be detected.
            SurfTypeEnum? previousSurfType = (SurfTypeEnum?)Properties.Settings.Default["SurfType"];
            Properties.Settings.Default.SurfType = surfType;
            Properties.Settings.Default.Save();
            // Only a change that crosses the Video boundary triggers a restart: Auto to Manual
            // does not, Auto to Video does, and so does choosing Video with no stored value. A new
            // copy of the app's own executable is started and this one is shut down.
            if (previousSurfType == SurfTypeEnum.Video && surfType != SurfTypeEnum.Video || previousSurfType != SurfTypeEnum.Video && surfType == SurfTypeEnum.Video)
            {
                Helpers.Helper.CloseApplication = true;
                System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                Application.Current.Shutdown();
            }

            MainViewModel = mainViewModel;
            _surfType = surfType;
            _userName = userName;
            // Starting at 2 means the worker reaches zero on its second tick, so Auto and Video
            // load the first page about one second after start.
            CountDown = 2;
            isPlaying = true;
            apiUrl = ConvertSurfTypeToUrl.CreateUrlForSurfType(_surfType, _userName);

            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorker_DoWork;

            // DoWork runs on a thread-pool thread, so LoadData and the property notifications it
            // raises run there as well.
            backgroundWorker.RunWorkerAsync();
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // Checked before every tick, so after StopBackgroundWorker the loop exits within
                // about one second.
                if (stop) return;
                try
                {
                    if (isPlaying)
                    {
                        if (CountDown > 0)
                        {
                            CountDown--;
                        }

                        RaisePropertyChanged("CountDown");
                        RaisePropertyChanged("CountDownManual");

                        // Only Auto and Video load on their own; the other modes wait at zero for
                        // LoadNextWeb or LoadNextWebBest. The next count comes from the server, so
                        // "time 20" gives about 20 ticks before the next automatic load.
                        if (CountDown == 0 && (_surfType == SurfTypeEnum.Auto || _surfType == SurfTypeEnum.Video))
                        {
                            LoadData();
                        }
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        public void StopBackgroundWorker()
        {
            stop = true;
            backgroundWorker.Dispose();
        }

        #endregion

        #region Private Methods



        private static readonly object LogFileMutex = new object();

        private static void WriteDataToTheLogFile(List<string> data, string path)
        {
            // One static lock serialises appends from all instances to the file.
            lock (LogFileMutex)
            {
                File.AppendAllLines(path, data);
            }
        }

        private void Administration(object someParameter)
        {
            // Opening an outside page pauses surfing, and Play must be called to resume the
            // countdown; OpenNewPage and Report behave the same way.
            isPlaying = false;
            System.Diagnostics.Process.Start("https://www.traffic-exchange.example/administrace");
        }

        private void OpenNewPage(object someParameter)
        {
            isPlaying = false;
            System.Diagnostics.Process.Start("https://www.traffic-exchange.example/browser/redir?name=" + System.Web.HttpUtility.UrlEncode(_userName) + "&surf=" + (int)_surfType);
        }

        private void OpenNewPageClear(object someParameter)
        {
            isPlaying = false;
            // Only an absolute http or https address taken from CleanUrl is opened; anything else
            // is ignored.
            if (!string.IsNullOrEmpty(CleanUrl)
                && Uri.TryCreate(CleanUrl, UriKind.Absolute, out Uri cleanUri)
                && (cleanUri.Scheme == Uri.UriSchemeHttp || cleanUri.Scheme == Uri.UriSchemeHttps))
                System.Diagnostics.Process.Start(cleanUri.AbsoluteUri);
        }

        private void LoadNextWeb(object someParameter)
        {
            // Pay mode can skip to the next page at any time; the other modes can only do so after
            // the countdown ends.
            if (CountDown <= 0 || _surfType == SurfTypeEnum.Pay)
            {
                LoadData();
            }
        }

        private void LoadNextWebBest(object someParameter)
        {
            // Best mode can rate and move on at any time; the other modes must wait for the
            // countdown.
            if (CountDown <= 0 || _surfType == SurfTypeEnum.Best)
            {
                // The command parameter is the rating: "4" becomes 4, and null becomes 0.
                znamka = Convert.ToInt32(someParameter);
                LoadData();
            }
        }

        private void Report(object someParameter)
        {
            isPlaying = false;
            System.Diagnostics.Process.Start("https://www.traffic-exchange.example/browser/report?name=" + System.Web.HttpUtility.UrlEncode(_userName) + "&surf=" + (int)_surfType);
        }

        public void Pause(object obj)
        {
            // Pause and Play only flip the flag the worker reads; the countdown value is kept, so
            // Play resumes from where it stopped.
            if (isPlaying)
            {
                isPlaying = false;
            }
        }

        public void Play(object obj)
        {
            if (!isPlaying)
            {
                isPlaying = true;
            }
        }

        
        private void LoadData()
        {
            // With no address there is nothing to request.
            if (string.IsNullOrEmpty(apiUrl)) return;
            // Each request carries the base address and at most the one rating being given.
            var requestUrl = apiUrl;
            if (!firstStart && _surfType == SurfTypeEnum.Best)
            {
                // The typed comment is URL-encoded and sent with the rating, then cleared, and its
                // binding is refreshed.
                requestUrl += $"&znamka={znamka}&komentar={System.Web.HttpUtility.UrlEncode(Comment)}";
                Comment = string.Empty;
                RaisePropertyChanged("Comment");
            }

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                using (var response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        using (var sr = new StreamReader(stream))
                        {
                            var data = sr.ReadToEnd();
                            // An empty body leaves every displayed value unchanged.
                            if (string.IsNullOrEmpty(data)) return;

                            ZenberixtDataClass zenberixtDataModel = ZenberixtDataClass.CreateClass(data);
                            Url = zenberixtDataModel.Url;
                            // The server's time value restarts the countdown; if it is missing,
                            // CountDown becomes 0.
                            CountDown = zenberixtDataModel.CountDown;
                            // Formatted with two decimals in the current culture, so 12.5 becomes
                            // "12.50" under en-US.
                            Credit = zenberixtDataModel.Credit.ToString("N2");
                            agent = zenberixtDataModel.Agent;
                            // Subscribers receive the new URL before the Url property notification
                            // below is raised.
                            Helpers.Helper.Instance.CallEvent(Url);
                            // A page is shown now, so the next best-surf load rates it.
                            firstStart = false;
                            RaisePropertyChanged("Url");
                            RaisePropertyChanged("CleanUrl");
                            RaisePropertyChanged("Credit");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
