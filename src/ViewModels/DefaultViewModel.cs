/*
 * The home page's view model, which MainViewModel shows when no user is signed in; it only keeps a
 * reference back to the MainViewModel that created it.
 */
using ZenbeRix.Browser.Enumerables;


namespace ZenbeRix.Browser.ViewModels
{
    public class DefaultViewModel : ViewModelBase, IPageViewModel
    {
        public MainViewModel MainViewModel;

        public string Name
        {
            get
            {
                return "Home";
            }
        }

        public DefaultViewModel(MainViewModel mainViewModel)
        {
            this.MainViewModel = mainViewModel;
        }
    }
}
