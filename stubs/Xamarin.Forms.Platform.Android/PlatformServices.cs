// Stand-in for Xamarin.Forms.Platform.Android's platform services: Device's timers, sizes and main thread (the Android stand-in's main looper).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    sealed class AndroidPlatformServices : IPlatformServices
    {
        // Running timers are kept here so the garbage collector does not stop them.
        static readonly HashSet<Timer> timers = new HashSet<Timer>();

        public bool IsInvokeRequired => global::Android.OS.Looper.MyLooper() != global::Android.OS.Looper.MainLooper;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, unlike the Android platform, which reports the system's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>Posts the action to the main looper, as the Android platform does.</summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(action);
        }

        public Ticker CreateTicker()
        {
            return new AndroidTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        // Only a cache key for downloaded images, and no image address is shown.
        public string GetHash(string input)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This stub throws, unlike the Android platform, which returns the MD5 hash of the input.
        /// </summary>
        public string GetMD5Hash(string input)
        {
            throw new NotImplementedException();
        }

        // The sizes of the AppCompat text appearances, in sp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Default:
                    return typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType)
                        || typeof(SearchBar).IsAssignableFrom(targetElementType) ? 18 : 14;
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 18;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Title:
                    return 24;
                default:
                    throw new ArgumentOutOfRangeException(nameof(size));
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        /// <summary>
        /// This stub throws, unlike the Android platform, which downloads the stream over HTTP.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This stub throws, unlike the Android platform, which returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This stub throws, unlike the Android platform, which starts an activity to view the URI.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            throw new NotImplementedException();
        }

        /// <summary>Calls back on the main thread after each interval until the callback returns false.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                    return;
                }
                lock (timers)
                    timers.Remove(timer);
                timer.Dispose();
            }));
            lock (timers)
                timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            throw new NotImplementedException();
        }

        // No renderer measures views here.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }
    }

    /// <summary>A phone with animations switched off: animations finish at once.</summary>
    sealed class AndroidTicker : Ticker
    {
        Timer timer;

        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => SendSignals(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A 1080 x 1920 phone at 3x in portrait.</summary>
    sealed class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>The Device.Styles as the AppCompat text appearances give them.</summary>
    sealed class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            dictionary[Device.Styles.TitleStyleKey] = LabelStyle(NamedSize.Large);
            dictionary[Device.Styles.SubtitleStyleKey] = LabelStyle(NamedSize.Medium);
            dictionary[Device.Styles.BodyStyleKey] = LabelStyle(NamedSize.Small);
            dictionary[Device.Styles.CaptionStyleKey] = LabelStyle(NamedSize.Small);
            dictionary[Device.Styles.ListItemTextStyleKey] = LabelStyle(NamedSize.Medium);
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(NamedSize.Small);
            return dictionary;
        }

        static Style LabelStyle(NamedSize size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
            return style;
        }
    }
}
