/*
 * Gives shared code access to files packaged in the Android app's assets folder: a base URL for
 * web content, whole-file text reads and raw streams.
 */
using Android.App;
using Android.Content.Res;
using DalveTra.MeteoStation.Mobile.Platform;
using System.IO;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Assets : IAssets
    {
        public string GetBaseUrl()
        {
            return "file:///android_asset/";
        }

        public string GetTextContent(string relativePath)
        {
            using (StreamReader sr = new StreamReader(Application.Context.Assets.Open(relativePath)))
            {
                return sr.ReadToEnd();
            }
        }

        public Stream GetContentStream(string relativePath)
        {
            AssetManager assets = Application.Context.Assets;

            // The first Open only probes the path; if it throws, every "Fonts/" segment is removed
            // (e.g. "Fonts/x.ttf" becomes "x.ttf"), and exceptions from the second Open reach the
            // caller.
            try
            {
                assets.Open(relativePath);
            }
            catch
            {
                relativePath = relativePath.Replace("Fonts/", string.Empty);
            }

            return assets.Open(relativePath);
        }
    }
}
