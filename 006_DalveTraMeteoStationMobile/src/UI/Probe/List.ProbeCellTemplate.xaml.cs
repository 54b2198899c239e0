/*
 * Builds, entirely in code, the visual tree for one probe row in the list: a ViewCell holding a
 * four-row, four-column grid of labels and an arrow image. Every text and visibility value comes
 * from bindings, so the row shows data only once the host list assigns the cell a binding context.
 * The left column stacks a date over a time, the wide middle column holds the title, and the third
 * column shows either the value over its unit or a single symbol. Styles, colours and converters
 * are looked up by key in the application resources, so Application.Current must be set before a
 * cell is built.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using iOSCell = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Cell;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    public partial class List : CommonContentPage
    {
        /// <summary>
        /// Holds no state; its one method is a factory for the row view.
        /// </summary>
        private sealed class ProbeCellTemplate
        {
            /// <summary>
            /// Each call creates a fresh cell with its own controls, so no control is shared
            /// between rows. Declared as returning object, but the value is always the ViewCell
            /// built here.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Label labelDate;
                Label labelHour;
                Label labelTitle;
                Label labelValue;
                Label labelUnit;
                Label labelValueSign;
                Image image;
                ViewCell cell = new ViewCell();
                // Makes the iOS cell background transparent so the grid's semi-transparent
                // resource colour is the only fill seen behind the row.
                cell.SetValue(iOSCell.DefaultBackgroundColorProperty, Colors.Transparent);
                // Rows are 30, 15, 15 and 30 units, so the fixed row height is 90. Columns are 80,
                // star, 55 and 22. On a 360-wide row, padding takes 10 and three column gaps take
                // 9, leaving 360 - 10 - 9 - 80 - 55 - 22 = 184 for the title column.
                Grid grd = new Grid
                {
                    ColumnSpacing = 3,
                    RowSpacing = 0,
                    Padding = new Thickness(5, 0, 5, 0),
                    BackgroundColor = (Color) Application.Current.Resources["colorDarkSemiTransparentContainer"],

                    RowDefinitions =
                    {
                        new RowDefinition {Height = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("30")},
                        new RowDefinition {Height = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("15")},
                        new RowDefinition {Height = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("15")},
                        new RowDefinition {Height = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("30")}
                    },

                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("80")},
                        new ColumnDefinition {Width = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("*")},
                        new ColumnDefinition {Width = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("55")},
                        new ColumnDefinition {Width = (GridLength) new GridLengthTypeConverter().ConvertFromInvariantString("22")}
                    }
                };
                {
                    // Spans rows 0 and 1 (45 units) and hugs the bottom edge, so the date sits
                    // just above the grid's vertical midline.
                    labelDate = new Label
                    {
                        StyleId = "lblDate",
                        Style = (Style) Application.Current.Resources["forecastDateLabel"],
                        VerticalOptions = LayoutOptions.End,
                        VerticalTextAlignment = (TextAlignment) new TextAlignmentConverter().ConvertFromInvariantString("End"),
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    // The "d" standard format gives the short date of the current culture; the
                    // path is resolved against the row's binding context.
                    labelDate.SetBinding(Label.TextProperty, new Binding("ProbeMeasure.Timestamp", stringFormat: "{0:d}"));
                    labelDate.SetValue(Grid.ColumnProperty, 0);
                    labelDate.SetValue(Grid.RowProperty, 0);
                    labelDate.SetValue(Grid.RowSpanProperty, 2);
                    grd.Children.Add(labelDate);

                    // Mirrors the date label in rows 2 and 3, aligned to the top with a 6-unit gap
                    // below the midline.
                    labelHour = new Label
                    {
                        StyleId = "lblHour",
                        Style = (Style) Application.Current.Resources["forecastDateLabel"],
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = (TextAlignment) new TextAlignmentConverter().ConvertFromInvariantString("Start"),
                        Margin = new Thickness(0, 6, 0, 0)
                    };
                    // The "t" standard format gives the culture's short time from the same
                    // Timestamp value.
                    labelHour.SetBinding(Label.TextProperty, new Binding("ProbeMeasure.Timestamp", stringFormat: "{0:t}"));
                    labelHour.SetValue(Grid.ColumnProperty, 0);
                    labelHour.SetValue(Grid.RowProperty, 2);
                    labelHour.SetValue(Grid.RowSpanProperty, 2);
                    grd.Children.Add(labelHour);

                    // Spans all four rows, so the title is centred over the full 90-unit height.
                    labelTitle = new Label
                    {
                        StyleId = "lblTitle",
                        HorizontalTextAlignment = (TextAlignment) new TextAlignmentConverter().ConvertFromInvariantString("Start"),
                        VerticalTextAlignment = (TextAlignment) new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(5, 0, 0, 3),
                        FontSize = (double) new FontSizeConverter().ConvertFromInvariantString("18")
                    };
                    // Binds Title directly on the row's context rather than through ProbeMeasure.
                    labelTitle.SetBinding(Label.TextProperty, new Binding("Title"));
                    labelTitle.SetValue(Grid.ColumnProperty, 1);
                    labelTitle.SetValue(Grid.RowProperty, 0);
                    labelTitle.SetValue(Grid.RowSpanProperty, 4);
                    grd.Children.Add(labelTitle);

                    // The -6 bottom margin lets the value extend slightly past the midline toward
                    // the unit label below it.
                    labelValue = new Label
                    {
                        StyleId = "lblValue",
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.End,
                        Margin = new Thickness(0, 0, 0, -6)
                    };
                    // Value and unit share column 2 with the value sign. Their visibility is bound
                    // to the same ProbeMeasure.Value path, but through a different converter key
                    // than the sign uses, so the converters decide which of them appear.
                    labelValue.SetBinding(Label.IsVisibleProperty, new Binding("ProbeMeasure.Value", converter: (IValueConverter) Application.Current.Resources["isNotNullOrWhiteSpaceConverter"]));
                    // Shows ValueText, not Value itself; visibility is still driven by Value.
                    labelValue.SetBinding(Label.TextProperty, new Binding("ProbeMeasure.ValueText"));
                    labelValue.Style = (Style) Application.Current.Resources["measureValueLabel"];
                    labelValue.SetValue(Grid.ColumnProperty, 2);
                    labelValue.SetValue(Grid.RowProperty, 0);
                    labelValue.SetValue(Grid.RowSpanProperty, 2);
                    grd.Children.Add(labelValue);

                    // Sits in rows 2 and 3 under the value, offset 6 units down like the hour
                    // label.
                    labelUnit = new Label
                    {
                        StyleId = "lblUnit",
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 6, 0, 0)
                    };
                    labelUnit.SetBinding(Label.IsVisibleProperty, new Binding("ProbeMeasure.Value", converter: (IValueConverter) Application.Current.Resources["isNotNullOrWhiteSpaceConverter"]));
                    // Shows MeasureUnitIfHasValue, a separate property from the one that drives
                    // this label's visibility.
                    labelUnit.SetBinding(Label.TextProperty, new Binding("ProbeMeasure.MeasureUnitIfHasValue"));
                    labelUnit.Style = (Style) Application.Current.Resources["measureUnitLabel"];
                    labelUnit.SetValue(Grid.ColumnProperty, 2);
                    labelUnit.SetValue(Grid.RowProperty, 2);
                    labelUnit.SetValue(Grid.RowSpanProperty, 2);
                    grd.Children.Add(labelUnit);

                    // The text is a single glyph rendered through the symbolLabel style at size
                    // 24, centred across all four rows of column 2.
                    labelValueSign = new Label
                    {
                        StyleId = "lblValueSign",
                        Margin = new Thickness(0, 0, 0, 3),
                        Text = "\uF021",
                        Style = (Style) Application.Current.Resources["symbolLabel"],
                        HorizontalTextAlignment = (TextAlignment) new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                        VerticalTextAlignment = (TextAlignment) new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        FontSize = (double) new FontSizeConverter().ConvertFromInvariantString("24")
                    };
                    // Uses the isNullOrWhiteSpaceConverter resource on the same path, so this
                    // label and the value/unit pair are switched by opposite converter keys over
                    // one input.
                    labelValueSign.SetBinding(Label.IsVisibleProperty, new Binding("ProbeMeasure.Value", converter: (IValueConverter) Application.Current.Resources["isNullOrWhiteSpaceConverter"]));
                    labelValueSign.SetValue(Grid.ColumnProperty, 2);
                    labelValueSign.SetValue(Grid.RowProperty, 0);
                    labelValueSign.SetValue(Grid.RowSpanProperty, 4);
                    grd.Children.Add(labelValueSign);

                    // The image has no binding, so every row shows the same picture in the last
                    // column.
                    image = new Image();
                    image.SetValue(Grid.ColumnProperty, 3);
                    image.SetValue(Grid.RowProperty, 0);
                    image.SetValue(Grid.RowSpanProperty, 4);
                    // Requests 27 by 16 inside the 22-wide column, left-aligned and vertically
                    // centred across the 90-unit row.
                    image.SetValue(VisualElement.HeightRequestProperty, 27d);
                    image.SetValue(VisualElement.WidthRequestProperty, 16d);
                    image.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                    image.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                    // Converts the file name to an image source, the same conversion XAML applies
                    // to a string Source.
                    image.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("navforward.png"));
                    grd.Children.Add(image);
                }

                // The grid becomes the cell's only view; everything added above is reached only
                // through it.
                cell.View = grd;
                return cell;
            }
        }
    }
}
