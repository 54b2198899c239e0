/*
 * Builds the template for the scrollable content area of a step page: a ScrollView wrapping a
 * ContentView, which hosts a ContentPresenter. The ContentView takes the "NestedContentTemplate"
 * control template when one is found, first in the resources of this layout or its ancestors, then
 * in the application's resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class StepPageLayout : Grid
{
    private DataTemplate CreateScrollableContentTemplate()
    {
        // The factory runs each time the template is instantiated, so every instance gets its own
        // view tree and repeats the resource lookup at that moment.
        return new DataTemplate(() =>
        {
            var presenter = new ContentPresenter
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };

            var contentView = new ContentView
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Colors.Transparent
            };

            if (this.TryFindResource("NestedContentTemplate", out var template))
            {
                // A value that is not a ControlTemplate becomes null here, so the presenter is
                // shown without a wrapper.
                contentView.ControlTemplate = template as ControlTemplate;
            }

            contentView.Content = presenter;

            var scrollView = new ScrollView
            {
                StyleId = "scrollView",
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Colors.Transparent,
                Content = contentView
            };

            return scrollView;
        });
    }

    private bool TryFindResource(string key, out object value)
    {
        Element element = this;
        // Walks upward from this layout, so the nearest ancestor defining the key takes precedence
        // over those further up.
        while (element != null)
        {
            if (element is VisualElement visual && visual.Resources.TryGetValue(key, out value))
            {
                return true;
            }

            element = element.Parent;
        }

        // Application-wide resources are consulted only when no element in the parent chain has
        // the key.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return true;
        }

        value = null;
        return false;
    }
}
