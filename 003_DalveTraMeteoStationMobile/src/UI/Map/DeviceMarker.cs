using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

/// <summary>
/// A station on the map: placed at its last position, named after it, and showing the latest value
/// of the measure type the map currently displays.
/// </summary>
public class DeviceMarker : IMapMarker, INotifyPropertyChanged
{
    MeasureType? displayedMeasureType;
    bool isActive;

    public DeviceModel Device { get; }

    public DeviceMarker(DeviceModel device)
    {
        Device = device;
    }

    public string TemporaryID { get; set; }

    public string ID => Device.ID.ToString();

    public string Name => Device.LastPosition?.Name;

    public string Title => Name;

    /// <summary>
    /// The latest value of the displayed measure type, empty when the station has none or is not accessible.
    /// </summary>
    public string Snippet
    {
        get
        {
            if (!IsAccessible || displayedMeasureType == null || Device.LatestData == null)
            {
                return string.Empty;
            }
            var measure = MeasureModel.FromDeviceModel(Device)
                .FirstOrDefault(x => (x.MeasureType & displayedMeasureType.Value) != 0);
            return measure?.ValueText ?? string.Empty;
        }
    }

    public Location Location => Device.LastPosition?.Point;

    public IEnumerable<string> FlagProperties => Enumerable.Empty<string>();

    public bool AllowDrag => false;

    public bool IsActive
    {
        get => isActive;
        set { isActive = value; OnPropertyChanged(); }
    }

    public bool IsAccessible => Device.IsAccessible;

    public MeasureType? DisplayedMeasureType
    {
        get => displayedMeasureType;
        set
        {
            displayedMeasureType = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(Snippet));
            OnPropertyChanged(nameof(EffectiveDisplayedMeasureType));
            OnPropertyChanged(nameof(CacheKey));
        }
    }

    public string CacheKey => GetTemplateHash(this).ToString();

    /// <summary>
    /// The colour group (Air, Rain, Wind or Soil) of the displayed measure type, which picks the
    /// marker's icon; null (the neutral icon) when the station is not accessible, nothing is
    /// displayed, or the type belongs to none of the groups.
    /// </summary>
    public MeasureType? EffectiveDisplayedMeasureType
        => IsAccessible && displayedMeasureType.HasValue ? GetMeasureGroup(displayedMeasureType.Value) : null;

    static MeasureType? GetMeasureGroup(MeasureType measureType)
    {
        switch (measureType)
        {
            case MeasureType.Air:
            case MeasureType.Rain:
            case MeasureType.Wind:
            case MeasureType.Soil:
                return measureType;
            case MeasureType.WindSpeed:
            case MeasureType.WindDirection:
                return MeasureType.Wind;
            case MeasureType.Precipitation:
            case MeasureType.PrecipitationIntensity:
            case MeasureType.PrecipitationProbability:
                return MeasureType.Rain;
            case MeasureType.EarthHumidity:
            case MeasureType.EarthTemperature:
            case MeasureType.SoilWaterContent:
            case MeasureType.SoilSalinity:
            case MeasureType.SoilMedSuction:
            case MeasureType.SoilConductivity:
                return MeasureType.Soil;
            case MeasureType.AirTemperature:
            case MeasureType.AirHumidity:
            case MeasureType.AirPressure:
            case MeasureType.DewPoint:
            case MeasureType.WetBulb:
            case MeasureType.WetBulbDepression:
            case MeasureType.HeatIndex:
            case MeasureType.WindChill:
            case MeasureType.RadiantTemperature:
                return MeasureType.Air;
            default:
                return null;
        }
    }


    public MarkerAnchor Anchor => MarkerAnchor.Bottom;

    /// <summary>
    /// What the marker's background depends on: its size (accessible or not) and its colour (the
    /// displayed measure type). Null (not a station) has its own value.
    /// </summary>
    public static ulong GetTemplateHash(DeviceMarker marker)
    {
        if (marker == null)
        {
            return 0;
        }
        ulong measureType = marker.DisplayedMeasureType.HasValue ? (ulong)marker.DisplayedMeasureType.Value : 0;
        return (measureType << 1) | (marker.IsAccessible ? 1UL : 0UL) | (1UL << 63);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
