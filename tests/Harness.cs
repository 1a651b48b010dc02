using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CalraRa.MenuItems;
using CalraRa.Pages;
using CalraRa.ViewModels;
using CalraRaApi;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalraRa.Tests
{
    /// <summary>
    /// Runs the app as the example does, against CalraRaApi on a free loopback port, and drives it
    /// through its own pages and view models.
    /// </summary>
    public static class Run
    {
        static readonly Lazy<string> api = new Lazy<string>(() =>
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ApiHost.Start($"http://127.0.0.1:{port}");
            return $"http://127.0.0.1:{port}/PRTAPI/";
        });

        public static Store Server => ApiHost.State;

        static int requests;

        /// <summary>Counts the app's requests in flight, from the HTTP client's own diagnostics.</summary>
        sealed class RequestCounter : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref requests);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref requests);
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }

        static readonly IDisposable counter = DiagnosticListener.AllListeners.Subscribe(new RequestCounter());

        /// <summary>
        /// Waits until the last test's app has no request in flight and nothing left to run on the
        /// main thread, so none of its work reaches the next start.
        /// </summary>
        static void Settle()
        {
            for (int quiet = 0; quiet < 3; Thread.Sleep(20))
            {
                OnMain(() => { });
                quiet = Volatile.Read(ref requests) == 0 ? quiet + 1 : 0;
            }
        }

        public static Page Page => StandIn.Screen.Page;

        /// <summary>A new phone: empty preferences, dialogs and crash reports, provisioned, the app started.</summary>
        public static Page Start(bool keepPreferences = false)
        {
            Settle();
            lock (StandIn.AndroidDevice.Crashes)
            {
                var crashes = string.Join(" | ", StandIn.AndroidDevice.Crashes);
                StandIn.AndroidDevice.Crashes.Clear();
                Assert.True(crashes == "", "The app crashed before this test: " + crashes);
            }
            if (!keepPreferences)
                StandIn.Phone.Reset();
            StandIn.Dialogs.Reset();
            StandIn.AppCenterLog.Errors.Clear();
            StandIn.AndroidDevice.Notifications.Clear();
            Example.Phone.Provision(api.Value);
            return Example.Phone.Start();
        }

        /// <summary>Waits until f gives a value (not null, not false), or fails after 15 seconds.</summary>
        public static T Until<T>(Func<T> f, string what = "the app to get there")
        {
            var end = DateTime.UtcNow.AddSeconds(15);
            while (true)
            {
                T value = default;
                try
                {
                    value = f();
                }
                catch (InvalidOperationException)
                {
                    // A list read while the main thread changes it; read again.
                }
                if (value != null && !(value is bool b && !b))
                    return value;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("Timed out waiting for " + what + "; the page is " + Page?.GetType().Name
                        + "; alerts: " + string.Join(" | ", StandIn.Dialogs.Alerts) + "; toasts: " + string.Join(" | ", StandIn.Dialogs.Toasts)
                        + "; crashes: " + string.Join(" | ", StandIn.AndroidDevice.Crashes));
                Thread.Sleep(20);
            }
        }

        public static T PageOf<T>() where T : Page => Until(() => Page as T, typeof(T).Name);

        public static T ViewModel<T>(Page page = null) where T : class => Until(() => (page ?? Page)?.BindingContext as T, typeof(T).Name);

        /// <summary>Taps what the command is bound to.</summary>
        public static void Tap(ICommand command, object parameter = null) => OnMain(() => command.Execute(parameter));

        /// <summary>Does what the user does (a tap, a choice) on the app's main thread.</summary>
        public static void OnMain(Action action) => StandIn.AndroidDevice.OnMainThread(action);

        public static string Alert(int index = 0) => Until(() => StandIn.Dialogs.Alerts.Skip(index).FirstOrDefault(), "an alert");

        public static string Toast() => Until(() => StandIn.Dialogs.Toasts.FirstOrDefault(), "a toast");

        /// <summary>
        /// Does the web view's part on PaymentGatewayPage: opens the payment page it shows, submits
        /// the card (or cancels), and reports the redirect as the web view's next navigation.
        /// </summary>
        public static StatusPage PayOnGateway(string card = "4242424242424242", bool cancel = false)
        {
            var page = PageOf<PaymentGatewayPage>();
            var web = ((StackLayout)page.Content).Children.OfType<WebView>().Single();
            var url = ((UrlWebViewSource)web.Source).Url;
            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                Assert.True(http.GetAsync(url).Result.IsSuccessStatusCode);
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["cardNumber"] = card, ["action"] = cancel ? "cancel" : "pay" });
                var next = http.PostAsync(url, form).Result.Headers.Location.ToString();
                OnMain(() => ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = next }, next)));
            }
            return PageOf<StatusPage>();
        }

        /// <summary>The title a StatusPage shows.</summary>
        public static string StatusText(StatusPage page) => ((Label)page.FindByName("lblTitle")).Text;

        static int users;

        /// <summary>Registers an account through RegisterPage, from the login page.</summary>
        public static string Register(string password = "Secret|123")
        {
            string email = $"user{Interlocked.Increment(ref users)}.{Guid.NewGuid():N}@mail.example";
            Start();
            Tap(ViewModel<LoginViewModel>(PageOf<LoginPage>()).RegisterCommand);
            var register = ViewModel<RegisterViewModel>(PageOf<RegisterPage>());
            register.ContactDetails.firstName = "Ann";
            register.ContactDetails.lastName = "Driver";
            register.ContactDetails.email = email;
            register.ContactDetails.mobile = "0870000000";
            register.Password = password;
            register.VehicleRegistration = "191D12345";
            register.AgreeTerms = true;
            Tap(register.RegisterCommand);
            PageOf<LoginPage>();
            return email;
        }

        /// <summary>Logs in through the login page and waits for MainPage.</summary>
        public static MainPage Login(string email, string password = "Secret|123")
        {
            var login = ViewModel<LoginViewModel>(PageOf<LoginPage>());
            login.Email = email;
            login.Password = password;
            Tap(login.LoginCommand);
            var main = Until(() => StandIn.Screen.Application.MainPage as MainPage, "MainPage");
            // Waits for the quick links page's loads, so its urgent-announcement confirm does not take an answer a test queues next.
            Until(() => ((NavigationPage)main.Detail).RootPage.BindingContext is BalanceViewModel b && b.AnnouncementCountMsg != "", "the quick links");
            return main;
        }

        /// <summary>A new account, logged in, on MainPage.</summary>
        public static string LoggedIn()
        {
            var email = Register();
            Login(email);
            return email;
        }

        /// <summary>A new account, logged in, that the operator gave this balance.</summary>
        public static string LoggedIn(decimal balance)
        {
            var email = LoggedIn();
            lock (Server.Sync)
                Server.FindByEmail(email).Balance = balance;
            return email;
        }

        /// <summary>The user's balance on the server.</summary>
        public static decimal Balance(string email)
        {
            lock (Server.Sync)
                return Server.FindByEmail(email).Balance;
        }

        /// <summary>Park Vehicle from the side menu, then the user's tap on its map tab (Normal).</summary>
        public static ZoneMapPage MapTab()
        {
            var tabs = Assert.IsType<ParkingTabsPage>(Menu("Park Vehicle"));
            OnMain(() => tabs.CurrentPage = tabs.Children[0]);
            return PageOf<ZoneMapPage>();
        }

        /// <summary>Chooses a side-menu entry and returns the page it opens.</summary>
        public static Page Menu(string title)
        {
            var main = (MainPage)StandIn.Screen.Application.MainPage;
            var list = ((StackLayout)((ContentPage)main.Flyout).Content).Children.OfType<ListView>().Single();
            var groups = (System.Collections.IEnumerable)list.ItemsSource;
            OnMain(() => list.SelectedItem = groups.Cast<System.Collections.IEnumerable>().SelectMany(g => g.Cast<MasterPageItem>()).Single(i => i.Title == title));
            return ((NavigationPage)main.Detail).CurrentPage;
        }
    }
}
