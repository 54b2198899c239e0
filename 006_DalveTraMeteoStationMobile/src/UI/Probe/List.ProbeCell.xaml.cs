/*
 * Builds one row template for the probe list in code, as a ViewCell holding a grid of labels and
 * an image. The labels bind to properties of the row's BindingContext: Variety, Name and Area,
 * plus Timestamp, Value, ValueText and MeasureUnitIfHasValue under ProbeMeasure. Styles, colors
 * and converters come by key from FindResource, which searches the page's resources first and then
 * the application's. The value and unit labels take their visibility from
 * isNotNullOrWhiteSpaceConverter, and a symbol label covering the same column takes its visibility
 * from isNullOrWhiteSpaceConverter.
 */
using System.Collections.Generic;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using iOSCell = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Cell;

namespace DalveTra.MeteoStation.Mobile.UI.Probe {
    public partial class List : CommonContentPage {
        /// <summary>
        /// Each call returns a new cell and grid, so no views are shared between rows. Only the
        /// resource objects looked up by key are reused.
        /// </summary>
        ViewCell CreateProbeCell ()
        {
            var cell = new ViewCell ();
            // The iOS-specific default cell background is made transparent so the grid's own
            // background colors the row. Other platforms ignore this property.
            cell.SetValue (iOSCell.DefaultBackgroundColorProperty, Colors.Transparent);

            // The four rows total 30+15+15+30 = 90 units of height. The date spans rows 0–1 (45)
            // and the time spans rows 2–3 (45), so the two halves meet at the midline. The columns
            // are 80 for date and time, a star column for the titles, 55 for the value and unit,
            // and 22 for the image.
            var grid = new Grid {
                ColumnSpacing = 3,
                RowSpacing = 0,
                Padding = new Thickness (5, 0, 5, 0),
                BackgroundColor = FindResource<Color> ("colorDarkSemiTransparentContainer"),
                RowDefinitions = {
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = 15 },
                    new RowDefinition { Height = 15 },
                    new RowDefinition { Height = 30 },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = 80 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 55 },
                    new ColumnDefinition { Width = 22 },
                },
            };

            var lblDate = new Label { StyleId = "lblDate" };
            Grid.SetColumn (lblDate, 0);
            Grid.SetRow (lblDate, 0);
            Grid.SetRowSpan (lblDate, 2);
            // "{0:d}" and "{0:t}" are the standard .NET short date and short time formats. They
            // are applied to the same Timestamp, so the date and the hour come from one value.
            lblDate.SetBinding (Label.TextProperty, new Binding ("ProbeMeasure.Timestamp", stringFormat: "{0:d}"));
            lblDate.Style = FindResource<Style> ("forecastDateLabel");
            // End alignment pins the date to the bottom of the top half. The hour uses Start
            // alignment plus a 6-unit top margin, so the two labels stack close to the midline.
            lblDate.VerticalOptions = LayoutOptions.End;
            lblDate.VerticalTextAlignment = TextAlignment.End;
            // A locally set margin takes precedence over any margin the style may set.
            lblDate.Margin = new Thickness (0, 0, 0, 0);
            grid.Children.Add (lblDate);

            var lblHour = new Label { StyleId = "lblHour" };
            Grid.SetColumn (lblHour, 0);
            Grid.SetRow (lblHour, 2);
            Grid.SetRowSpan (lblHour, 2);
            lblHour.SetBinding (Label.TextProperty, new Binding ("ProbeMeasure.Timestamp", stringFormat: "{0:t}"));
            lblHour.Style = FindResource<Style> ("forecastDateLabel");
            lblHour.VerticalOptions = LayoutOptions.Start;
            lblHour.VerticalTextAlignment = TextAlignment.Start;
            lblHour.Margin = new Thickness (0, 6, 0, 0);
            grid.Children.Add (lblHour);

            var lblTitleVariety = new Label { StyleId = "lblTitleVariety" };
            Grid.SetColumn (lblTitleVariety, 1);
            Grid.SetRow (lblTitleVariety, 0);
            // The -5 bottom margin lets the variety text reach slightly below row 0 toward the
            // name.
            lblTitleVariety.Margin = new Thickness (5, 0, 0, -5);
            lblTitleVariety.SetBinding (Label.TextProperty, new Binding ("Variety"));
            lblTitleVariety.Style = FindResource<Style> ("defaultItalicLabel");
            lblTitleVariety.HorizontalTextAlignment = TextAlignment.Center;
            lblTitleVariety.VerticalTextAlignment = TextAlignment.End;
            // FillAndExpand makes the label fill its cell, so the text alignment properties decide
            // where the text sits.
            lblTitleVariety.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblTitleVariety.VerticalOptions = LayoutOptions.FillAndExpand;
            lblTitleVariety.FontSize = 18;
            grid.Children.Add (lblTitleVariety);

            var lblTitleName = new Label { StyleId = "lblTitleName" };
            Grid.SetColumn (lblTitleName, 1);
            Grid.SetRow (lblTitleName, 1);
            Grid.SetRowSpan (lblTitleName, 2);
            // The name spans rows 1–2 (30 units). The top 3 and bottom -3 margins shift the
            // centered text down by about 3 units without changing its height.
            lblTitleName.Margin = new Thickness (5, 3, 0, -3);
            lblTitleName.SetBinding (Label.TextProperty, new Binding ("Name"));
            lblTitleName.HorizontalTextAlignment = TextAlignment.Start;
            lblTitleName.VerticalTextAlignment = TextAlignment.Center;
            lblTitleName.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblTitleName.VerticalOptions = LayoutOptions.FillAndExpand;
            lblTitleName.FontSize = 18;
            grid.Children.Add (lblTitleName);

