// Stand-in for Xamarin.Essentials: the phone's state a test sets (location) and reads (what was opened).
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace StandIn
{
    public static class Phone
    {
        internal static readonly object Sync = new object();

        // The last fix the phone has; null means location is off.
        internal static Location LastKnown;

        /// <summary>Turns location on at this position: GetLastKnownLocationAsync and GetLocationAsync answer it.</summary>
        public static void SetLocation(double latitude, double longitude)
        {
            lock (Sync)
                LastKnown = new Location(latitude, longitude);
        }

        /// <summary>Each uri passed to Launcher.OpenAsync / TryOpenAsync, in order.</summary>
        public static List<Uri> Launched { get; } = new List<Uri>();
        /// <summary>Each Browser.OpenAsync call, in order.</summary>
        public static List<(string Uri, BrowserLaunchOptions Options)> Browsed { get; } = new List<(string Uri, BrowserLaunchOptions Options)>();
        /// <summary>Each Map.OpenAsync call, in order.</summary>
        public static List<(Location Location, MapLaunchOptions Options)> MapsOpened { get; } = new List<(Location Location, MapLaunchOptions Options)>();

        /// <summary>Location off, nothing opened, preferences cleared.</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                LastKnown = null;
                Launched.Clear();
                Browsed.Clear();
                MapsOpened.Clear();
            }
            Preferences.Clear();
        }
    }
}
