// Stand-in for Xamarin.Firebase.Messaging's Firebase.Messaging: the service base and the messages handed to it.
using System.Collections.Generic;
using Android.OS;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    /// <summary>
    /// Read from a bundle: "gcm.notification.title" and "gcm.notification.body" make the
    /// notification part, and every key is data.
    /// </summary>
    public sealed class RemoteMessage : Java.Lang.Object
    {
        readonly Bundle bundle;

        public RemoteMessage(Bundle bundle)
        {
            this.bundle = new Bundle(bundle);
        }

        public IDictionary<string, string> Data => new Dictionary<string, string>(bundle.Values);

        /// <summary>Null for a data-only message.</summary>
        public Notification GetNotification()
        {
            var title = Value("title");
            var body = Value("body");
            if (title == null && body == null)
                return null;
            return new Notification(title, body);
        }

        string Value(string name)
        {
            return bundle.GetString("gcm.notification." + name);
        }

        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}