            var lblTitleArea = new Label { StyleId = "lblTitleArea" };
            Grid.SetColumn (lblTitleArea, 1);
            Grid.SetRow (lblTitleArea, 3);
            lblTitleArea.Margin = new Thickness (5, 0, 0, 3);
            lblTitleArea.SetBinding (Label.TextProperty, new Binding ("Area"));
            lblTitleArea.HorizontalTextAlignment = TextAlignment.Start;
            lblTitleArea.VerticalTextAlignment = TextAlignment.Start;
            lblTitleArea.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblTitleArea.VerticalOptions = LayoutOptions.FillAndExpand;
            lblTitleArea.FontSize = 14;
            grid.Children.Add (lblTitleArea);

            var lblValue = new Label { StyleId = "lblValue" };
            Grid.SetColumn (lblValue, 2);
            Grid.SetRow (lblValue, 0);
            Grid.SetRowSpan (lblValue, 2);
            lblValue.HorizontalOptions = LayoutOptions.Center;
            lblValue.VerticalOptions = LayoutOptions.End;
            // The margin is not fixed. It is derived from ProbeMeasure.Value by the
            // padLeftNegativeConverter resource, with the marginValue resource passed as the
            // converter parameter.
            lblValue.SetBinding (View.MarginProperty, new Binding ("ProbeMeasure.Value",
                converter: FindResource<IValueConverter> ("padLeftNegativeConverter"),
                converterParameter: FindResource<object> ("marginValue")));
            lblValue.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ProbeMeasure.Value",
                converter: FindResource<IValueConverter> ("isNotNullOrWhiteSpaceConverter")));
            // The text comes from ValueText, while visibility and margin are driven by Value, a
            // separate property.
            lblValue.SetBinding (Label.TextProperty, new Binding ("ProbeMeasure.ValueText"));
            lblValue.Style = FindResource<Style> ("measureValueLabel");
            grid.Children.Add (lblValue);

            var lblUnit = new Label { StyleId = "lblUnit" };
            Grid.SetColumn (lblUnit, 2);
            Grid.SetRow (lblUnit, 2);
            Grid.SetRowSpan (lblUnit, 2);
            lblUnit.HorizontalOptions = LayoutOptions.Center;
            lblUnit.VerticalOptions = LayoutOptions.Start;
            lblUnit.Margin = new Thickness (0, 6, 0, 0);
            lblUnit.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ProbeMeasure.Value",
                converter: FindResource<IValueConverter> ("isNotNullOrWhiteSpaceConverter")));
            // The unit text comes from its own property, MeasureUnitIfHasValue. Its visibility
            // uses the same converter and source as the value label.
            lblUnit.SetBinding (Label.TextProperty, new Binding ("ProbeMeasure.MeasureUnitIfHasValue"));
            lblUnit.Style = FindResource<Style> ("measureUnitLabel");
            grid.Children.Add (lblUnit);

            // This label spans all four rows of column 2, on top of the value and unit labels. Its
            // visibility uses the opposite-named converter on the same Value.
            var lblValueSign = new Label { StyleId = "lblValueSign" };
            Grid.SetColumn (lblValueSign, 2);
            Grid.SetRow (lblValueSign, 0);
            Grid.SetRowSpan (lblValueSign, 4);
            lblValueSign.Margin = new Thickness (0, 0, 0, 3);
            lblValueSign.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ProbeMeasure.Value",
                converter: FindResource<IValueConverter> ("isNullOrWhiteSpaceConverter")));
            // The fixed glyph is drawn with the symbolLabel style at size 24.
            lblValueSign.Text = "\uF021";
            lblValueSign.Style = FindResource<Style> ("symbolLabel");
            lblValueSign.HorizontalTextAlignment = TextAlignment.Center;
            lblValueSign.VerticalTextAlignment = TextAlignment.Center;
            lblValueSign.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblValueSign.VerticalOptions = LayoutOptions.FillAndExpand;
            lblValueSign.FontSize = 24;
            grid.Children.Add (lblValueSign);

            // The image sits in the 22-wide last column, requests 16×27 and is centered vertically
            // across all four rows. It is loaded from an app file named navforward.png.
            var imgForward = new Image ();
            Grid.SetColumn (imgForward, 3);
            Grid.SetRow (imgForward, 0);
            Grid.SetRowSpan (imgForward, 4);
            imgForward.HeightRequest = 27;
            imgForward.WidthRequest = 16;
            imgForward.HorizontalOptions = LayoutOptions.Start;
            imgForward.VerticalOptions = LayoutOptions.Center;
            imgForward.Source = ImageSource.FromFile ("navforward.png");
            grid.Children.Add (imgForward);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// A key found in the page's dictionary shadows the same key at application level. A
        /// missing key returns default(T), which is null for the reference types requested here. A
        /// stored value of the wrong type throws InvalidCastException at the cast.
        /// </summary>
        T FindResource<T> (string key)
        {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return (T)value;
            // The null-conditional covers the case where Application.Current is null. The out
            // variable from the first lookup is reused for this one.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
                return (T)value;
            return default (T);
        }
    }
}
