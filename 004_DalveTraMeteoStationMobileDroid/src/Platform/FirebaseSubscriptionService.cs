/*
 * Android side of Firebase Cloud Messaging: fetches the device registration token and subscribes
 * or unsubscribes the device to named topics.
 */
using Android.Gms.Extensions;
using Firebase.Messaging;
using DalveTra.MeteoStation.Mobile.Droid.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class FirebaseSubscriptionService : IFirebaseSubscriptionService
    {
        private const string senderId = "YOUR_FIREBASE_SENDER_ID";

        public async Task<string> GetTokenAsync()
        {
            var taskListener = new TaskListener();
            // The Java task completes through TaskListener, whose awaited result is turned into a
            // string; a null result yields null.
            FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(taskListener);

            var token = await taskListener.GetResultAsync();
            return token?.ToString();
        }

        public void SubscribeToTopics(IEnumerable<string> topics)
        {
            // Topic calls are started one by one without awaiting, so whether each subscription
            // succeeds or fails is not reported here.
            foreach (var topic in topics)
            {
                FirebaseMessaging.Instance.SubscribeToTopic(topic);
            }
        }

        public void UnsubscribeFromTopics(IEnumerable<string> topics)
        {
            foreach (var topic in topics)
            {
                FirebaseMessaging.Instance.UnsubscribeFromTopic(topic);
            }
        }
    }
}
