/*
 * Turns a bound contact string into a MAUI Command that opens it with the system launcher. Text
 * containing "@" becomes a mailto URI, text made only of digits, spaces, dashes and plus signs
 * becomes a tel URI, and anything else is parsed as a URI as it stands.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class ContactCommandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value?.ToString();
            if (!string.IsNullOrWhiteSpace(str))
            {
                Uri uri;
                // A value that already starts with "mailto:" skips this branch and is parsed
                // unchanged in the final branch.
                if (str.Contains("@") && !str.StartsWith("mailto:"))
                {
                    // email address
                    uri = new Uri("mailto:" + str);
                }
                else if (str.All((x) => { return char.IsDigit(x) || x == ' ' || x == '-' || x == '+'; }))
                {
                    // might be a phone number
                    uri = new Uri("tel:" + str);
                }
                else
                {
                    uri = new Uri(str);
                }
                // The URI is built before the command is created, so text that Uri cannot parse
                // throws during conversion, not when the command runs.
                return new Command(async () => await Launcher.OpenAsync(uri));
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
