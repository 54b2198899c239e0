/*
 * Maps short file-type keys to the identifiers each platform's picker understands: MIME types on
 * Android and uniform type identifiers on iOS. Get picks the table for the current runtime
 * platform and looks up the key in it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public static class FileTypes
    {
        public const string Zip = "zip";

        public static IEnumerable<string> Get(string key)
        {
            IReadOnlyDictionary<string, IEnumerable<string>> dict;

            switch (Microsoft.Maui.Controls.Device.RuntimePlatform)
            {
                case Microsoft.Maui.Controls.Device.Android:
                    dict = ByPlatform.Android;
                    break;

                case Microsoft.Maui.Controls.Device.iOS:
                    dict = ByPlatform.iOS;
                    break;

                // Platforms other than Android and iOS have no table, so every key resolves to an
                // empty list.
                default:
                    return Enumerable.Empty<string>();
            }

            // A key missing from the table gives an empty sequence instead of throwing. For
            // example, Get(Zip) on Android gives "application/zip", and any other key gives
            // nothing.
            return dict.ContainsKey(key) ? dict[key] : Enumerable.Empty<string>();
        }

        public static class ByPlatform
        {
            public static readonly IReadOnlyDictionary<string, IEnumerable<string>> Android
                = new ReadOnlyDictionary<string, IEnumerable<string>>(new Dictionary<string, IEnumerable<string>>
                {
                    { Zip, new[] { "application/zip" } },
                });

            public static readonly IReadOnlyDictionary<string, IEnumerable<string>> iOS
                = new ReadOnlyDictionary<string, IEnumerable<string>>(new Dictionary<string, IEnumerable<string>>
                {
                    { Zip, new[] { "public.zip-archive" } },
                });
        }
    }
}
