/*
 * Adapts a web field into a map region. Identity, name and bounds come straight from the wrapped
 * field, and holes come from its contours. OverlayProperties turns the measure that MeasureKey
 * selects from Measures into the text lines drawn over the region.
 */
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class FieldRegion(Web.Models.Field field, Dictionary<string, IMeasureModel>? measures) : IMapRegion
{
    public FieldRegion(Web.Models.Field field) : this(field, null)
    {
    }

    public Web.Models.Field Field
    {
        get { return @field; }
    }

    public string? TemporaryID { get; set; }

    public int ID
    {
        get { return @field.ID; }
    }

    public string Name
    {
        get { return @field.Name; }
    }

    public Location[] Bounds
    {
        get { return @field.Bounds; }
    }

    public Location[][]? Holes
    {
        // Contours after the first are returned as holes. This is null when the field has no
        // contours.
        get { return @field.Contours?.Skip(1)?.ToArray(); }
    }

    /// <summary>
    /// Defaults to the key of the first enumerated measure, so an empty or null dictionary leaves
    /// it null.
    /// </summary>
    public string? MeasureKey { get; set; } = measures?.FirstOrDefault().Key;

    public Dictionary<string, IMeasureModel>? Measures { get; set; } = measures;

    public bool OmitMeasureUnit { get; set; }

    public Color StrokeColor { get; set; }

    public IEnumerable<string>? OverlayProperties
    {
        get
        {
            if (MeasureKey != null && Measures != null && Measures.TryGetValue(MeasureKey, out IMeasureModel? measure) && measure != null)
            {
                // The two precipitation keys always keep their unit and add a second line with the
                // time since the measure's timestamp.
                bool isMultiline = MeasureKey == "PrecipitationExpected" || MeasureKey == "PrecipitationLastDate";

                if (measure is MeasureModel)
                {
                    string? measureValue = OmitMeasureUnit && !isMultiline
                        ? (measure as MeasureModel)?.ValueText
                        : (measure as MeasureModel)?.DisplayValue;

                    if (MeasureKey == "AirTemperatureSum")
                    {
                        // The sign is appended after the text is chosen, so a sum shown without
                        // its unit still ends in a degree sign.
                        measureValue += "°";
                    }

                    yield return measureValue!;
                }

                if (isMultiline)
                {
                    yield return Converters.TimeSinceNowConverter.Get(measure.Timestamp);
                }
            }
            else
            {
                // A missing key or measure yields one empty line rather than no lines.
                yield return string.Empty;
            }
        }
    }
}
