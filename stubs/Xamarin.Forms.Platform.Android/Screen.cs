// Stand-in hooks for the Android screen: the app loaded, the page it shows, and what it asked the phone to do.
using System;
using System.Collections.Generic;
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

        /// <summary>The title of every action sheet a page showed (DisplayActionSheet), in order.</summary>
        public static List<string> ActionSheets { get; } = new List<string>();

        /// <summary>The button the next action sheets answer, set by a test; the cancel button when empty.</summary>
        public static Queue<string> ActionSheetAnswers { get; } = new Queue<string>();

        /// <summary>Every address Device.OpenUri asked the phone to open, in order.</summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>Set when the app asked to quit (Application.Quit).</summary>
        public static bool QuitRequested { get; internal set; }
    }
}
