/*
 * Android implementation of IAssets that reads files packaged as app assets through
 * Application.Context.Assets. GetBaseUrl returns the file URL prefix for that asset folder.
 */
using System;
using System.Diagnostics;
using System.IO;

using Android.App;
using Android.Content.Res;

using DalveTra.MeteoStation.Mobile.Platform;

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
            string content;
            using (var reader = new StreamReader(Application.Context.Assets.Open(relativePath)))
            {
                content = reader.ReadToEnd();
            }

            return content;
        }

        /// <summary>
        /// A test open checks that the path exists. If it fails, the open is retried with every
        /// "Fonts/" removed from the path; if that fails too, the exception reaches the caller.
        /// </summary>
        public Stream GetContentStream(string relativePath)
        {
            AssetManager assets = Application.Context.Assets;
            try
            {
                assets.Open(relativePath).Dispose();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                relativePath = relativePath.Replace("Fonts/", string.Empty);
            }
            return assets.Open(relativePath);
        }

    }
}
