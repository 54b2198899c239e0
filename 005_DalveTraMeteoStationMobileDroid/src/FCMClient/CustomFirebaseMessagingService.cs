/*
 * Turns each incoming Firebase message into an app-side notification record and a posted system
 * notification, and saves refreshed push tokens. OnMessageReceived hands title, body and data to
 * NotificationHelper, then DisplayFromNotificationCenter posts a notification whose tap opens
 * MainActivity with the message extras. OnNewToken saves a token only while Setup.MainActivity is
 * set.
 */
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Application = Android.App.Application;
using Firebase.Messaging;
using DalveTra.MeteoStation.Mobile;
using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using System.Globalization;
using Task = System.Threading.Tasks.Task;

namespace FCMClient
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class CustomFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            RemoteMessage.Notification notification = message.GetNotification();
            NotificationHelper.HandleIncomingNotification(notification.Title, notification.Body, message.Data, false);
            DisplayFromNotificationCenter(message);
            return;
        }
        void DisplayFromNotificationCenter(RemoteMessage message)
        {
            Context appContext = Setup.MainActivity?.ApplicationContext ?? Setup.SplashActivity?.ApplicationContext;
            RemoteMessage.Notification notification = message.GetNotification();

            // Construct the message
            var intent = message.ToIntent();
            // Copying the message extras lets MainActivity find its "meteobot." keys when the
            // notification is tapped. NewTask is needed because a service starts the activity, and
            // SingleTop routes the tap to OnNewIntent when MainActivity is already on top.
            var contentIntent = new Intent(appContext, typeof(MainActivity)).PutExtras(intent.Extras);
            contentIntent.AddFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.NewTask);
            string channelId = "";
            // The channel is chosen by the "android_channel_id" data key. MainActivity creates
            // channels named AlarmsCritical, AlarmsWarning, AlarmsNormal and Share.
            message.Data.TryGetValue("android_channel_id", out channelId);
            var builder = new NotificationCompat.Builder(appContext, channelId);
            builder.SetAutoCancel(true);
            builder.SetContentTitle(notification.Title);
            builder.SetContentText(notification.Body);
            int color = 0;
            // A value starting with '#' is read as hex, so "#FF8800" gives 16746496. Any other
            // value is read as decimal, so "255" gives 255, and a failed parse leaves 0.
            if (!string.IsNullOrWhiteSpace(notification.Color))
            {
                if (notification.Color.StartsWith('#'))
                {
                    int.TryParse(notification.Color.Trim('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out color);
                }
                else
                {
                    int.TryParse(notification.Color.Trim('#'), out color);
                }
            }
            builder.SetColor(color);
            builder.SetSmallIcon(DalveTra.MeteoStation.Mobile.Droid.Resource.Drawable.icon);
            // OneShot lets the pending intent be used once. Immutable is added only from API 23,
            // where the flag exists.
            var flags = PendingIntentFlags.OneShot;
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
                flags |= PendingIntentFlags.Immutable;

            PendingIntent pendingIntent = PendingIntent.GetActivity(appContext, 0, contentIntent, flags);
            builder.SetContentIntent(pendingIntent);
            NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            // The notification id is always 0, so each new message replaces the notification shown
            // before it.
            notificationManager.Notify(0, builder.Build());
        }

        /// <summary>
        /// If the user installs the app and uses it, the SendRegistrationToServer will allready be called
        /// </summary>
        /// <param name="refreshedToken"></param>
        public override void OnNewToken(string refreshedToken)
        {
            // Tokens that arrive before MainActivity exists are not saved here. MainActivity's
            // OnCreate fetches and saves the current token on each start.
            if(Setup.MainActivity == null)
            {
                return;
            }
            SendRegistrationToServer(refreshedToken);
        }
        void SendRegistrationToServer(string token)
        {
            // OnNewToken does not wait on the task returned by ETask.Run.
            ETask.Run(async () =>
            {
                await UserLoginPreferenceServiceHelper.SaveRefreshedTokenAsync(token);
            });
        }
    }
}
