/*
 * Turns Firebase push traffic into local state and device notifications. When the push token
 * changes, it is stored in Settings and sent to the server straight away if a user authentication
 * token is present; otherwise a flag records that it still needs sending. Each received message is
 * shown as a notification that opens MainActivity, carrying the message's data pairs as intent
 * extras. Errors while building the notification are reported to App Center Crashes rather than
 * thrown.
 */
using System;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Firebase.Messaging;
using CalraRa.ViewModels;
using Acr.UserDialogs;
using System.Collections.Generic;
using Android.Graphics;
using Microsoft.AppCenter.Crashes;

namespace CalraRa.Droid
{
    [Service(Name = "CalraRa.MyFirebaseMessagingService", Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            // Runs asynchronously, so OnNewToken returns before any upload finishes.
            SendPushTokenToServer(token);
        }

        private async void SendPushTokenToServer(string token)
        {
            // The token is saved first, so it stays available even when it cannot be sent yet.
            Settings.PushToken = token;

            if (!string.IsNullOrEmpty(Settings.UserAuthenticationToken))
            {
                PushNotificationViewModel notificationViewModel = new PushNotificationViewModel();
                await notificationViewModel.SendToken();
                return;
            }

            // Reached only without a user authentication token, marking the saved token as not yet
            // sent.
            Settings.PushTokenNeedsUpdating = true;
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            ShowNotification(message.GetNotification().Body, message.GetNotification().Title, message.Data);
        }

        public void ShowNotification(string messageBody, string title, IDictionary<string, string> data)
        {
            try
            {
                Context context = this;

                Intent intent = new Intent(context, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);

                // Each data pair becomes a string extra so MainActivity can read the message
                // payload.
                foreach (string key in data.Keys)
                {
                    intent.PutExtra(key, data[key]);
                }

                // OneShot makes this pending intent usable only once.
                PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0,
                    intent, PendingIntentFlags.OneShot);

                string channelId = "Urgent";
                string description = "Primary";

                NotificationImportance importance = NotificationImportance.High;
                NotificationChannel channel = new NotificationChannel(channelId, description, importance);
                channel.EnableVibration(true);
                channel.EnableLights(true);
                channel.LightColor = Resource.Color.color_theme;
                channel.LockscreenVisibility = NotificationVisibility.Public;

                var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                // Calling this on every message is allowed, because Android keeps an existing
                // channel with the same id.
                notificationManager.CreateNotificationChannel(channel);

                NotificationCompat.Builder builder = new NotificationCompat.Builder(context, channelId)
                    .SetSmallIcon(Resource.Drawable.ic_stat_action_calrara)
                    .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.appicon))
                    .SetColor(Resource.Color.color_theme)
                    .SetContentTitle(title)
                    .SetContentText(messageBody)
                    .SetShowWhen(true)
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent)
                    .SetStyle(new NotificationCompat.BigTextStyle().BigText(messageBody))
                    .SetChannelId(channelId);
                
                // The fixed id 0 makes each new notification replace the previous one instead of
                // stacking.
                notificationManager.Notify(0, builder.Build());

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }
    }
}
