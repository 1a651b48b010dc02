// Stand-in for Xamarin.Forms.Platform.Android's platform services: Device's timers, sizes and main thread (the Android stand-in's main looper).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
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

        // Only a cache key for downloaded images, so the MD5 form serves.
        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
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

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                if (!response.IsSuccessStatusCode)
                    return null;
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync());
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AndroidIsolatedStorageFile(IsolatedStorageFile.GetUserStoreForApplication());
        }

        public void OpenUriAction(Uri uri)
        {
            lock (StandIn.Screen.OpenedUris)
                StandIn.Screen.OpenedUris.Add(uri);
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
            StandIn.Screen.QuitRequested = true;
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

    /// <summary>Application.Properties kept for the life of the process.</summary>
    sealed class Deserializer : IDeserializer
    {
        static readonly Dictionary<string, object> stored = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            lock (stored)
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(stored));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (stored)
            {
                stored.Clear();
                foreach (var pair in properties)
                    stored[pair.Key] = pair.Value;
            }
            return Task.CompletedTask;
        }
    }

    sealed class AndroidIsolatedStorageFile : IIsolatedStorageFile
    {
        readonly IsolatedStorageFile isolatedStorageFile;

        public AndroidIsolatedStorageFile(IsolatedStorageFile isolatedStorageFile)
        {
            this.isolatedStorageFile = isolatedStorageFile;
        }

        public Task CreateDirectoryAsync(string path)
        {
            isolatedStorageFile.CreateDirectory(path);
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(isolatedStorageFile.DirectoryExists(path));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(isolatedStorageFile.FileExists(path));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(isolatedStorageFile.GetLastWriteTime(path));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(isolatedStorageFile.OpenFile(path, mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(isolatedStorageFile.OpenFile(path, mode, access, share));
        }
    }
}
