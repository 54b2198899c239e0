// Stand-in for CommunityToolkit.Maui's UseMauiCommunityToolkitMediaElement (the player is a platform renderer, left out here).
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>The real one registers the platform handler of MediaElement; this stand-in has no handler to register.</summary>
        public static MauiAppBuilder UseMauiCommunityToolkitMediaElement(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
