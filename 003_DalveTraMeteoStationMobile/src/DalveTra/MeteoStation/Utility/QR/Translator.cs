/*
 * Converts between Data and QR text made of the prefix "METEOBOT:" followed by KEY:VALUE; pairs.
 * The shared dictionaries map the keys SN and SC to Data properties for both directions.
 */
namespace DalveTra.MeteoStation.Utility.QR
{
    public class Translator
    {
        private static readonly char[] formatKeyValueDelimiters = new char[] { formatKeyValueDelimiter };
        private static readonly char[] formatPropertyDelimiters = new char[] { formatPropertyDelimiter };

        private const int serialNumberLength = 8;
        private const int securityCodeLength = 6;
        private const string formatStartsWith = "METEOBOT:";
        private const char formatKeyValueDelimiter = ':';
        private const char formatPropertyDelimiter = ';';

        private static readonly Dictionary<string, Action<Data, string>> propertySetters = new Dictionary<string, Action<Data, string>>
        {
            { "SN", (x, value) => x.SerialNumber = value },
            { "SC", (x, value) => x.SecurityCode = value },
        };

        private static readonly Dictionary<string, Func<Data, string>> propertyGetters = new Dictionary<string, Func<Data, string>>
        {
            { "SN", (x) => x.SerialNumber },
            { "SC", (x) => x.SecurityCode },
        };

        public Data? Decode(string text)
        {
            Data data = new Data();

            // Text without the exact prefix yields null instead of an empty Data.
            if (text.StartsWith(formatStartsWith) == false)
            {
                return null;
            }

            text = text.Substring(formatStartsWith.Length);

            foreach (var property in text.Split(formatPropertyDelimiters, StringSplitOptions.RemoveEmptyEntries))
            {
                // Pairs without a value are skipped, and keys not in propertySetters are ignored.
                // Only the part before a second colon is kept as the value. For example,
                // "METEOBOT:SN:12345678;SC:ABCDEF;" sets both properties.
                var keyValue = property.Split(formatKeyValueDelimiters, StringSplitOptions.RemoveEmptyEntries);

                if (keyValue.Length > 1)
                {
                    var key = keyValue[0];
                    var value = keyValue[1];

                    if (propertySetters.ContainsKey(key))
                    {
                        propertySetters[key].Invoke(data, value);
                    }
                }
            }

            return data;
        }

        public string Encode(Data model)
        {
            // Each pair is written with a trailing semicolon, and a null property gives an empty
            // value.
            return formatStartsWith + string.Join(string.Empty, propertyGetters.Select(p => $"{p.Key}{formatKeyValueDelimiter}{p.Value.Invoke(model)}{formatPropertyDelimiter}"));
        }
    }
}
