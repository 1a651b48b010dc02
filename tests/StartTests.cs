/*
 * Checks which page the app opens with and without a saved login, how the main menu is grouped,
 * and that each menu entry opens its page without logging an error.
 */
using System.Linq;
using CalraRa.Pages;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xunit;
using static CalraRa.Tests.Run;

namespace CalraRa.Tests
{
    public class StartTests
    {
        [Fact]
        public void NoSavedTokenOpensTheLoginPage()
        {
            Assert.IsType<LoginPage>(Start());
            Assert.IsType<CustomNavigationPage>(StandIn.Screen.Application.MainPage);
        }

        [Fact]
        public void SavedTokenOpensMainPageWithTheGroupedMenu()
        {
            LoggedIn();
            // keepPreferences keeps the login that LoggedIn saved, so the app starts on MainPage
            // with the quick links page.
            Start(keepPreferences: true);
            var main = Assert.IsType<MainPage>(StandIn.Screen.Application.MainPage);
            PageOf<BalancePage>();
            var menu = new MainViewModel().MenuItemsGrouped;
            Assert.Equal(new[] { "On Street Parking", "Car Park Access", "Pre Book Parking", "Bike Parking", "Transaction", "Tolling", "Account", "General" },
                menu.Select(g => g.Key));
            Assert.Equal(new[] { "About", "App Settings", "Logout" }, menu.Last().Select(i => i.Title));
        }

        [Fact]
        public void EachMenuEntryOpensItsPage()
        {
            LoggedIn();
            // Logout is left out. Every other item must open a page of its TargetType.
            foreach (var item in new MainViewModel().Items.Where(i => i.Title != "Logout"))
            {
                var page = Menu(item.Title);
                Assert.IsType(item.TargetType, page);
                // The error log is checked after each entry, so the test stops at the first entry
                // after which an error appears.
                Assert.Empty(StandIn.AppCenterLog.Errors);
            }
        }
    }
}
