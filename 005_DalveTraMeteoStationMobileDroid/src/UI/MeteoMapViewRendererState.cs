/*
 * Keeps the map's saved-state Bundle in one static slot and hands out per-page sections of it.
 * RestoreState stores the bundle. GetBundle looks up a child bundle keyed by the page's type name
 * and falls back to the whole bundle when that child is missing.
 */
namespace DalveTra.MeteoStation.Mobile.Droid.UI;
using System;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Content.Res;
using Java.Lang;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models.Enum;
using CrossColor = Microsoft.Maui.Graphics.Color;
using Math = System.Math;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Services;

internal static class MeteoMapViewRendererState
{
    private const string mapSaveStateKey = "meteobotMapSaveState";
    private static Bundle bundle;

    internal static string GetMapSaveStateKey(Element element)
    {
        if (element != null)
        {
            var pageName = element.GetPage()?.GetType()?.Name;
            // For a page type named MapPage the key becomes meteobotMapSaveState_MapPage. A null
            // page name leaves only a trailing underscore after the prefix.
            return $"{mapSaveStateKey}_{pageName}";
        }
        return mapSaveStateKey;
    }

    internal static void RestoreState(Bundle savedState)
    {
        bundle = savedState;
    }

    internal static Bundle GetBundle(Element element)
    {
        var key = GetMapSaveStateKey(element);

        var result = bundle?.GetBundle(key);

        return result ?? bundle;
    }
}
