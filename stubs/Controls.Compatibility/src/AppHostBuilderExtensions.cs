// Stand-in for Microsoft.Maui.Controls.Compatibility.Hosting's UseMauiCompatibility (there are no platform renderers to register here).
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui.Controls.Compatibility.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCompatibility(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
