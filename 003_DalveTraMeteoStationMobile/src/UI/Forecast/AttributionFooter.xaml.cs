/*
 * Builds a forecast attribution footer from a ViewModel. When the binding context becomes a
 * ViewModel, it rebuilds four child stacks from the last update time and from the provider's
 * description, logos and credit, source and license dictionaries. Any other context empties and
 * hides them. Each stack is cleared before it is refilled and is hidden when it receives nothing.
 * Entries with a non-blank link become tappable items that open the link in the browser, while the
 * rest are plain labels.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using System;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.UI.Forecast;

public partial class AttributionFooter : VerticalStackLayout
{
    public AttributionFooter()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // A null or non-ViewModel context takes the else branch, so stale content never survives a
        // context change.
        if (BindingContext is ViewModel viewModel)
        {
            PopulatePresentation(images, viewModel);

            // Provider may be null; Populate then receives null dictionaries and hides those
            // stacks.
            var provider = viewModel.Provider;
            Populate(credits, Text.Common.ForecastSectionCredits, provider?.Credits);
            Populate(sources, Text.Common.ForecastSectionSources, provider?.Sources);
            Populate(licenses, Text.Common.ForecastSectionLicenses, provider?.Licenses);
        }
        else
        {
            ClearContent();
        }
    }

    public void ClearContent()
    {
        images.Clear();
        images.IsVisible = false;

        credits.Clear();
        credits.IsVisible = false;

        sources.Clear();
        sources.IsVisible = false;

        licenses.Clear();
        licenses.IsVisible = false;
    }

    private void PopulatePresentation(VerticalStackLayout stack, ViewModel viewModel)
    {
        var visible = false;

        stack.Clear();

        if (viewModel.LastUpdate.HasValue)
        {
            visible = true;
            // The update time is converted to local time and formatted with the current culture's
            // short "g" pattern after a ": " separator.
            stack.Add(CreateElement(text: string.Join(": ", Text.Common.LastUpdated, viewModel.LastUpdate.Value.ToLocalTime().ToString("g"))));
        }

        var service = viewModel.Provider;
        if (!string.IsNullOrEmpty(service?.Description))
        {
            visible = true;
            stack.Add(CreateElement(text: service.Description));
        }

        if (service?.Logos is not null)
        {
            // Falls back to a density of 1 when no device info service is registered.
            var scaling = Microsoft.Maui.Controls.DependencyService
                .Get<Platform.IDeviceInfoService>()?
                .ScreenDensity ?? 1;

            foreach (var logo in service.Logos)
            {
                // The stack is marked visible for every logo entry, before it is known whether the
                // entry yields an image.
                visible = true;
                if (logo.Value?.Any() == true)
                {
                    // Picks the variant whose Scale is nearest the screen density, and breaks ties
                    // toward the larger scale. For example, at density 2 with scales 1.5 and 2.5,
                    // both are 0.5 away, but 2 - 2.5 = -0.5 sorts first, so 2.5 is chosen.
                    var src = logo.Value
                        .OrderBy(x => Math.Abs(scaling - x.Scale))
                        .ThenBy(x => scaling - x.Scale)
                        .FirstOrDefault();

                    // Only Local and Remote sources produce an image. Any other type is skipped
                    // silently.
                    if (!string.IsNullOrWhiteSpace(src.Source))
                    {
                        ImageSource? imageSource = null;
                        switch (src.Type)
                        {
                            case DalveTra.MeteoStation.Web.Models.ImageResource.SourceType.Local:
                                imageSource = ImageSource.FromFile(src.Source);
                                break;
                            case DalveTra.MeteoStation.Web.Models.ImageResource.SourceType.Remote:
                                // The Uri constructor throws on a relative or malformed string.
                                imageSource = ImageSource.FromUri(new Uri(src.Source));
                                break;
                            default:
                                break;
                        }

                        if (imageSource is not null)
                        {
                            var image = new Image
                            {
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Center,

                                HeightRequest = 20,
                                WidthRequest = 160,
                                Margin = new Thickness(22, 22),

                                Aspect = Aspect.AspectFit,

                                Source = imageSource,
                            };

                            stack.Add(image);
                        }
                    }
                }
            }
        }

        stack.IsVisible = visible;
    }

    private void Populate(VerticalStackLayout stack, string title, Dictionary<string, string> options)
    {
        stack.Clear();
        // The stack is shown only for a non-empty dictionary, so null and empty inputs both hide
        // it.
        stack.IsVisible = options?.Any() ?? false;

        if (options is not null)
        {
            // The divider and heading appear only when there are two or more entries, so a single
            // entry is shown without a title.
            if (!string.IsNullOrWhiteSpace(title) && options.Count > 1)
            {
                stack.Add(CreateHoriztonalLine());
                stack.Add(CreateLabel(title, true));
            }

            foreach (var option in options)
            {
                var element = CreateElement(option);
                stack.Add(element);
            }
        }
    }

    private static BoxView CreateHoriztonalLine()
    {
        return new BoxView
        {
            HeightRequest = 1,
            Color = ListItemView.TextColorProperty.DefaultValue as Color,
            VerticalOptions = LayoutOptions.Fill,

            Margin = new Thickness(22, 12, 22, 22),
        };
    }

    /// <summary>
    /// The key becomes the displayed text and the value becomes the link.
    /// </summary>
    private View CreateElement(KeyValuePair<string, string> option)
    {
        return CreateElement(option.Key, option.Value);
    }

    private View CreateElement(string? text = null, string? reference = null)
    {
        // A non-blank reference makes the entry tappable. Its text falls back to the reference
        // itself when text is null.
        var isEmpty = string.IsNullOrWhiteSpace(reference);
        if (!isEmpty)
        {
            return new ListItemView
            {
                HorizontalOptions = LayoutOptions.Fill,
                Text = text ?? reference,
                FontSize = 12,

                BackgroundColor = Colors.Transparent,
                Command = new Command(async () =>
                {
                    await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(reference);
                })
            };
        }

        return CreateLabel(text, false);
    }

    private static View CreateLabel(string? text, bool isGroupTitle = false)
    {
        // Group titles use a smaller font (10 vs 12) and a shallower left indent (14 vs 22) than
        // ordinary entries.
        var fontSize = isGroupTitle ? 10 : 12;
        var leftMargin = isGroupTitle ? 14d : 22;
        return new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            Text = text,
            FontSize = fontSize,
            Margin = new Thickness(leftMargin, 0),
        };
    }

    /// <summary>
    /// Carries the data the footer renders, and is read only when it is set as the binding context.
    /// </summary>
    public class ViewModel
    {
        public DateTimeOffset? LastUpdate { get; set; }

        public DalveTra.MeteoStation.Web.Models.ForecastServiceOption Provider { get; set; }
    }
}
