/*
 * A map marker used by the clustering utility, holding a position, a name and an id. When no id is
 * given, a new GUID string is created for it.
 */
using System;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;

namespace DalveTra.MeteoStation.Mobile.Droid.Models
{
    class ClusterItem : Java.Lang.Object, IClusterItem
    {
        public string Id { get; private set; }

        public string Name { get; private set; }

        public LatLng Position { get; private set; }

        public string Snippet
        {
            get;
        }

        public string Title
        {
            get;
        }


        public ClusterItem()//The purpose of this constructor is only to not fail in ReflectionUtil
        {
        }

        /// <summary>
        /// Every call gets a new random id, so two markers with the same coordinates and name can
        /// still be told apart by Id.
        /// </summary>
        public ClusterItem(double latitude, double longitude, string name) : this(latitude, longitude, Guid.NewGuid().ToString(), name)
        {
        }

        public ClusterItem(double latitude, double longitude, string id, string name)
        {
            Position = new LatLng(latitude, longitude);
            Id = id;
            Name = name;
        }
    }
}
