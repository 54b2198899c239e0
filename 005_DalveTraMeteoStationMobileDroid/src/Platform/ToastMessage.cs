/*
 * Shows a message as a long Android toast using the application context, so no activity is needed.
 */
using Android.App;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class ToastMessage
        : IToastMessage
    {
        public void ShowToast(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Long)?.Show();
        }
    }
}
