// Stand-in hooks for the Android device: starts activities as Android does and records the notifications posted.
using Android.App;
using Android.Content;
using Android.OS;

namespace StandIn
{
    public static class AndroidDevice
    {
        /// <summary>The process's one NotificationManager (Context.GetSystemService(NotificationService)).</summary>
        internal static readonly NotificationManager NotificationManager = new NotificationManager();

        /// <summary>Every NotificationManager.Notify call, in order (lock the list to read it while others post).</summary>
        public static System.Collections.Generic.List<PostedNotification> Notifications { get; } = new System.Collections.Generic.List<PostedNotification>();

        /// <summary>Exceptions that escaped work on the main thread (each would end the app on a phone).</summary>
        public static System.Collections.Generic.List<System.Exception> Crashes { get; } = new System.Collections.Generic.List<System.Exception>();

        /// <summary>Starts the activity as Android does when the user opens it: runs its OnCreate on the main thread.</summary>
        public static T StartActivity<T>(T activity, Bundle savedInstanceState = null) where T : Activity
        {
            OnMainThread(() => activity.PerformCreate(savedInstanceState));
            return activity;
        }

        /// <summary>Runs what the user does (a tap, a text typed) on the main thread, and returns once it has run.</summary>
        public static void OnMainThread(System.Action action) => new Handler(Looper.MainLooper).RunAndWait(action);
    }

    /// <summary>One notification posted: what the builder set.</summary>
    public sealed class PostedNotification
    {
        internal PostedNotification(Notification notification)
        {
            Title = notification.Title;
            Text = notification.Text;
            Intent = notification.ContentIntent?.Intent;
            Activity = Intent?.ActivityType;
        }

        public string Title { get; }
        public string Text { get; }
        /// <summary>The intent that tapping the notification starts (its content intent's).</summary>
        public Intent Intent { get; }
        /// <summary>The activity that tapping the notification opens.</summary>
        public System.Type Activity { get; }
    }
}
