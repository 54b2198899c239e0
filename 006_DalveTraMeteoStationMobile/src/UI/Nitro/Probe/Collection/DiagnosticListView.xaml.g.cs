using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection {

    public partial class DiagnosticListView : ListView {

        private sealed partial class ks {

            internal object LoadDataTemplate() {
                object FindResource(string key) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                    if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                        return applicationValue;
                    throw new KeyNotFoundException($"StaticResource not found for key {key}");
                }

                string Translate(string text) {
                    return (string)((IMarkupExtension)new TranslateExtension { Text = text }).ProvideValue(null);
                }

                var cell = new ViewCell();
                cell.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Cell.DefaultBackgroundColorProperty, Color.Transparent);

                var grid = new Grid();
                grid.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsMissingLeaf", converter: (IValueConverter)FindResource("isErrorColorConverter"), converterParameter: "Transparent"));
                grid.Opacity = 0.7;
                grid.ColumnSpacing = 5;
                grid.RowSpacing = 0;
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var bluetoothLabel = new Label {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(bluetoothLabel, 0);
                Grid.SetColumn(bluetoothLabel, 0);
                bluetoothLabel.Text = Translate("SymbolBluetooth");
                bluetoothLabel.Style = (Style)FindResource("symbolLabel");
                grid.Children.Add(bluetoothLabel);

                var numberLabel = new Label();
                Grid.SetRow(numberLabel, 0);
                Grid.SetColumn(numberLabel, 0);
                Grid.SetColumnSpan(numberLabel, 2);
                numberLabel.Style = (Style)FindResource("gridItemLabel");
                numberLabel.SetBinding(Label.TextProperty, new Binding("Tester.Data.Number"));
                grid.Children.Add(numberLabel);

                var batteryLabel = new Label();
                Grid.SetRow(batteryLabel, 0);
                Grid.SetColumn(batteryLabel, 2);
                batteryLabel.Style = (Style)FindResource("gridItemLabel");
                batteryLabel.SetBinding(Label.TextProperty, new Binding("Tester.Data.Battery", stringFormat: "{0:F2} V"));
                grid.Children.Add(batteryLabel);

                var temperatureLabel = new Label();
                Grid.SetRow(temperatureLabel, 0);
                Grid.SetColumn(temperatureLabel, 3);
                temperatureLabel.Style = (Style)FindResource("gridItemLabel");
                temperatureLabel.SetBinding(Label.TextProperty, new Binding("Tester.Data.Temperature", stringFormat: "{0:F2}°C"));
                grid.Children.Add(temperatureLabel);

                var spadLabel = new Label();
                Grid.SetRow(spadLabel, 0);
                Grid.SetColumn(spadLabel, 4);
                spadLabel.Style = (Style)FindResource("gridItemLabel");
                spadLabel.SetBinding(Label.TextProperty, new Binding("Tester.Data.Spad", stringFormat: "{0:F2}"));
                grid.Children.Add(spadLabel);

                var gpsLabel = new Label {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(gpsLabel, 1);
                Grid.SetColumn(gpsLabel, 0);
                gpsLabel.Text = Translate("SymbolGPS");
                gpsLabel.Style = (Style)FindResource("symbolLabel");
                grid.Children.Add(gpsLabel);

                var latitudeLabel = new Label();
                Grid.SetRow(latitudeLabel, 1);
                Grid.SetColumn(latitudeLabel, 2);
                latitudeLabel.Style = (Style)FindResource("gridItemLabel");
                latitudeLabel.SetBinding(Label.TextProperty, new Binding("Position.Data.Latitude"));
                grid.Children.Add(latitudeLabel);

                var longitudeLabel = new Label();
                Grid.SetRow(longitudeLabel, 1);
                Grid.SetColumn(longitudeLabel, 3);
                longitudeLabel.Style = (Style)FindResource("gridItemLabel");
                longitudeLabel.SetBinding(Label.TextProperty, new Binding("Position.Data.Longitude"));
                grid.Children.Add(longitudeLabel);

                cell.View = grid;
                return cell;
            }
        }
    }
}
