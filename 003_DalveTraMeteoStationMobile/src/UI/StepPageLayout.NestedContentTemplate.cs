/*
 * Builds a transparent ContentView that fills its space, gets its control template from the
 * resource keyed "NestedContentTemplate", and holds a ContentPresenter as its content. The
 * template lookup checks each entry of parentValues in order and falls back to the current
 * Application's resources. If neither has the key, it throws a XamlParseException, so
 * LoadDataTemplate only succeeds where one of those sources holds it.
 */
#pragma warning disable
#nullable disable
namespace DalveTra.MeteoStation.Mobile.UI;
public partial class StepPageLayout : global::Microsoft.Maui.Controls.Grid {
private sealed partial class NestedContentTemplate{
        internal object LoadDataTemplate(){
            global::Microsoft.Maui.Controls.ContentView contentView = new global::Microsoft.Maui.Controls.ContentView
            {
                Margin = new global::Microsoft.Maui.Thickness(0, 0, 0, 0),
                HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill,
                VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill,
                BackgroundColor = global::Microsoft.Maui.Graphics.Colors.Transparent
            };
            // The lookup runs here, so a missing key throws before any content is attached and no
            // view is returned.
            contentView.SetValue(global::Microsoft.Maui.Controls.TemplatedView.ControlTemplateProperty, FindResource("NestedContentTemplate"));
            global::Microsoft.Maui.Controls.ContentPresenter contentPresenter = new global::Microsoft.Maui.Controls.ContentPresenter
            {
                HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill,
                VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill
            };
            contentView.Content = contentPresenter;
            return contentView;
        }

        private object FindResource(string key){
            if (parentValues != null)
            {
                // The first matching provider wins, so an earlier entry shadows later ones and the
                // application's resource with the same key.
                foreach (object parent in parentValues)
                {
                    // Because of short-circuiting, Resources is never read on a provider whose
                    // resources are not yet created.
                    if (parent is global::Microsoft.Maui.Controls.IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
            }
            // Application.Current can be null, and then the lookup falls straight through to the
            // exception.
            global::Microsoft.Maui.Controls.Application application = global::Microsoft.Maui.Controls.Application.Current;
            if (application != null && application.Resources.TryGetValue(key, out object applicationValue))
            {
                return applicationValue;
            }
            throw new global::Microsoft.Maui.Controls.Xaml.XamlParseException($"StaticResource not found for key {key}");
        }
    }
}
