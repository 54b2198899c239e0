/*
 * Checks whether a drawable exists in the app's package by name, with 0 meaning not found.
 */
using Android.App;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using System.IO;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Resources
        : IResources
    {
        public bool DoesImageExist(string name)
        {
            return GetDrawableId(name) != 0;
        }

        /// <summary>
        /// The name is reduced to a lowercase file name without folder or extension, e.g.
        /// "Icons/Sun.PNG" becomes "sun"; blank names and unknown drawables give 0.
        /// </summary>
        public static int GetDrawableId(string name)
        {
            var context = Application.Context;
            var resources = context.Resources;

            if (!String.IsNullOrWhiteSpace(name))
            {
                name = Path.GetFileNameWithoutExtension(name);
                return resources.GetIdentifier(name?.ToLowerInvariant(), "drawable", context.PackageName);
            }

            return 0;
        }
    }
}
