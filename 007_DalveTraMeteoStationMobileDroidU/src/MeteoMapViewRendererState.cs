/*
 * Holds one saved-state Bundle shared by every map renderer and gives each renderer the part
 * stored under a key tied to the page type it sits on. RestoreState must run first to store the
 * bundle. GetBundle then looks for a nested bundle under the per-page key and falls back to the
 * whole stored bundle when none is found.
 */
using Xamarin.Forms.Platform.Android;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Content;
using Android.Runtime;
using Xamarin.Forms;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models.V3.Indications;
using DalveTra.MeteoStation.Web.Models;
using GoogleMapsUtility.Droid;
using Android.Graphics;
using Android.Views;
using Android.Graphics.Drawables;
using Android.OS;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.UI;
using Android.Animation;
using DalveTra.MeteoStation.Web.Models.V3.Devices;
using DalveTra.MeteoStation.Web.Models.V6.Maps;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    internal static class MeteoMapViewRendererState
    {
        private const string mapSaveStateKey = "meteobotMapSaveState";
        /// <summary>
        /// Static, so the bundle stored by RestoreState is seen by all renderers until RestoreState
        /// replaces it.
        /// </summary>
        private static Bundle bundle;

        internal static string GetMapSaveStateKey(MeteoMapViewRenderer renderer)
        {
            if (renderer.Element != null)
            {
                // Example: a renderer on a page whose type is named StationsPage gets the key
                // meteobotMapSaveState_StationsPage; a renderer with no element gets the bare key.
                var pageName = renderer.Element.GetPage().GetType().Name;

                return mapSaveStateKey + "_" + pageName;
            }
            return mapSaveStateKey;
        }

        internal static void RestoreState(Bundle savedState)
        {
            bundle = savedState;
        }

        internal static Bundle GetBundle(MeteoMapViewRenderer renderer)
        {
            var mapSaveStateKey = GetMapSaveStateKey(renderer);
            var result = bundle?.GetBundle(mapSaveStateKey);
            // If no nested bundle exists, the whole stored bundle is returned instead. That is
            // null when RestoreState was never called or was given null.
            return result ?? bundle;
        }
    }
}
