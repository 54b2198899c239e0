/*
 * Keeps one saved-state Bundle shared by all map renderers: RestoreState stores it, and GetBundle
 * later looks up a sub-bundle keyed by the renderer's page type, falling back to the whole bundle
 * when no such entry exists.
 */
using Android.OS;

using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    internal static class MeteoMapViewRendererState
    {
        const string mapSaveStateKey = "meteobotMapSaveState";

        private static Bundle bundle;

        /// <summary>
        /// Keys are per page type: a renderer on a page of type HomePage gets
        /// meteobotMapSaveState_HomePage, and one with no Element gets the bare key.
        /// </summary>
        internal static string GetMapSaveStateKey(MeteoMapViewRenderer renderer)
        {
            if (renderer.Element != null)
            {
                var pageName = renderer.Element.GetPage().GetType().Name;
                return $"{mapSaveStateKey}_{pageName}";
            }

            return mapSaveStateKey;
        }

        internal static void RestoreState(Bundle savedState)
        {
            bundle = savedState;
        }

        internal static Bundle GetBundle(MeteoMapViewRenderer renderer)
        {
            string key = GetMapSaveStateKey(renderer);

            Bundle b = bundle?.GetBundle(key);

            return b ?? bundle;
        }
    }
}
