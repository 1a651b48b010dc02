using System;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class ViewModelBase : BaseViewModel
    {
        protected INavigation Navigation { get; }

        public ViewModelBase(INavigation navigation)
        {
            Navigation = navigation;
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public void CrashError(Exception ex)
        {
            Crashes.TrackError(ex);
            UserDialogs.Instance.Alert("An error has occurred - " + ex.Message);
        }

        public void ShowTimedPopupError(string message)
        {
            // Red toast, shown for 3 seconds.
            UserDialogs.Instance.Toast(new ToastConfig(message)
            {
                Duration = TimeSpan.FromSeconds(3),
                MessageTextColor = System.Drawing.Color.White,
                BackgroundColor = System.Drawing.Color.Red
            });
        }
    }
}
