/*
 * Checks the localization assembly's resource classes: a few known English values, exactly eight
 * classes with a ResourceManager in the Text namespace, and no public static string property of
 * any of them null or empty, reported by class and property name.
 */
using System.Globalization;
using System.Reflection;
using Text = DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Tests;

public class LocalizationTests
{
    [Fact]
    public void EachTextClassAnswersItsKeys()
    {
        Assert.Equal("Abort", Text.Common.Abort);
        Assert.Equal("Air humidity", Text.Measurement.AirHumidity);
        Assert.Contains("{0}", Text.Help.AirTemperatureSum);

        var classes = typeof(Text.Common).Assembly.GetTypes()
            .Where(t => t.Namespace == "DalveTra.MeteoStation.Localization.Text" && t.GetProperty("ResourceManager") != null)
            .ToList();
        Assert.Equal(8, classes.Count);
        var missing = classes
            .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string))
                .Where(p => string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => $"{t.Name}.{p.Name}"))
            .ToList();
        Assert.Empty(missing);
    }
}
