/*
 * XAML markup extension that treats Text as a key in a resource set and returns the localized
 * string for it. Setting Class chooses both the full resource name and the assembly that holds it.
 * On iOS and Android the constructor takes the culture from ILocalizeService. ProvideValue then
 * looks the key up, falls back to the key itself, and optionally passes the result through
 * Converter.
 */
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using System.Reflection;
using System.Resources;

namespace DalveTra.MeteoStation.Mobile.UI
{
    // You exclude the 'Extension' suffix when using in XAML
    [Microsoft.Maui.Controls.Xaml.AcceptEmptyServiceProvider]
    [ContentProperty("Text")]
    public class TranslateExtension : Microsoft.Maui.Controls.Xaml.IMarkupExtension
    {
        /// <summary>
        /// Stays null off iOS and Android, and ResourceManager then uses the current UI culture.
        /// </summary>
        readonly System.Globalization.CultureInfo ci = null;
        const string DefaultResourceNamespace = "DalveTra.MeteoStation.Mobile.Resources";
        const string CommonResourceNamespace = "DalveTra.MeteoStation.Localization.Text";
        string className;

        public IValueConverter Converter { get; set; }

        public string Class
        {
            get => className;
            set
            {
                // These five names resolve to the shared localization assembly; every other name
                // is expected in this app's Resources namespace.
                switch (value)
                {
                    case nameof(Localization.Text.CropVariety):
                    case nameof(Localization.Text.Nitro):
                    case nameof(Localization.Text.Measurement):
                    case nameof(Localization.Text.Help):
                    case nameof(Localization.Text.Common):
                        // Example: "Help" becomes "DalveTra.MeteoStation.Localization.Text.Help".
                        className = $"{CommonResourceNamespace}.{value}";
                        Assembly = typeof(Localization.Text.CropVariety).GetTypeInfo().Assembly;
                        break;
                    default:
                        // Example: "AppResources" becomes
                        // "DalveTra.MeteoStation.Mobile.Resources.AppResources".
                        className = $"{DefaultResourceNamespace}.{value}";
                        Assembly = typeof(AppResources).GetTypeInfo().Assembly;
                        break;
                }
            }
        }

        /// <summary>
        /// Assigned only by the Class setter, so it always matches className.
        /// </summary>
        Assembly Assembly { get; set; }

        public TranslateExtension()
        {
            // init CultureInfo
            if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS || Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
            {
                ci = DependencyService.Get<ILocalizeService>().GetCurrentCultureInfo();
            }
            // default class = "AppResources"
            this.Class = "AppResources";
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // With no key, the result is an empty string.
            if (Text == null)
                return "";

            var translation = new ResourceManager(Class, Assembly).GetString(Text, ci);
            // A missing key shows the key text instead of nothing.
            if (translation == null)
                translation = Text;

            if (Converter is not null)
                translation = (string)Converter.Convert(translation, typeof(string), null, ci);

            return translation;
        }
    }
}
