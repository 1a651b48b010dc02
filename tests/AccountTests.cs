/*
 * Drives the app's account screens end to end against a server whose data is read only under the
 * lock Server.Sync. Each test starts from a registered or logged-in user made with the static Run
 * helpers, then acts on page view models and named controls, mostly through Tap, OnMain and Menu.
 * It checks two sides: what the screen shows (alerts, toasts, status pages, the current page) and
 * what the server recorded. Loading, saving and uploads finish after the tap returns, so such
 * results are awaited with Until rather than asserted at once.
 */
using System.Linq;
using Android.OS;
using CalraRa.Droid;
using CalraRa.Pages;
using CalraRa.Shared.Pages;
using CalraRa.Shared.ViewModels;
using CalraRa.Shared.ViewModels.Unsubscribe;
using CalraRa.ViewModels;
using Firebase.Messaging;
using Xamarin.Forms;
using Xunit;
using static CalraRa.Tests.Run;

namespace CalraRa.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Runs f on the user found by e-mail while Server.Sync is held, so the read cannot
        /// interleave with other code that changes the server's data under that lock.
        /// </summary>
        static T OnServer<T>(string email, System.Func<CalraRaApi.User, T> f)
        {
            lock (Server.Sync)
                return f(Server.FindByEmail(email));
        }

        /// <summary>
        /// The Entry is found by its x:Name and changed on the main thread; a name that is missing
        /// or not an Entry makes this throw.
        /// </summary>
        static void Type(Page page, string name, string text) => OnMain(() => ((Entry)page.FindByName(name)).Text = text);

        /// <summary>
        /// Sets the fields on the view model rather than on the Entry controls and taps Login,
        /// leaving the outcome to the caller. The view model is returned so the caller can change a
        /// field and tap again.
        /// </summary>
        static LoginViewModel LoginWith(string email, string password)
        {
            var login = ViewModel<LoginViewModel>(PageOf<LoginPage>());
            login.Email = email;
            login.Password = password;
            Tap(login.LoginCommand);
            return login;
        }

        [Fact]
        public void LoginSendsTheWaitingPushTokenAndLogoutClearsTheTokens()
        {
            var email = Register();
            // The token arrives before any login, and the assertion that follows shows it is only
            // flagged as waiting.
            new MyFirebaseMessagingService().OnNewToken("push-while-logged-out");
            Assert.True(Settings.PushTokenNeedsUpdating);

            Login(email);
            Assert.NotEqual("", Settings.UserAuthenticationToken);
            // The waiting token goes up after the login completes, so the server is polled until
            // it holds that token. Only then is the flag checked as cleared.
            Until(() => OnServer(email, u => u.PushToken) == "push-while-logged-out", "the waiting push token");
            Assert.False(Settings.PushTokenNeedsUpdating);

            // Logging out empties both stored tokens but keeps the e-mail filled in on the login
            // page.
            Menu("Logout");
            PageOf<LoginPage>();
            Assert.Equal("", Settings.UserAuthenticationToken);
            Assert.Equal("", Settings.ManagementUserTokenClass);
            Assert.Equal(email, ViewModel<LoginViewModel>().Email);
        }

        [Fact]
        public void LoginShowsTheRefusalAndSendsNothingForAnEmptyField()
        {
            var email = Register();
            var login = LoginWith(email, "wrong");
            Assert.Equal("Invalid e-mail or password.", Alert(1));

            // Each empty field is refused before the server is asked. No authentication token
            // appears afterwards.
            login.Email = "";
            Tap(login.LoginCommand);
            login.Email = email;
            login.Password = "";
            Tap(login.LoginCommand);
            // The toasts show up after the taps return, so the test waits for both. It then checks
            // their order: the e-mail message first, the password message second.
            Until(() => StandIn.Dialogs.Toasts.Count == 2);
            Assert.Equal(new[] { "email is required", "password is required" }, StandIn.Dialogs.Toasts);
            Assert.Equal(2, StandIn.Dialogs.Alerts.Count);
            Assert.Equal("", Settings.UserAuthenticationToken);
        }

        [Fact]
        public void RegistrationShowsTheTermsRefusesWithoutThemAndTheAccountLogsIn()
        {
            Start();
            Tap(ViewModel<LoginViewModel>(PageOf<LoginPage>()).RegisterCommand);
            var register = ViewModel<RegisterViewModel>(PageOf<RegisterPage>());
            Tap(register.TermsAndConditionsCommand);
            var terms = PageOf<TermsAndConditionsPage>();
            // The terms page must show exactly the HTML the server holds as the registration
            // terms.
            Assert.Equal(Server.Data.registerTerms, ((HtmlWebViewSource)((WebView)terms.FindByName("Browser")).Source).Html);
            // Closing the modal terms page returns to the register page, where the view model kept
            // earlier is still in use.
            terms.Navigation.PopModalAsync();

            // A fresh GUID in the address keeps this registration from clashing with accounts
            // already on the server.
            var email = $"new.{System.Guid.NewGuid():N}@mail.example";
            register.ContactDetails.firstName = "Bea";
            register.ContactDetails.email = email;
            register.Password = "Pass|word1";
            // The server check further down expects "12D 999" for this input: the trailing space
            // is dropped and the letter upper-cased.
            register.VehicleRegistration = "12d 999 ";
            register.ReferralCode = "FRIEND";
            Tap(register.RegisterCommand);
            // Without AgreeTerms the command only alerts, and the screen stays on the register
            // page.
            Assert.Equal("Please agree to the terms and conditions.", Alert());
            Assert.IsType<RegisterPage>(StandIn.Screen.Page);

            register.AgreeTerms = true;
            Tap(register.RegisterCommand);
            PageOf<LoginPage>();
            Assert.Equal("Your account has been created, please log in.", Alert(1));
            // One tuple compares the three stored fields at once, so any single mismatch fails the
            // assertion.
            Assert.Equal(("Bea", "12D 999", "FRIEND"), OnServer(email, u => (u.ContactDetails.firstName, u.Vrn, u.ReferralCode)));
            Login(email, "Pass|word1");
        }

        [Fact]
        public void ForgotPasswordSendsTheResetForAKnownEmailOnly()
        {
            var email = Register();
            Tap(ViewModel<LoginViewModel>(PageOf<LoginPage>()).ForgotPasswordCommand);
            var forgot = ViewModel<ForgotPasswordViewModel>(PageOf<ForgotPasswordPage>());
            forgot.Email = "nobody@mail.example";
            Tap(forgot.ResetEmailCommand);
            // An unknown address gets a refusal alert, and no navigation happens.
            Assert.Equal("No account was found for this e-mail address.", Alert(1));

            forgot.Email = email;
            Tap(forgot.ResetEmailCommand);
            Assert.Equal("A password reset e-mail has been sent to " + email + ".", Alert(2));
            PageOf<LoginPage>();
            // The recorded resets are server data too, so they are read under the same lock.
            lock (Server.Sync)
                Assert.Contains(Server.PasswordResets, r => r.email == email);
        }

        [Fact]
        public void AccountDetailsAreReadChangedAndSaved()
        {
            var email = Register();
            // The second account supplies an e-mail that is already taken, for the clash check
            // below.
            var other = Register();
            Login(email);
            var vm = ViewModel<AccountDetailsViewModel>(Menu("Account Details"));
            // The details load after the page opens, so the test waits for the expected name and
            // payment type.
            Until(() => vm.ContactDetails.firstName == "Ann" && vm.PaymentType == "Account Credit", "the details");
            Assert.False(vm.AcceptsMarketing);

            vm.ContactDetails.email = other;
            Tap(vm.UpdateAccountDetailsCommand);
            // Saving with another account's e-mail is refused, and the page stays open for a
            // retry.
            Assert.Equal("Another account uses this e-mail address.", Alert(1));

            vm.ContactDetails.email = email;
            vm.ContactDetails.mobile = "0871234567";
            vm.AcceptsMarketing = true;
            Tap(vm.UpdateAccountDetailsCommand);
            Assert.Equal("Your details have been updated.", StatusText(PageOf<StatusPage>()));

            // The page is reopened from the menu and checked again, so the wait shows the mobile
            // number and marketing choice came back after saving.
            vm = ViewModel<AccountDetailsViewModel>(Menu("Account Details"));
            Until(() => vm.ContactDetails.mobile == "0871234567" && vm.AcceptsMarketing, "the saved details");
        }

        [Fact]
        public void ChangedPasswordReplacesTheOldOne()
        {
            var email = LoggedIn();
            var page = Menu("Account Password");
            // The password fields are filled through their named Entry controls, not through view
            // model properties.
            Type(page, "txtCurrentPassword", "wrong");
            Type(page, "txtNewPassword", "New|pass2");
            Type(page, "txtConfirmPassword", "New|pass2");
            Tap(ViewModel<EditPasswordViewModel>(page).UpdateCommand);
            Assert.Equal("Your current password is incorrect.", Alert(1));

            // Only the current password is retyped; the new and confirm fields keep what was set
            // above.
            Type(page, "txtCurrentPassword", "Secret|123");
            Tap(ViewModel<EditPasswordViewModel>(page).UpdateCommand);
            Assert.Equal("Your password has been changed.", StatusText(PageOf<StatusPage>()));

            Menu("Logout");
            // After the change the old password must be refused at login.
            LoginWith(email, "Secret|123");
            Assert.Equal("Invalid e-mail or password.", Alert(2));
            Login(email, "New|pass2");
        }

        [Fact]
        public void PrimaryRegistrationIsReadIntoMyVehicles()
        {
            LoggedIn();
            var vehicles = ViewModel<AdditionalVehicleVM>(Menu("My Vehicles"));
            // The account's own registration is expected in the vehicle list as the entry whose
            // friendID is -1.
            Until(() => vehicles.vehicleList.Any(v => v.friendID == -1 && v.vrn == "191D12345"), "the primary vehicle");
        }

        [Fact]
        public void AppClosureNoticeShowsOverTheAppOnlyWhenTheOperatorSetsOne()
        {
            LoggedIn();
            PageOf<BalancePage>();
            try
            {
                // A closure note is set on the server for this test only. The finally block clears
                // it so later tests start without the notice.
                lock (Server.Sync)
                    Server.Data.appClosure = new CalraRaApi.ClosureNote { title = "Closing soon", message = "The app closes on Friday.", buttonText = "More", buttonLink = "https://info.example/closing" };
                // Restarting with the preferences kept reopens the app still logged in, which is
                // when the notice is expected over the app.
                Start(keepPreferences: true);
                var notice = ViewModel<AppClosureViewModel>(PageOf<AppClosurePage>());
                Assert.Equal("The app closes on Friday.", notice.ClosureInfo.message);
                // Continuing past the notice must land on the balance page, as a plain start does.
                Tap(notice.ContinueToAppCommand);
                PageOf<BalancePage>();
            }
            finally
            {
                lock (Server.Sync)
                    Server.Data.appClosure = null;
            }
        }

        [Fact]
        public void UnsubscribeClosesTheAccount()
        {
            var email = LoggedIn();
            var vm = ViewModel<UnsubscribeViewModel>(Menu("Unsubscribe"));
            Tap(vm.TermsAndConditionsCommand);
            PageOf<TermsAndConditionsPage>().Navigation.PopModalAsync();
            vm.UnsubscribeAccount = vm.AgreeTerms = true;
            vm.Email = vm.ConfirmEmail = "someone.else@mail.example";
            // The queued true answers the confirm dialog the unsubscribe command shows. Each
            // attempt needs its own answer.
            StandIn.Dialogs.ConfirmAnswers.Enqueue(true);
            Tap(vm.UnsubscribeCommand);
            // The addresses match each other but not the account's, so closing is refused.
            Assert.Equal("The e-mail address does not match this account.", Alert(1));

            // The upper-cased address is accepted, so the comparison with the account's e-mail
            // ignores case.
            vm.Email = vm.ConfirmEmail = email.ToUpperInvariant();
            StandIn.Dialogs.ConfirmAnswers.Enqueue(true);
            Tap(vm.UnsubscribeCommand);
            Assert.Equal("Your account has been closed.", StatusText(PageOf<StatusPage>()));

            // After a fresh start the closed account's credentials must no longer log in.
            Start();
            LoginWith(email, "Secret|123");
            Assert.Equal("Invalid e-mail or password.", Alert());
        }

        [Fact]
        public void OpeningAnAnnouncementMarksItAndLowersTheUnreadCount()
        {
            var email = LoggedIn();
            var quick = ViewModel<BalanceViewModel>(PageOf<BalancePage>());
            // The seeded announcements start with three unread.
            Until(() => quick.AnnouncementCountMsg == "(3) Unread Announcements", "the unread count");

            Tap(quick.AnnouncementCommand);
            var page = PageOf<AnnouncementPage>();
            var list = (ListView)page.FindByName("lvAnnouncements");
            var vm = ViewModel<AnnouncementViewModel>(page);
            Until(() => vm.Title == "Announcements (3)", "the list");
            // The list is expected newest first by recordID.
            Assert.Equal(new[] { 3, 2, 1 }, vm.Announcements.Select(a => a.recordID));
            // The template selector must pick the unopened cell for announcement 2 before it is
            // opened.
            Assert.IsType<Cells.AnnouncementUnOpenedTemplate>(((DataTemplateSelector)list.ItemTemplate).SelectTemplate(vm.Announcements[1], list).CreateContent());

            // Selecting an item on the main thread opens its detail page.
            OnMain(() => list.SelectedItem = vm.Announcements[1]);
            var detail = PageOf<AnnouncementDetailPage>();
            Assert.Equal("New payment options", ViewModel<AnnouncementViewModel>(detail).Announcement.title);
            // Opening the detail marks announcement 2 as opened on the server.
            Until(() => OnServer(email, u => u.OpenedAnnouncements.Contains(2)), "the opened mark");

            detail.Navigation.PopAsync();
            // Going back reloads the list, and announcement 2 now has opened set, so the selector
            // switches to the opened cell.
            Until(() => vm.Announcements.Count == 3 && vm.Announcements[1].opened, "the reloaded list");
            Assert.IsType<Cells.AnnouncementOpenedTemplate>(((DataTemplateSelector)list.ItemTemplate).SelectTemplate(vm.Announcements[1], list).CreateContent());
            page.Navigation.PopAsync();
            // Returning to the balance page recounts the unread announcements: 3 minus the one
            // opened gives 2.
            Until(() => quick.AnnouncementCountMsg == "(2) Unread Announcements", "the lower unread count");
        }

        [Fact]
        public void QuickLinksOpenEachShortcutAndShowTheBalance()
        {
            var email = LoggedIn();
            var page = PageOf<BalancePage>();
            var quick = ViewModel<BalanceViewModel>(page);
            // Each shortcut command is paired with the page type it must push onto the
            // NavigationPage that holds the balance page.
            var shortcuts = new (System.Windows.Input.ICommand, System.Type)[]
            {
                (quick.ParkVehicleCommand, typeof(ParkingTabsPage)), (quick.OffStreetParkingCommand, typeof(OffStreetParkingPage)),
                (quick.PreBookParkingCommand, typeof(ReservationMapPage)), (quick.NavigateBikeParkingCommand, typeof(BikeParkingAreaListPage)),
                (quick.ParkingStatusCommand, typeof(ParkingStatusPage)), (quick.NavigateTollTagCommand, typeof(ManageTollTagsPage)),
                (quick.NavigateTopupCommand, typeof(TopupPage)), (quick.AnnouncementCommand, typeof(AnnouncementPage))
            };
            foreach (var (command, type) in shortcuts)
            {
                Tap(command);
                Until(() => type.IsInstanceOfType(((NavigationPage)page.Parent).CurrentPage), type.Name);
                // Popping to the root after each check makes every shortcut start from the balance
                // page.
                page.Navigation.PopToRootAsync();
            }

            // A 12.5 top-up on the server must show in the title as €12.50 once Quick Links is
            // reopened.
            lock (Server.Sync)
                Server.AddTransaction(Server.FindByEmail(email), 12.5m, 0, "Top up");
            quick = ViewModel<BalanceViewModel>(Menu("Quick Links"));
            Until(() => quick.Title == "Quick Links(€12.50)" && quick.AnnouncementCountMsg == "(3) Unread Announcements", "the balance");
        }

        [Fact]
        public void AboutShowsTheSupportContactsAndAppSettingsAreStored()
        {
            LoggedIn();
            var about = ViewModel<AboutViewModel>(Menu("About"));
            Assert.Equal("CalraRa (v1.0.0.0)", about.AppVersion);
            Tap(about.CallCommand);
            Tap(about.EmailCommand);
            Tap(about.NavigateCommand);
            // Call and e-mail launch tel: and mailto: URIs in tap order. Navigate is expected to
            // open the maps instead, at the support location's latitude.
            Assert.Equal(new[] { "tel:+00000000000", "mailto:support@company.example" }, StandIn.Phone.Launched.Select(u => u.ToString()));
            Assert.Equal(52.663169, StandIn.Phone.MapsOpened.Single().Location.Latitude);

            // Park Vehicle opens on the tab that "Parking - Default To Map" names: Roaming while it is off.
            Menu("Park Vehicle");
            PageOf<CityListPage>();
            var settings = Menu("App Settings");
            // The settings page's switches are taken in layout order: the map default first, then
            // ads.
            var switches = ((Grid)((ScrollView)((ContentPage)settings).Content).Content).Children.OfType<Switch>().ToList();
            Assert.Equal(new[] { false, true }, switches.Select(s => s.IsToggled));
            // Toggling on the main thread writes Settings at once, and reopening the page reads
            // the new values back.
            OnMain(() => switches[0].IsToggled = true);
            OnMain(() => switches[1].IsToggled = false);
            Assert.True(Settings.ShowMap);
            Assert.False(Settings.ShowAds);
            var again = ViewModel<AppSettingsViewModel>(Menu("App Settings"));
            Assert.True(again.ShowMap && !again.ShowAds);
            Menu("Park Vehicle");
            // With the map default switched on, Park Vehicle now opens on the zone map instead of
            // the city list.
            PageOf<ZoneMapPage>();
        }

        [Fact]
        public void PushTokenWhileLoggedInIsSentAndAMessageShowsANotification()
        {
            var email = LoggedIn();
            var service = new MyFirebaseMessagingService();
            // While logged in, a new token is sent straight away and nothing is left flagged.
            service.OnNewToken("push-logged-in");
            Until(() => OnServer(email, u => u.PushToken) == "push-logged-in", "the push token");
            Assert.False(Settings.PushTokenNeedsUpdating);

            // The bundle carries the notification's title and body under gcm.notification keys,
            // plus a custom zoneID entry.
            var bundle = new Bundle();
            bundle.PutString("gcm.notification.title", "Parking expiring");
            bundle.PutString("gcm.notification.body", "Your parking ends in 10 minutes.");
            bundle.PutString("zoneID", "42");
            service.OnMessageReceived(new RemoteMessage(bundle));
            // Exactly one notification must be shown. Its intent opens MainActivity and carries
            // the zoneID through as an extra.
            var shown = StandIn.AndroidDevice.Notifications.Single();
            Assert.Equal(("Parking expiring", "Your parking ends in 10 minutes."), (shown.Title, shown.Text));
            Assert.Equal(typeof(MainActivity), shown.Activity);
            Assert.Equal("42", shown.Intent.GetStringExtra("zoneID"));
        }
    }
}
