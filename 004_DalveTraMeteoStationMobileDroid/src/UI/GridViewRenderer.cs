/*
 * Android renderer for GridView that adds nothing of its own: OnElementChanged only calls the
 * base, and Dispose sets a flag on its first call and always passes on to the base.
 */
using System;
using Android.Content;
using Android.Views;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class GridViewRenderer : ViewRenderer<GridView, View>
    {
        public GridViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<GridView> e)
        {
            base.OnElementChanged(e);
        }

        #region IDisposable Support

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
