/*
 * Builds the side menu's entries and their grouped form for binding. The constructor fills Items
 * with a fixed list of MasterPageItem entries, then Sort regroups them by GroupTitle into
 * MenuItemsGrouped. Each entry carries a title, a group heading, an order number, an icon
 * character and the page type to open. EmailName and AppName are looked up fresh on every read.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CalraRa.MenuItems;
using MvvmHelpers;
using CalraRa.Pages;
using CalraRa.Extensions;

namespace CalraRa.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// PopulateMenu assigns a new collection here. MenuItemsGrouped reflects Items only as of
        /// the last Sort, so later edits to Items do not reach the grouped menu by themselves.
        /// </summary>
        public ObservableCollection<MasterPageItem> Items { get; set; }
        /// <summary>
        /// Get-only and never reassigned; Sort swaps its contents in one ReplaceRange call.
        /// </summary>
        public ObservableRangeCollection<Grouping<string, MasterPageItem>> MenuItemsGrouped { get; } = new ObservableRangeCollection<Grouping<string, MasterPageItem>>();


        /// <summary>
        /// Returns the value stored under Settings.EncryptedEmailAddress as it is, with no
        /// conversion here.
        /// </summary>
        public string EmailName { get { return Settings.EncryptedEmailAddress; } }
        public string AppName { get { return Xamarin.Essentials.AppInfo.Name; } }
        /// <summary>
        /// Built without a navigation object. The title is set and the menu is filled during
        /// construction, so both lists are ready before any binding reads them.
        /// </summary>
        public MainViewModel() : base(null)
        {
            Title = "Menu";
            PopulateMenu();
        }
        #region HELPERS
        /// <summary>
        /// Entries are written in ascending OrderID. The values skip 2 and repeat 20, once in the
        /// Account group and once in the General group. The Logout entry targets MainPage like any
        /// other page type.
        /// </summary>
        void PopulateMenu()
        {
            Items = new ObservableCollection<MasterPageItem>
            {

                new MasterPageItem{ Title = "Park Vehicle", GroupTitle = "On Street Parking", OrderID = 1, Icon = "\uf054",  TargetType = typeof(ParkingTabsPage)},
                new MasterPageItem{ Title = "Parking Status", GroupTitle = "On Street Parking", OrderID = 3, Icon = "\uf054",  TargetType = typeof(ParkingStatusPage)},
                new MasterPageItem{ Title = "My Vehicles", GroupTitle = "On Street Parking", OrderID = 4, Icon = "\uf054",  TargetType = typeof(AdditionalVehiclePage)},

                new MasterPageItem{ Title = "Manage", GroupTitle = "Car Park Access", OrderID = 5, Icon = "\uf054",  TargetType = typeof(OffStreetParkingPage)},

                new MasterPageItem{ Title = "Pre Book Location", GroupTitle = "Pre Book Parking", OrderID = 6, Icon = "\uf054",  TargetType = typeof(ReservationMapPage)},
                new MasterPageItem{ Title = "Pre Booking History", GroupTitle = "Pre Book Parking", OrderID = 7, Icon = "\uf054",  TargetType = typeof(ReservationHistoryPage)},

                new MasterPageItem{ Title = "Book Bike Locker", GroupTitle = "Bike Parking", OrderID = 8, Icon = "\uf054",  TargetType = typeof(BikeParkingAreaListPage)},

                new MasterPageItem{ Title = "Transaction History", GroupTitle = "Transaction", OrderID = 9, Icon = "\uf054",  TargetType = typeof(TransactionsPage)},

                new MasterPageItem{ Title = "Order Tag", GroupTitle = "Tolling", OrderID = 10, Icon = "\uf054",  TargetType = typeof(OrderTollTagPage)},
                new MasterPageItem{ Title = "Activate Tag", GroupTitle = "Tolling", OrderID = 11, Icon = "\uf054",  TargetType = typeof(ActivateTollTagPage)},
                new MasterPageItem{ Title = "Order Tag Holder", GroupTitle = "Tolling", OrderID = 12, Icon = "\uf054",  TargetType = typeof(OrderTagHolderPage)},
                new MasterPageItem{ Title = "Manage Tags", GroupTitle = "Tolling", OrderID = 13, Icon = "\uf054",  TargetType = typeof(ManageTollTagsPage)},

                new MasterPageItem{ Title = "Topup", GroupTitle = "Account", OrderID = 14, Icon = "\uf054",  TargetType = typeof(TopupPage)},
                new MasterPageItem{ Title = "Auto Topup Preference", GroupTitle = "Account", OrderID = 15, Icon = "\uf054",  TargetType = typeof(AutoTopupPreferencePage)},
                new MasterPageItem{ Title = "Quick Links", GroupTitle = "Account", OrderID = 16, Icon = "\uf054",  TargetType = typeof(BalancePage)},
                new MasterPageItem{ Title = "Account Details", GroupTitle = "Account", OrderID = 17, Icon = "\uf054",  TargetType = typeof(AccountDetailsPage)},
                new MasterPageItem{ Title = "Account Password", GroupTitle = "Account", OrderID = 18, Icon = "\uf054",  TargetType = typeof(ChangePasswordPage)},
                new MasterPageItem{ Title = "Payment Details", GroupTitle = "Account", OrderID = 19, Icon = "\uf054",  TargetType = typeof(PaymentDetailsPage)},

                new MasterPageItem{ Title = "Unsubscribe", GroupTitle = "Account", OrderID = 20, Icon = "\uf204",  TargetType = typeof(Shared.Pages.UnsubscribePage)},

                new MasterPageItem{ Title = "About", GroupTitle = "General", OrderID = 20, Icon = "\uf05a",  TargetType = typeof(AboutPage)},
                new MasterPageItem{ Title = "App Settings", GroupTitle = "General", OrderID = 21, Icon = "\uf013",  TargetType = typeof(AppSettingsPage)},

                new MasterPageItem{Title = "Logout", GroupTitle = "General", OrderID = 22, Icon = "\uf011", TargetType = typeof(MainPage)},
              
            };

            // Must run after Items is assigned, because the grouping is built from its current
            // contents.
            Sort();
        }
        void Sort()
        {
            // GroupByGroupTitle turns the flat entries into Grouping objects keyed by the group
            // heading string.
            MenuItemsGrouped.ReplaceRange(Items.GroupByGroupTitle());
        }

    }
    #endregion
}
