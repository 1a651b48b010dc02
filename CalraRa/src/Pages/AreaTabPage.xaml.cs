/*
 * Builds a tabbed page with a list tab followed by a map tab, and runs the app closure helper each
 * time the page appears. The helper's view model is kept in a field and is not set as the binding
 * context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalraRa.Models.Reservation;
using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaTabPage : TabbedPage
    {
        AppClosureViewModel vm;

        public AreaTabPage()
        {
            InitializeComponent();

            vm = new AppClosureViewModel(Navigation);

            Children.Add(new AreaListPage
            {
                Title = "List",
                IconImageSource = "menu_white.png"
            });

            Children.Add(new AreaMapPage
            {
                Title = "Map",
                IconImageSource = "tabs_map_white.png"
            });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await vm.ShowAppClosureHelper();
        }
    }
}
