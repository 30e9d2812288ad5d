/*
 * Root view model: it builds the commands the UI binds to, tracks sign-in state, and swaps the
 * current page between the home view model and a SurfViewModel. RefreshLoginProperties saves the
 * user name to application settings. When a saved name is found at construction, the signed-in
 * state and any saved surf type are restored. Construction also starts two background downloads,
 * one for a news line and one for the latest published version number. ChangeSurfType and
 * LogOffUser stop the current SurfViewModel's background worker before replacing the page.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using ZenbeRix.Browser.Enumerables;
using ZenbeRix.Browser.Helpers;
using ZenbeRix.Browser.Properties;

namespace ZenbeRix.Browser.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for CurrentPageViewModel, the page the window presents.
        /// </summary>
        private IPageViewModel _currentPageViewModel;

        public MainViewModel()
        {
            ChangeSurfTypeCommand = new RelayCommand<SurfTypeEnum>(ChangeSurfType);
            LogInUserCommand = new RelayCommand<object>(LogInUser, Login_CanExecute);
            LogOffUserCommand = new RelayCommand<object>(LogOffUser);
            RegisterNewAccountCommand = new RelayCommand<object>(RegisterNewAccount);
            MaximalizeWindowCommand = new RelayCommand<object>(MaximalizeWindow);
            CloseApplicationCommand = new RelayCommand<object>(CloseApplication);
            AdministrationCommand = new RelayCommand<object>(Administration);
            // A saved name means the last session ended signed in, since sign-off saves null. The
            // state is restored without the login message, and RefreshLoginProperties writes the
            // same name back and notifies the bindings.
            if (!string.IsNullOrEmpty(Settings.Default.UserName))
            {
                UserName = Settings.Default.UserName;
                _isLogged = true;
                RefreshLoginProperties();

                if (Settings.Default["SurfType"] != null)
                {
                    ChangeSurfType(Settings.Default.SurfType);
                }
                 
            }
            else
            {
                CurrentPageViewModel = new DefaultViewModel(this);
            }

            // Both downloads run on thread-pool threads, so the constructor returns without
            // waiting for the network.
            Task.Run(() => LoadNews());

            Task.Run(() => CheckVersion());
        }

        /// <summary>
        /// Runs on a thread-pool thread; the result is the localized News resource, a colon and a
        /// space, then the downloaded text.
        /// </summary>
        private void LoadNews()
        {
            using (WebClient client = new WebClient())
            {
                string news = client.DownloadString("https://www.portal.example/browser/novinky.html");
                // Line ends, '\n' or CRLF, are trimmed at either end.
                News = Resources.News + ": " + news.Trim(new char[] { '\r', '\n' });
            }
        }

        /// <summary>
        /// PropertyChanged is raised only when a different instance is assigned; reassigning the
        /// same page sends no notification.
        /// </summary>
        public IPageViewModel CurrentPageViewModel
        {
            get
            {
                return _currentPageViewModel;
            }
            set
            {
                if (_currentPageViewModel != value)
                {
                    _currentPageViewModel = value;
                    RaisePropertyChanged("CurrentPageViewModel");
                }
            }
        }


        /// <summary>
        /// Plain auto-property without notification; RefreshLoginProperties raises UserName
        /// explicitly.
        /// </summary>
        public string UserName { get; set; }

        public SurfTypeEnum SurfType { get; set; }



        #region button commands

        public RelayCommand<object> LogInUserCommand { get; private set; }
        public RelayCommand<object> LogOffUserCommand { get; private set; }
        public RelayCommand<object> RegisterNewAccountCommand { get; private set; }
        public RelayCommand<object> AdministrationCommand { get; private set; }
        public RelayCommand<object> MaximalizeWindowCommand { get; private set; }
        public RelayCommand<object> CloseApplicationCommand { get; private set; }
        public RelayCommand<SurfTypeEnum> ChangeSurfTypeCommand { get; private set; }
        #endregion

        #region loginVisibilities
        /// <summary>
        /// The two visibilities are always opposite and are re-announced only through
        /// RefreshLoginProperties.
        /// </summary>
        public Visibility VisibleForLoggedUser
        {
            get
            {
                return _isLogged ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility VisibleForNotLoggedUser
        {
            get
            {
                return _isLogged ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Unlike CurrentPageViewModel, this setter notifies on every assignment, even of an
        /// unchanged value.
        /// </summary>
        public string News
        {
            get
            {
                return _news;
            }
            set
            {
                _news = value;
                RaisePropertyChanged("News");
            }
        }

        public bool IsLogged
        {
            get
            {
                return _isLogged;
            }
        }

        #endregion
        private bool _isLogged = false;
        private string _news = "";

        #region metody
        /// <summary>
        /// The flag must be set before Close; otherwise MainWindow's Closing handler cancels the
        /// close and only hides the window. The parameter must be a Window, or the cast throws.
        /// </summary>
        private void CloseApplication(object someParameter)
        {
            Helper.CloseApplication = true;
            ((Window)someParameter).Close();
        }

        private void LogInUser(object someParameter)
        {
            // Signing in only needs a non-empty UserName (see Login_CanExecute).
            // RefreshLoginProperties then saves that name to settings.
            _isLogged = true;
            MessageBox.Show("Byl/a jste přihlášen/a", "Přihlášení", MessageBoxButton.OK);
            RefreshLoginProperties();
        }

        private bool Login_CanExecute(object someParameter)
        {
            return (!string.IsNullOrEmpty(UserName));
        }

        private void LogOffUser(object someParameter)
        {
            if (MessageBox.Show("Opravdu si přejete odhlásit?", "Odhlášení", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // UserName is cleared before RefreshLoginProperties, so null is saved and the
                // next start opens the default page.
                UserName = null;
                // A current SurfViewModel has its worker stopped before the home page replaces it;
                // for any other page the null-conditional call is skipped.
                _isLogged = false;
                (CurrentPageViewModel as SurfViewModel)?.StopBackgroundWorker();
                RefreshLoginProperties();
                CurrentPageViewModel = new DefaultViewModel(this);
            }
        }

        private void RegisterNewAccount(object someParameter)
        {
            System.Diagnostics.Process.Start("https://www.portal.example/registrace");
        }

        private void Administration(object someParameter)
        {
            System.Diagnostics.Process.Start("https://www.portal.example/admin");
        }

        /// <summary>
        /// Brings a hidden or minimized window back. Show undoes Hide, and setting Topmost on and
        /// then off raises the window above others without leaving it pinned there.
        /// </summary>
        private void MaximalizeWindow(object obj)
        {
            ((Window)obj).Show();
            ((Window)obj).WindowState = System.Windows.WindowState.Maximized;
            ((Window)obj).Topmost = true;
            ((Window)obj).Topmost = false;
            ((Window)obj).Focus();
        }

        /// <summary>
        /// A new SurfViewModel is built for the chosen type and current user even when the type is
        /// unchanged; the previous one's worker is stopped first.
        /// </summary>
        private void ChangeSurfType(SurfTypeEnum surfType)
        {
            SurfType = surfType;
            (CurrentPageViewModel as SurfViewModel)?.StopBackgroundWorker();
            CurrentPageViewModel = new SurfViewModel(this, surfType, UserName);
        }

        /// <summary>
        /// Saves the user name, which is null after sign-off, then notifies every login-dependent
        /// property together.
        /// </summary>
        private void RefreshLoginProperties()
        {
            Settings.Default.UserName = UserName;
            Settings.Default.Save();
            RaisePropertyChanged("VisibleForLoggedUser");
            RaisePropertyChanged("VisibleForNotLoggedUser");
            RaisePropertyChanged("UserName");
            RaisePropertyChanged("IsLogged");
        }

        /// <summary>
        /// Version compares dotted numbers part by part, so server text 1.10.0 is newer than a file
        /// version of 1.9.0, although it sorts lower as a string.
        /// </summary>
        private void CheckVersion()
        {
            using (WebClient client = new WebClient())
            {
                string version = client.DownloadString("https://www.portal.example/browser/version.txt");
                Assembly assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                string actualVersion = myFileVersionInfo.FileVersion;
                // The notice shows only when the server's version, trimmed of white space, is newer.
                if(new Version(version.Trim()) > new Version(actualVersion))
                {
                    // CheckVersion runs off the UI thread, so the message box is shown through the
                    // application's dispatcher.
                    Application.Current.Dispatcher.Invoke(() => {
                        MessageBox.Show("Nová verze Zenberixt je k dostání.");
                    });
                }
            }
        }
        #endregion
    }
}
