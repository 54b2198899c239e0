// Stand-in for Firebase Cloud Messaging: a token made once per install (kept in the data directory), topic subscriptions kept in memory, and messages handed to the app's messaging service as Firebase delivers them (Deliver).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public ISet<string> Topics { get; } = new HashSet<string>();

        private static string TokenPath => Path.Combine(Microsoft.Maui.PlatformStandIns.DataDirectory, "fcm_token");

        /// <summary>This install's push token (made the first time it is asked for).</summary>
        public Android.Gms.Tasks.Task GetToken()
        {
            string token;
            lock (Topics)
            {
                token = File.Exists(TokenPath) ? File.ReadAllText(TokenPath).Trim() : null;
                if (string.IsNullOrEmpty(token))
                {
                    token = "stand-in-" + Guid.NewGuid().ToString("N");
                    File.WriteAllText(TokenPath, token);
                }
            }
            return Android.Gms.Tasks.Task.FromResult(token);
        }

        public Android.Gms.Tasks.Task SubscribeToTopic(string topic) { lock (Topics) Topics.Add(topic); return Android.Gms.Tasks.Task.FromResult((Java.Lang.Object)null); }

        public Android.Gms.Tasks.Task UnsubscribeFromTopic(string topic) { lock (Topics) Topics.Remove(topic); return Android.Gms.Tasks.Task.FromResult((Java.Lang.Object)null); }

        /// <summary>
        /// Hands a message to the app as Firebase does: the app's service that takes
        /// com.google.firebase.MESSAGING_EVENT is created and hears it (OnMessageReceived) on a
        /// worker thread.
        /// </summary>
        public System.Threading.Tasks.Task Deliver(RemoteMessage message)
        {
            var type = Android.App.ActivityHost.AppTypes().FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t)
                && t.GetCustomAttributes(typeof(Android.App.IntentFilterAttribute), false).Cast<Android.App.IntentFilterAttribute>()
                    .Any(f => f.Actions?.Contains("com.google.firebase.MESSAGING_EVENT") == true));
            if (type == null)
                return System.Threading.Tasks.Task.CompletedTask;
            return System.Threading.Tasks.Task.Run(() =>
            {
                var service = (FirebaseMessagingService)Activator.CreateInstance(type);
                service.OnCreate();
                service.OnMessageReceived(message);
            });
        }
    }

    public abstract class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification notification;

        public RemoteMessage(IDictionary<string, string> data, Notification notification)
        {
            Data = data ?? new Dictionary<string, string>();
            this.notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        /// <summary>The message as the intent Firebase delivers it: data entries become extras.</summary>
        public Intent ToIntent()
        {
            var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
            foreach (var pair in Data)
                intent.PutExtra(pair.Key, pair.Value);
            return intent;
        }

        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body, string color = null) { Title = title; Body = body; Color = color; }
            public string Title { get; }
            public string Body { get; }
            public string Color { get; }
        }
    }
}
