// Stands in for the app's web API: the shape of seed.json, the compact description that the state is built from.
using Newtonsoft.Json;

namespace DalveTra.MeteoStation.Server;

public class SeedFile
{
    public List<SeedAccount> Accounts { get; set; } = new();
    public List<SeedProvider> ForecastProviders { get; set; } = new();
    public List<SeedStation> Stations { get; set; } = new();
    public List<SeedGrant> Grants { get; set; } = new();
    public List<SeedDailyForecast> DailyForecast { get; set; } = new();
    public List<SeedAlarmTemplate> AlarmTemplates { get; set; } = new();
    public List<SeedAlarm> Alarms { get; set; } = new();
    public List<SeedVariety> Varieties { get; set; } = new();
    public List<SeedFarm> Farms { get; set; } = new();
    public List<SeedNotification> Notifications { get; set; } = new();
    public List<SeedPhoneRegion> PhoneRegions { get; set; } = new();
    public List<SeedPlace> Places { get; set; } = new();
    public SeedGdd GddDefaults { get; set; }

    public static SeedFile Load(string path)
    {
        return JsonConvert.DeserializeObject<SeedFile>(File.ReadAllText(path));
    }
}

public class SeedAccount
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string PhoneNumberRegionCode { get; set; }
    public string InstallationToken { get; set; }
    public List<string> Subscriptions { get; set; } = new();
}

public class SeedProvider
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public decimal TemperatureShift { get; set; }
    /// <summary>Credit text to its address, as the forecast footer shows them.</summary>
    public Dictionary<string, string> Credits { get; set; }
}

public class SeedStation
{
    public int Id { get; set; }
    public string SerialHex { get; set; }
    public string SerialText { get; set; }
    public int? Owner { get; set; }
    public string Name { get; set; }
    public decimal Latitude { get; set; }
    public decimal Longitude { get; set; }
    public decimal? Altitude { get; set; }
    public int TimeZoneOffsetMinutes { get; set; }
    public int InstalledDaysAgo { get; set; }
    public int IntervalMinutes { get; set; } = 15;
    public int Days { get; set; } = 14;
    public int RandomSeed { get; set; }
    public string SupportEmail { get; set; }
    public string SupportPhone { get; set; }
    public string Pin { get; set; }
    /// <summary>A station on the move: its tracker's positions [lat, lon], one an hour up to now.</summary>
    public List<decimal[]> Track { get; set; }
    public Web.Models.NetworkConnectionSettings Network { get; set; }
    public List<SeedOutput> Outputs { get; set; } = new();
    public List<SeedSensor> Sensors { get; set; } = new();
}

public class SeedOutput
{
    public string Key { get; set; }
    public string Name { get; set; }
}

public class SeedSensor
{
    public string Type { get; set; }
    public int? Port { get; set; }
    public decimal? Depth { get; set; }
    public string Unit { get; set; }
    public double Mean { get; set; }
    public double Amplitude { get; set; }
    public double Noise { get; set; }
    public double Drift { get; set; }
    public double? Min { get; set; }
    public double? Max { get; set; }
    public double RainChance { get; set; }
    public double RainMax { get; set; }
    public double Daylight { get; set; }
}

public class SeedGrant
{
    public int Id { get; set; }
    public int Device { get; set; }
    public int Owner { get; set; }
    public int? Recipient { get; set; }
    public string Rights { get; set; }
    public string Notes { get; set; }
    public int ExpiresInDays { get; set; }
}

public class SeedDailyForecast
{
    public int Day { get; set; }
    public decimal Min { get; set; }
    public decimal Max { get; set; }
    public decimal Precipitation { get; set; }
    public decimal Probability { get; set; }
    public decimal Wind { get; set; }
    public int Icon { get; set; }
}

public class SeedAlarmTemplate
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Image { get; set; }
    public string Sensor { get; set; }
    public string Unit { get; set; }
    public decimal AbsoluteLow { get; set; }
    public decimal? CriticalLow { get; set; }
    public decimal? WarningLow { get; set; }
    public decimal? WarningHigh { get; set; }
    public decimal? CriticalHigh { get; set; }
    public decimal AbsoluteHigh { get; set; }
}

public class SeedAlarm
{
    public int Id { get; set; }
    public int Device { get; set; }
    public string Template { get; set; }
    public bool Active { get; set; }
}

public class SeedVariety
{
    public string Type { get; set; }
    public string Variety { get; set; }
    public string Name { get; set; }
    public string Manufacturer { get; set; }
    public bool Calibrated { get; set; }
}

public class SeedFarm
{
    public int Id { get; set; }
    public int Owner { get; set; }
    public string Name { get; set; }
    public List<SeedField> Fields { get; set; } = new();
}

public class SeedField
{
    public int Id { get; set; }
    public string Name { get; set; }
    /// <summary>m²</summary>
    public decimal Area { get; set; }
    public int Station { get; set; }
    public string Crop { get; set; }
    public string Variety { get; set; }
    public int SeedingDaysAgo { get; set; }
    public List<decimal[]> Points { get; set; } = new();
}

public class SeedNotification
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public int Type { get; set; }
    public int ValidFromDaysAgo { get; set; }
    public int ValidForDays { get; set; }
    public int? Account { get; set; }
}

public class SeedPhoneRegion
{
    public string RegionCode { get; set; }
    public int DialCode { get; set; }
    public string Title { get; set; }
}

public class SeedPlace
{
    public string Id { get; set; }
    public string Name { get; set; }
    public decimal Latitude { get; set; }
    public decimal Longitude { get; set; }
}

public class SeedGdd
{
    public string Unit { get; set; }
    public Dictionary<string, decimal[]> Crops { get; set; } = new();
}
