// Stand-in for Mono.Android's Android.App: activities, services, pending intents and notifications without a device.
using System;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>What Android does when it starts the activity (StandIn.AndroidDevice.StartActivity).</summary>
        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }

    public class Service : Context
    {
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent { get; private set; }

        PendingIntent(Intent intent)
        {
            Intent = intent;
        }

        /// <summary>
        /// Keeps only the intent and ignores the context, request code and flags, whereas Android
        /// registers a system pending intent that depends on them.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent);
        }
    }

    public enum NotificationImportance
    {
        High = 4
    }

    public enum NotificationVisibility
    {
        Public = 1
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }

        public int LightColor { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public void EnableVibration(bool vibration)
        {
        }

        public void EnableLights(bool lights)
        {
        }
    }

    /// <summary>Holds what NotificationCompat.Builder set.</summary>
    public class Notification : Java.Lang.Object
    {
        internal string Title;
        internal string Text;
        internal PendingIntent ContentIntent;

        internal Notification()
        {
        }

        internal Notification Copy()
        {
            return (Notification)MemberwiseClone();
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager()
        {
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        /// <summary>
        /// Records the notification instead of showing it and ignores the id, so a repeated id adds
        /// an entry where Android replaces the shown notification.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (StandIn.AndroidDevice.Notifications)
                StandIn.AndroidDevice.Notifications.Add(new StandIn.PostedNotification(notification));
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
        }
    }
}
