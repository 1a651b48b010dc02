// Stand-in hooks for the Android screen: the app loaded and the page it shows.
using Xamarin.Forms;

namespace StandIn
{
    public static class Screen
    {
        /// <summary>The app that FormsAppCompatActivity.LoadApplication loaded last.</summary>
        public static Application Application { get; internal set; }

        /// <summary>
        /// The page the user sees: the top modal page, else MainPage, followed through
        /// NavigationPage/TabbedPage to their current page and FlyoutPage to its detail (its
        /// flyout while IsPresented).
        /// </summary>
        public static Page Page => (Application?.NavigationProxy.Inner as Xamarin.Forms.Platform.Android.Platform)?.CurrentPage;
    }
}
