// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.App.NotificationCompat: the builder keeps what it is given.
using Android.App;
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public abstract class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            public BigTextStyle()
            {
            }

            public BigTextStyle BigText(string cs)
            {
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            /// <summary>
            /// The context, the channel ID, and the values given to the icon, color, show-when,
            /// auto-cancel, style, channel and big-text setters are dropped in this stub, while
            /// AndroidX keeps each for the notification it builds.
            /// </summary>
            public Builder(Context context, string channelId)
            {
            }

            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Builder SetLargeIcon(Bitmap icon)
            {
                return this;
            }

            public Builder SetColor(int argb)
            {
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetShowWhen(bool show)
            {
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                return this;
            }

            public Builder SetChannelId(string channelId)
            {
                return this;
            }

            /// <summary>Each Build returns a new Notification with the values set so far.</summary>
            public Notification Build()
            {
                return notification.Copy();
            }
        }
    }
}
