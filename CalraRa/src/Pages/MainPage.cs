using System;
using CalraRa.Cells;
using CalraRa.MenuItems;
using CalraRa.ViewModels;
using Xamarin.Forms;

namespace CalraRa.Pages
{
    /// <summary>
    /// The root page after login: the grouped side menu of MainViewModel, and the chosen page as
    /// the detail (Quick Links at first).
    /// </summary>
    public class MainPage : FlyoutPage
    {
        public MainPage()
        {
            var vm = new MainViewModel();

            var menu = new ListView
            {
                IsGroupingEnabled = true,
                ItemsSource = vm.MenuItemsGrouped,
                GroupHeaderTemplate = new DataTemplate(typeof(GroupHeaderViewCell)),
                ItemTemplate = new DataTemplate(typeof(MenuItemCell))
            };
            menu.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem is MasterPageItem item)
                    Open(item);
                menu.SelectedItem = null;
            };

            Flyout = new ContentPage
            {
                Title = vm.Title,
                Content = new StackLayout { Children = { new Label { Text = vm.EmailName, Margin = 10 }, menu } }
            };
            Detail = new CustomNavigationPage(new BalancePage());
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The operator's app closure notice, if there is one, over the app.
            await new AppClosureViewModel(Navigation).ShowAppClosureHelper();
        }

        void Open(MasterPageItem item)
        {
            // The Logout entry names MainPage as its target.
            if (item.TargetType == typeof(MainPage))
            {
                RestService.Shared.Logout();
                return;
            }

            Detail = new CustomNavigationPage((Page)Activator.CreateInstance(item.TargetType));
            IsPresented = false;
        }
    }
}
