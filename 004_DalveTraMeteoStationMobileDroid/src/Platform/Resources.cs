/*
 * Checks whether a drawable resource with the given name exists in the app package. The name is
 * lowercased first. GetIdentifier returns 0 when nothing matches, and a blank name gives false.
 */
using System;
using DalveTra.MeteoStation.Mobile.Platform;
using Android.App;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Resources : IResources
    {
        public bool DoesImageExist(string name)
        {
            var context = Application.Context;
            var resources = context.Resources;

            if (!String.IsNullOrWhiteSpace(name))
            {
                var identifier = name?.ToLowerInvariant();
                var resourceId = resources.GetIdentifier(identifier, "drawable", context.PackageName);

                return resourceId != 0;
            }

            return false;
        }
    }
}
