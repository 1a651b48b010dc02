/*
 * Loading is delegated to a fresh OffStreetParkingViewModel, and its tags are copied into
 * TagsCollection in one replace. The title then shows the count.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using CalraRa.Pages;
using CalraRa.Shared.Models.Tolling;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Lists all the user's toll tags with their car park access state, loaded as the car park
    /// access list does.
    /// </summary>
    public class ManageTollTagsViewModel : ViewModelBase
    {
        public ObservableRangeCollection<CustomTollTagView> TagsCollection { get; } = new ObservableRangeCollection<CustomTollTagView>();

        public ICommand GetTagsCommand => new Command(async () => await OnPageLoad());
        public ICommand NavigateOrderTollTagPageCommand => new Command(async () => await Navigation.PushAsync(new OrderTollTagPage()));

        public ManageTollTagsViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Manage Tags";
        }

        public async Task OnPageLoad()
        {
            // A refresh that arrives while a load is running is ignored.
            if (IsBusy)
                return;

            IsBusy = true;
            IsRefreshing = true;

            var offStreetParkingViewModel = new OffStreetParkingViewModel(Navigation);
            await offStreetParkingViewModel.OnPageLoad();
            TagsCollection.ReplaceRange(offStreetParkingViewModel.TagsCollection);

            // For example, three tags give "Manage Tags(3)".
            Title = $"Manage Tags({TagsCollection.Count})";
            IsBusy = false;
            IsRefreshing = false;
        }
    }
}
