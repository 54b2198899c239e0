// Stand-in for CommunityToolkit.Maui.Views' MediaSource and UriMediaSource.
using System;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views
{
    public abstract class MediaSource : Element
    {
        public static MediaSource FromUri(string uri)
        {
            return new UriMediaSource { Uri = new Uri(uri) };
        }
    }

    public sealed class UriMediaSource : MediaSource
    {
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriMediaSource));

        public Uri Uri
        {
            get => (Uri)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public override string ToString()
        {
            return Uri?.ToString() ?? string.Empty;
        }
    }
}
