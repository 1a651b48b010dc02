using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkingTabsPage : Xamarin.Forms.TabbedPage
    {

        public ParkingTabsPage()
        {
            InitializeComponent();

            // Add order sets tab order; the App Settings choice "Parking - Default To Map" picks the
            // tab selected when the page opens.
            Children.Add(new ZoneMapPage()
            {
                Title = "Normal",
                IconImageSource = "tabs_map_white.png"
            });

            Children.Add(new CityListPage()
            {
                Title = "Roaming",
                IconImageSource = "menu_white.png"
            });

            CurrentPage = Settings.ShowMap ? Children[0] : Children[1];
        }
    }
}
