// Stand-in for Xamarin.Essentials: the device APIs the app calls, answered in memory (see StandIn.Phone).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        /// <summary>
        /// Held in memory for this process only, unlike Xamarin.Essentials, which keeps preferences
        /// in the platform's storage across runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            lock (values)
                return values.TryGetValue(key, out var value) && value is T t ? t : defaultValue;
        }

        static void Set<T>(string key, T value)
        {
            lock (values)
            {
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
            }
        }

        public static string Get(string key, string defaultValue) => Get<string>(key, defaultValue);
        public static int Get(string key, int defaultValue) => Get<int>(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Get<bool>(key, defaultValue);
        public static DateTime Get(string key, DateTime defaultValue) => Get<DateTime>(key, defaultValue);

        public static void Set(string key, string value) => Set<string>(key, value);
        public static void Set(string key, int value) => Set<int>(key, value);
        public static void Set(string key, bool value) => Set<bool>(key, value);
        public static void Set(string key, DateTime value) => Set<DateTime>(key, value);

        public static void Clear()
        {
            lock (values)
                values.Clear();
        }
    }

    public static class AppInfo
    {
        public static string Name => "CalraRa";
        public static Version Version { get; } = new Version(1, 0, 0, 0);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed answers in this stub; Xamarin.Essentials reads these from the device it runs on.
        /// </summary>
        public static string Model => "StandIn";
        public static string Manufacturer => "StandIn";
        public static string Name => "StandIn phone";
        public static string VersionString => "10";
        public static Version Version { get; } = new Version(10, 0);
        public static DevicePlatform Platform { get; } = new DevicePlatform("Android");
        public static DeviceIdiom Idiom { get; } = new DeviceIdiom("Phone");
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public readonly struct DevicePlatform
    {
        readonly string devicePlatform;

        internal DevicePlatform(string devicePlatform) => this.devicePlatform = devicePlatform;

        public override string ToString() => devicePlatform ?? string.Empty;
    }

    public readonly struct DeviceIdiom
    {
        readonly string deviceIdiom;

        internal DeviceIdiom(string deviceIdiom) => this.deviceIdiom = deviceIdiom;

        public override string ToString() => deviceIdiom ?? string.Empty;
    }

    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            lock (StandIn.Phone.Sync)
                StandIn.Phone.Launched.Add(uri);
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            lock (StandIn.Phone.Sync)
                StandIn.Phone.Launched.Add(uri);
            // Opens nothing and always gives true, unlike Xamarin.Essentials, which gives false
            // when no app can open the uri.
            return Task.FromResult(true);
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            lock (StandIn.Phone.Sync)
                StandIn.Phone.Browsed.Add((uri, options));
            return Task.CompletedTask;
        }
    }

    public class BrowserLaunchOptions
    {
        public System.Drawing.Color? PreferredToolbarColor { get; set; }
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1,
        Hide = 2
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            lock (StandIn.Phone.Sync)
                return Task.FromResult(StandIn.Phone.LastKnown);
        }

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            lock (StandIn.Phone.Sync)
            {
                var known = StandIn.Phone.LastKnown;
                if (known == null)
                    throw new FeatureNotEnabledException("Location services are not enabled on device.");
                StandIn.Phone.LastKnown = new Location(known.Latitude, known.Longitude);
                return Task.FromResult(StandIn.Phone.LastKnown);
            }
        }
    }

    public class GeolocationRequest
    {
        /// <summary>
        /// Both arguments are ignored here; Xamarin.Essentials keeps the accuracy and timeout for
        /// GetLocationAsync.
        /// </summary>
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public DateTimeOffset Timestamp { get; }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            lock (StandIn.Phone.Sync)
                StandIn.Phone.MapsOpened.Add((location, options));
            return Task.CompletedTask;
        }
    }

    public class MapLaunchOptions
    {
        public NavigationMode NavigationMode { get; set; }
    }

    public enum NavigationMode
    {
        None = 0,
        Default = 1,
        Bicycling = 2,
        Driving = 3,
        Transit = 4,
        Walking = 5
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on the calling thread; Xamarin.Essentials posts it to the main
        /// thread unless already there.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
