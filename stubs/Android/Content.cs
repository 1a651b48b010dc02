// Stand-in for Mono.Android's Android.Content: Context, Intent and Resources without a device.
using System;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        static readonly Res.Resources resources = new Res.Resources();

        public virtual Res.Resources Resources => resources;

        /// <summary>The one service of each name in the process; null for names this device lacks.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return name == NotificationService ? StandIn.AndroidDevice.NotificationManager : null;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 67108864
    }

    public class Intent : Java.Lang.Object
    {
        Bundle extras;

        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        /// <summary>The activity class the intent starts.</summary>
        internal Type ActivityType { get; }

        public virtual Intent AddFlags(ActivityFlags flags)
        {
            return this;
        }

        public virtual Intent PutExtra(string name, string value)
        {
            if (extras == null)
                extras = new Bundle();
            extras.PutString(name, value);
            return this;
        }

        public virtual string GetStringExtra(string name)
        {
            return extras?.GetString(name);
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
        }
    }
}
