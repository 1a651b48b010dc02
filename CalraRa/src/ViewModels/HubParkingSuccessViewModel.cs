using System.Windows.Input;
using CalraRa.Pages;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class HubParkingSuccessViewModel : ViewModelBase
    {
        public HubParkingSuccessViewModel(INavigation navigation) : base(navigation)
        {
        }

        /// <summary>
        /// Replacing MainPage drops the navigation stack, so the success page can't be reached by
        /// going back.
        /// </summary>
        public ICommand NavigateHomePageCommand => new Command(() => Application.Current.MainPage = new MainPage());
    }
}
