/*
 * Registers this class through ExportRenderer as the Android renderer for GridView. It adds
 * nothing beyond the base ViewRenderer: element changes pass straight to the base class, and no
 * native control is set here.
 */
using System;
using Android.Util;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using Context = Android.Content.Context;

[assembly: ExportRenderer(typeof(DalveTra.MeteoStation.Mobile.UI.GridView), typeof(GridViewRenderer))]
namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class GridViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Mobile.UI.GridView, Android.Views.View>
    {
        private bool disposedValue;

        public GridViewRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Mobile.UI.GridView> e)
        {
            base.OnElementChanged(e);
        }

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            // The flag makes the guarded block run at most once, while base.Dispose is called on
            // every call.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _ = Element;
                }
                disposedValue = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
