// Stands in for the app's web API: the in-memory state (accounts, sessions, stations and their series, grants, alarms, farms), built from seed.json at start.
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using Alarm = DalveTra.MeteoStation.Web.Models.Alarm;

namespace DalveTra.MeteoStation.Server;

public class Account
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string PhoneNumberRegionCode { get; set; }
    public bool IsTechnicalSupportRequested { get; set; }
    public bool IsProductInformationRequested { get; set; }
    public string LeadSource { get; set; }
    public string Culture { get; set; }
    public string PushNotificationToken { get; set; }
    public List<Feature> Subscriptions { get; set; } = new();
    public GrowingDegreeDay Gdd { get; set; }
    public bool IsDeleted { get; set; }
}

public class Installation
{
    public string Token { get; set; }
    public int AccountId { get; set; }
    public bool IsConfirmed { get; set; }
    public string SecurityCode { get; set; }
    public bool IsPhoneConfirmation { get; set; }
}

public class Session
{
    public string AccessToken { get; set; }
    public int AccountId { get; set; }
    public DateTimeOffset Expires { get; set; }
}

public class Series
{
    public MeasureType Type { get; set; }
    public int? Port { get; set; }
    public string Unit { get; set; }
    public decimal? Depth { get; set; }
    public List<DateTimeOffset> Times { get; } = new();
    public List<decimal> Values { get; } = new();

    public IEnumerable<(DateTimeOffset Time, decimal Value)> Between(DateTimeOffset start, DateTimeOffset end)
    {
        for (int i = 0; i < Times.Count; i++)
        {
            if (Times[i] >= start && Times[i] <= end)
            {
                yield return (Times[i], Values[i]);
            }
        }
    }
}

public class Station
{
    public int Id { get; set; }
    public string SerialHex { get; set; }
    public string SerialText { get; set; }
    public int? OwnerId { get; set; }
    public string Name { get; set; }
    public Location Point { get; set; }
    public decimal? Altitude { get; set; }
    public TimeSpan Offset { get; set; }
    public DateTime Installed { get; set; }
    public string SupportEmail { get; set; }
    public string SupportPhone { get; set; }
    public List<Series> Series { get; } = new();
    public List<DevicePosition> Positions { get; } = new();
    public DeviceCalibration Calibration { get; set; }
    public List<Web.Models.RemoteControl.OutputModel> Outputs { get; set; } = new();
    public List<Web.Models.RemoteControl.OutputState> OutputStates { get; } = new();
    public Dictionary<string, bool?> OutputCurrent { get; } = new();
    public string Pin { get; set; }
    public string TemporaryId { get; set; }
    public bool IsShared { get; set; } = true;
    public NetworkConnectionSettings Network { get; set; }
    public DateTimeOffset? TrackingStart { get; set; }
    public DateTimeOffset? TrackingEnd { get; set; }
    public List<Location> Track { get; set; }

    public MeasureType MeasureTypes => Series.Select(x => x.Type).Aggregate((MeasureType)0, (a, b) => a | b);
}

public class ExportRequest
{
    public string TicketKey { get; set; }
    public int AccountId { get; set; }
    public Web.Models.ClientUserRequest.DeviceMeasurementExportRequest Request { get; set; }
    public DateTime Registered { get; set; }
    public int Rows { get; set; }
}

public class Grant
{
    public int Id { get; set; }
    public int DeviceId { get; set; }
    public int OwnerId { get; set; }
    public int? RecipientId { get; set; }
    public string RecipientUserName { get; set; }
    public GrantRight Rights { get; set; }
    public GrantType Type { get; set; } = GrantType.Shared;
    public string Notes { get; set; }
    public DateTime Expires { get; set; }
}

public class AlarmState
{
    public int DeviceId { get; set; }
    public Alarm.Settings Settings { get; set; }
    public List<Alarm.Event> Events { get; } = new();
}

public class FarmState
{
    public int Id { get; set; }
    public int OwnerId { get; set; }
    public string Name { get; set; }
    public DateTime Registered { get; set; }
}

public class FieldState
{
    public Field Field { get; set; }
    public int OwnerId { get; set; }
    public int? StationId { get; set; }
}

public class State
{
    public readonly object Sync = new();
    public DateTimeOffset LoadedAt { get; } = DateTimeOffset.UtcNow;

    public List<Account> Accounts { get; } = new();
    public List<Installation> Installations { get; } = new();
    public Dictionary<string, Session> Sessions { get; } = new();
    public List<Station> Stations { get; } = new();
    public List<Grant> Grants { get; } = new();
    public List<SeedProvider> Providers { get; } = new();
    public List<SeedDailyForecast> DailyForecast { get; } = new();
    public List<Alarm.Settings> AlarmTemplates { get; } = new();
    public List<AlarmState> Alarms { get; } = new();
    public List<CropVarietyDefinition> Varieties { get; } = new();
    public List<FarmState> Farms { get; } = new();
    public List<FieldState> Fields { get; } = new();
    public List<Notification> Notifications { get; } = new();
    public List<PhoneNumberRegion> PhoneRegions { get; } = new();
    public List<SeedPlace> Places { get; } = new();
    public GrowingDegreeDay GddDefaults { get; set; }
    public List<object> Telemetry { get; } = new();
    public Dictionary<string, Web.Models.Nitro.NitrogenRecommendationRequest> NitroRequests { get; } = new();
    public List<Web.Models.Nitro.NitrogenRecommendation> Recommendations { get; } = new();
    public List<ExportRequest> Exports { get; } = new();

    private int nextId = 1000;
    public int NextId() => Interlocked.Increment(ref nextId);

    public static State FromSeed(SeedFile seed)
    {
        var state = new State();
        var now = state.LoadedAt;

        foreach (var a in seed.Accounts)
        {
            state.Accounts.Add(new Account
            {
                Id = a.Id,
                Name = a.Name,
                Email = a.Email,
                PhoneNumber = a.PhoneNumber,
                PhoneNumberRegionCode = a.PhoneNumberRegionCode,
                Subscriptions = a.Subscriptions.Select(x => System.Enum.Parse<Feature>(x)).ToList(),
            });
            if (!string.IsNullOrEmpty(a.InstallationToken))
            {
                state.Installations.Add(new Installation { Token = a.InstallationToken, AccountId = a.Id, IsConfirmed = true });
            }
        }

        state.Providers.AddRange(seed.ForecastProviders);
        state.DailyForecast.AddRange(seed.DailyForecast.OrderBy(x => x.Day));

        foreach (var s in seed.Stations)
        {
            state.Stations.Add(BuildStation(s, now));
        }

        foreach (var g in seed.Grants)
        {
            var recipient = state.Accounts.FirstOrDefault(x => x.Id == g.Recipient);
            state.Grants.Add(new Grant
            {
                Id = g.Id,
                DeviceId = g.Device,
                OwnerId = g.Owner,
                RecipientId = g.Recipient,
                RecipientUserName = recipient?.Email,
                Rights = System.Enum.Parse<GrantRight>(g.Rights),
                Notes = g.Notes,
                Expires = now.UtcDateTime.Date.AddDays(g.ExpiresInDays),
            });
        }

        foreach (var t in seed.AlarmTemplates)
        {
            state.AlarmTemplates.Add(TemplateSettings(t));
        }
        foreach (var a in seed.Alarms)
        {
            var template = state.AlarmTemplates.First(x => x.TemplateID == a.Template);
            var settings = Clone(template);
            settings.ID = a.Id;
            settings.IsEditable = true;
            settings.IsActive = a.Active;
            var alarm = new AlarmState { DeviceId = a.Device, Settings = settings };
            state.Alarms.Add(alarm);
            state.EvaluateAlarm(alarm);
        }

        foreach (var v in seed.Varieties)
        {
            state.Varieties.Add(new CropVarietyDefinition
            {
                Type = System.Enum.Parse<CropType>(v.Type),
                Variety = System.Enum.Parse<CropVariety>(v.Variety),
                ID = $"{v.Type}:{v.Variety}",
                InternationalName = v.Name,
                LocalizedName = v.Name,
                ManufacturerInternationalName = v.Manufacturer,
                ManufacturerLocalizedName = v.Manufacturer,
                IsCalibrated = v.Calibrated,
            });
        }

        foreach (var f in seed.Farms)
        {
            state.Farms.Add(new FarmState { Id = f.Id, OwnerId = f.Owner, Name = f.Name, Registered = now.UtcDateTime.Date.AddDays(-400) });
            foreach (var sf in f.Fields)
            {
                var cropType = System.Enum.Parse<CropType>(sf.Crop);
                var variety = state.Varieties.FirstOrDefault(x => x.Type == cropType && x.Variety.ToString() == sf.Variety);
                var seeding = now.UtcDateTime.Date.AddDays(-sf.SeedingDaysAgo);
                var points = sf.Points.Select(p => new Location(p[0], p[1])).ToArray();
                var field = new Field
                {
                    ID = sf.Id,
                    FarmID = f.Id,
                    FarmName = f.Name,
                    Name = sf.Name,
                    Area = sf.Area,
                    Bounds = points,
                    Contours = new[] { points },
                    Crop = new Crop { ID = cropType, Variety = variety?.LocalizedName, StartDate = seeding },
                    CropVariety = variety,
                    Registered = now.UtcDateTime.Date.AddDays(-sf.SeedingDaysAgo - 10),
                };
                field.BusinessYears = new Dictionary<int, Crop> { [seeding.Year] = field.Crop };
                state.Fields.Add(new FieldState { Field = field, OwnerId = f.Owner, StationId = sf.Station });
            }
        }

        foreach (var n in seed.Notifications)
        {
            state.Notifications.Add(new Notification
            {
                ID = n.Id,
                Title = n.Title,
                Content = n.Content,
                Type = n.Type,
                ValidForClientUserID = n.Account,
                Registered = now.UtcDateTime.AddDays(-n.ValidFromDaysAgo),
                ValidFrom = now.UtcDateTime.AddDays(-n.ValidFromDaysAgo),
                ValidTo = now.UtcDateTime.AddDays(-n.ValidFromDaysAgo + n.ValidForDays),
            });
        }

        state.PhoneRegions.AddRange(seed.PhoneRegions.Select(x => new PhoneNumberRegion { RegionCode = x.RegionCode, DialCode = x.DialCode, Title = x.Title }));
        state.Places.AddRange(seed.Places);

        if (seed.GddDefaults != null)
        {
            state.GddDefaults = new GrowingDegreeDay
            {
                Unit = System.Enum.Parse<TemperatureUnit>(seed.GddDefaults.Unit),
                Crops = seed.GddDefaults.Crops.ToDictionary(
                    x => (int)System.Enum.Parse<CropType>(x.Key),
                    x => new GrowingDegreeDay.Range { Min = x.Value[0], Max = x.Value[1] }),
            };
        }

        return state;
    }

    // ---- series ---------------------------------------------------------------------------

    private static Station BuildStation(SeedStation s, DateTimeOffset now)
    {
        var offset = TimeSpan.FromMinutes(s.TimeZoneOffsetMinutes);
        var station = new Station
        {
            Id = s.Id,
            SerialHex = s.SerialHex,
            SerialText = s.SerialText,
            OwnerId = s.Owner,
            Name = s.Name,
            Point = new Location(s.Latitude, s.Longitude),
            Altitude = s.Altitude,
            Offset = offset,
            Installed = now.UtcDateTime.Date.AddDays(-s.InstalledDaysAgo),
            SupportEmail = s.SupportEmail,
            SupportPhone = s.SupportPhone,
            Pin = s.Pin ?? s.SerialText?[^4..],
            Network = s.Network,
            Outputs = s.Outputs.Select(x => new Web.Models.RemoteControl.OutputModel { Key = x.Key, Name = x.Name }).ToList(),
        };
        foreach (var o in station.Outputs)
        {
            station.OutputCurrent[o.Key] = false;
        }
        if (s.Track?.Count > 0)
        {
            // Tracking is on (for a day more) since the first tracked position.
            station.Track = s.Track.Select(p => new Location(p[0], p[1])).ToList();
            station.TrackingStart = now.AddHours(1 - s.Track.Count);
            station.TrackingEnd = now.AddDays(1);
        }
        if (s.Owner != null)
        {
            station.Positions.Add(new DevicePosition
            {
                ID = s.Id * 10,
                Registered = station.Installed,
                Point = station.Point,
                Altitude = s.Altitude,
                Name = s.Name,
                LocalTimeZoneOffset = s.TimeZoneOffsetMinutes,
            });
        }

        var interval = TimeSpan.FromMinutes(s.IntervalMinutes);
        var endTicks = now.UtcTicks - now.UtcTicks % interval.Ticks;
        var end = new DateTimeOffset(endTicks, TimeSpan.Zero);
        var start = end.AddDays(-s.Days);

        int index = 0;
        foreach (var sensor in s.Sensors)
        {
            var rnd = new Random(s.RandomSeed * 100 + index++);
            var type = System.Enum.Parse<MeasureType>(sensor.Type);
            var series = new Series { Type = type, Port = sensor.Port, Unit = sensor.Unit, Depth = sensor.Depth };
            // one drift value a day, interpolated between days, so days differ but change smoothly
            var drift = Enumerable.Range(0, s.Days + 2).Select(_ => rnd.NextDouble() * 2 - 1).ToArray();
            bool raining = false;
            for (var t = start; t <= end; t += interval)
            {
                var local = t.ToOffset(offset);
                double hour = local.TimeOfDay.TotalHours;
                double dayPos = (t - start).TotalDays;
                int d = (int)dayPos;
                double dayDrift = drift[d] + (drift[d + 1] - drift[d]) * (dayPos - d);
                double value;
                if (type == MeasureType.Precipitation)
                {
                    double chance = raining ? 0.55 : sensor.RainChance;
                    raining = rnd.NextDouble() < chance;
                    value = raining ? Math.Round(rnd.NextDouble() * sensor.RainMax * interval.TotalMinutes / 15.0, 1) : 0;
                }
                else if (sensor.Daylight > 0)
                {
                    double sun = Math.Max(0, Math.Sin(Math.PI * (hour - 6) / 12));
                    value = sun > 0 ? Math.Max(0, sensor.Daylight * sun * (0.8 + 0.2 * dayDrift) + Gauss(rnd) * sensor.Noise) : 0;
                }
                else
                {
                    value = sensor.Mean
                        + sensor.Amplitude * Math.Sin(2 * Math.PI * (hour - 9) / 24)
                        + sensor.Drift * dayDrift
                        + Gauss(rnd) * sensor.Noise;
                }
                if (sensor.Min.HasValue) value = Math.Max(sensor.Min.Value, value);
                if (sensor.Max.HasValue) value = Math.Min(sensor.Max.Value, value);
                series.Times.Add(t);
                series.Values.Add(SensorMeasureModel.RoundValue((decimal)value, type, AggregationMethod.None) ?? 0);
            }
            station.Series.Add(series);
        }

        var earthTemp = station.Series.Where(x => x.Type == MeasureType.EarthTemperature && x.Port != null && x.Depth != null).ToList();
        var earthHum = station.Series.Where(x => x.Type == MeasureType.EarthHumidity && x.Port != null && x.Depth != null).ToList();
        if (earthTemp.Any() || earthHum.Any())
        {
            station.Calibration = new DeviceCalibration
            {
                SoilTemperatureDepths = earthTemp.ToDictionary(x => x.Port.Value, x => x.Depth),
                SoilMoistureDepths = earthHum.ToDictionary(x => x.Port.Value, x => x.Depth),
            };
        }
        return station;
    }

    private static double Gauss(Random rnd)
    {
        double u1 = 1.0 - rnd.NextDouble();
        double u2 = rnd.NextDouble();
        return Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Sin(2.0 * Math.PI * u2);
    }

    // ---- accounts and access -------------------------------------------------------------

    public Account AccountOf(string accessToken)
    {
        lock (Sync)
        {
            if (accessToken != null && Sessions.TryGetValue(accessToken, out var session) && session.Expires > DateTimeOffset.UtcNow)
            {
                return Accounts.FirstOrDefault(x => x.Id == session.AccountId && !x.IsDeleted);
            }
            return null;
        }
    }

    public IEnumerable<Grant> GrantsTo(Account account) =>
        Grants.Where(x => x.RecipientId == account.Id && x.Expires >= DateTime.UtcNow);

    public IEnumerable<Station> Accessible(Account account)
    {
        var granted = GrantsTo(account).Select(x => x.DeviceId).ToHashSet();
        return Stations.Where(x => x.OwnerId == account.Id || granted.Contains(x.Id));
    }

    public Station AccessibleStation(Account account, int id) => Accessible(account).FirstOrDefault(x => x.Id == id);

    public Station AccessibleStation(Account account, string serialHex) =>
        Accessible(account).FirstOrDefault(x => string.Equals(x.SerialHex, serialHex, StringComparison.OrdinalIgnoreCase));

    // ---- device models --------------------------------------------------------------------

    public DeviceModel ToDeviceModel(Station station, Account account, MeasureType? measureTypes = null)
    {
        var grant = GrantsTo(account).FirstOrDefault(x => x.DeviceId == station.Id);
        bool owned = station.OwnerId == account.Id;
        GrantRight rights = owned ? GrantRight.All | GrantRight.Alarm | GrantRight.RemoteControl : grant?.Rights ?? 0;
        var position = station.Positions.LastOrDefault();
        return new DeviceModel
        {
            ID = station.Id,
            SerialHex = station.SerialHex,
            SerialText = station.SerialText,
            Installed = station.Installed,
            OwnershipName = station.Name,
            IsAccessible = true,
            IsOwned = owned,
            GrantType = owned ? null : grant?.Type,
            IsExportAllowed = rights.HasFlag(GrantRight.Export),
            IsAlarmAllowed = rights.HasFlag(GrantRight.Alarm) && account.Subscriptions.Contains(Feature.Alarms),
            IsRemoteControlAllowed = rights.HasFlag(GrantRight.RemoteControl) && station.Outputs.Any(),
            SupportEmail = station.SupportEmail,
            SupportPhone = station.SupportPhone,
            FirstPosition = station.Positions.FirstOrDefault(),
            LastPosition = position,
            LatestData = LatestData(station, measureTypes),
            LastCalibration = station.Calibration,
            MeasureTypes = station.MeasureTypes,
            Alarm = new Alarm.DeviceAlarmSummary
            {
                PendingCount = Alarms.Where(x => x.DeviceId == station.Id).Sum(x => x.Events.Count(e => e.IsPendingAttendance)),
            },
            Forecast = ForecastSummaryOf(station),
            ForecastCatalog = Catalog(),
        };
    }

    public MeasureInfoModel LatestData(Station station, MeasureType? measureTypes = null)
    {
        var withData = station.Series.Where(x => x.Times.Count > 0).ToList();
        if (!withData.Any())
        {
            return null;
        }
        var time = withData.Max(x => x.Times[^1]);
        var model = new MeasureInfoModel
        {
            Time = time.ToOffset(station.Offset),
            Calibration = station.Calibration,
            Measures = new Dictionary<MeasureType, List<SensorMeasureModel>>(),
        };
        foreach (var series in withData)
        {
            if (measureTypes.HasValue && measureTypes.Value != 0 && !measureTypes.Value.HasFlag(series.Type))
            {
                continue;
            }
            if (series.Type == MeasureType.Precipitation)
            {
                var todayStart = new DateTimeOffset(time.ToOffset(station.Offset).Date, station.Offset);
                var lastHour = series.Between(time.AddHours(-1).AddTicks(1), time).Sum(x => x.Value);
                var today = series.Between(todayStart, time).Sum(x => x.Value);
                model.Add(
                    new SensorMeasureModel { MeasureType = series.Type, Unit = series.Unit, Value = lastHour, Aggregation = AggregationTimeSpan.LastHour, AggregationMethod = AggregationMethod.Sum },
                    new SensorMeasureModel { MeasureType = series.Type, Unit = series.Unit, Value = today, Aggregation = AggregationTimeSpan.Today, AggregationMethod = AggregationMethod.Sum });
            }
            else
            {
                model.Add(new SensorMeasureModel
                {
                    MeasureType = series.Type,
                    Port = series.Port,
                    Unit = series.Unit,
                    Value = series.Values[^1],
                    Aggregation = AggregationTimeSpan.LatestRecord,
                    AggregationMethod = AggregationMethod.None,
                });
            }
        }
        return model;
    }

    // ---- measurements ---------------------------------------------------------------------

    public static TimeSpan? BucketOf(AggregationInterval? interval) => interval switch
    {
        AggregationInterval.Hour => TimeSpan.FromHours(1),
        AggregationInterval.ThirtyMinutes => TimeSpan.FromMinutes(30),
        AggregationInterval.Day => TimeSpan.FromDays(1),
        AggregationInterval.Week => TimeSpan.FromDays(7),
        _ => null,
    };

    /// <summary>Chooses an interval for "Auto" (or an unknown name) from the length of the period.</summary>
    public static AggregationInterval AutoInterval(DateTimeOffset start, DateTimeOffset end)
    {
        var span = end - start;
        if (span <= TimeSpan.FromDays(2)) return AggregationInterval.None;
        if (span <= TimeSpan.FromDays(7)) return AggregationInterval.Hour;
        if (span <= TimeSpan.FromDays(120)) return AggregationInterval.Day;
        return AggregationInterval.Week;
    }

    /// <summary>
    /// The start of the period that a chart tab shows, ending at <paramref name="end"/>: the tab
    /// that asks hourly values shows a day, daily a week, weekly a month, monthly a year; others a day.
    /// </summary>
    public static DateTimeOffset PeriodStart(DateTimeOffset end, AggregationInterval? interval) => interval switch
    {
        AggregationInterval.Day => end.AddDays(-7),
        AggregationInterval.Week => end.AddMonths(-1),
        AggregationInterval.Month => end.AddYears(-1),
        _ => end.AddDays(-1),
    };

    public static DateTimeOffset BucketStart(DateTimeOffset t, AggregationInterval interval, TimeSpan offset)
    {
        var local = t.ToOffset(offset);
        switch (interval)
        {
            case AggregationInterval.Month:
                return new DateTimeOffset(local.Year, local.Month, 1, 0, 0, 0, offset);
            case AggregationInterval.Week:
                var day = local.Date.AddDays(-(((int)local.DayOfWeek + 6) % 7));
                return new DateTimeOffset(day, offset);
            case AggregationInterval.Day:
                return new DateTimeOffset(local.Date, offset);
            case AggregationInterval.None:
                return local;
            default:
                var size = BucketOf(interval).Value;
                var ticks = local.Ticks - local.Ticks % size.Ticks;
                return new DateTimeOffset(ticks, offset);
        }
    }

    public static AggregationMethod MethodFor(MeasureType type, string trait)
    {
        if (!string.IsNullOrWhiteSpace(trait) && System.Enum.TryParse<AggregationMethod>(trait, true, out var m) && m > AggregationMethod.None)
        {
            return m;
        }
        return type == MeasureType.Precipitation || type == MeasureType.Evapotranspiration || type == MeasureType.SunshineDuration
            ? AggregationMethod.Sum
            : AggregationMethod.Average;
    }

    public static decimal Aggregate(IEnumerable<decimal> values, AggregationMethod method) => method switch
    {
        AggregationMethod.Sum => values.Sum(),
        AggregationMethod.Min => values.Min(),
        AggregationMethod.Max => values.Max(),
        _ => values.Average(),
    };

    /// <summary>
    /// The readings of the matching sensors of one station in [start, end], grouped into buckets of
    /// the interval and aggregated, one MeasureInfoModel a bucket, oldest first.
    /// </summary>
    public List<MeasureInfoModel> Measures(Station station, DateTimeOffset start, DateTimeOffset end, MeasureType? types, int? port, string trait, AggregationInterval interval)
    {
        var result = new SortedDictionary<DateTimeOffset, MeasureInfoModel>();
        var selected = station.Series.Where(s =>
            (!types.HasValue || types.Value == 0 || types.Value.HasFlag(s.Type))
            && (port == null || s.Port == port)).ToList();
        if (types.HasValue && types.Value != 0 && types.Value.HasFlag(MeasureType.Evapotranspiration)
            && !selected.Any(x => x.Type == MeasureType.Evapotranspiration) && EvapotranspirationOf(station) is Series et)
        {
            selected.Add(et);
        }
        foreach (var series in selected)
        {
            var method = interval == AggregationInterval.None ? AggregationMethod.None : MethodFor(series.Type, trait);
            var groups = series.Between(start, end).GroupBy(x => BucketStart(x.Time, interval, station.Offset));
            foreach (var group in groups)
            {
                if (!result.TryGetValue(group.Key, out var info))
                {
                    info = new MeasureInfoModel { Time = group.Key, Measures = new Dictionary<MeasureType, List<SensorMeasureModel>>() };
                    result.Add(group.Key, info);
                }
                var measure = new SensorMeasureModel
                {
                    MeasureType = series.Type,
                    Port = series.Port,
                    Unit = series.Unit,
                    Trait = string.IsNullOrWhiteSpace(trait) ? null : trait,
                    AggregationMethod = method,
                    Value = Aggregate(group.Select(x => x.Value), method),
                };
                measure.Round();
                info.Add(measure);
            }
        }
        return result.Values.ToList();
    }

    /// <summary>
    /// Reference evapotranspiration (mm) for a station with no sensor for it, worked out as the
    /// agro statistics do: each local day's Hargreaves value from the air temperature, shared
    /// among that day's readings by the height of the sun.
    /// </summary>
    private Series EvapotranspirationOf(Station station)
    {
        var temperature = SeriesOf(station, MeasureType.AirTemperature);
        if (temperature == null)
        {
            return null;
        }
        var series = new Series { Type = MeasureType.Evapotranspiration, Unit = "mm" };
        var days = temperature.Times.Select((t, i) => (Time: t, Value: temperature.Values[i])).GroupBy(x => x.Time.ToOffset(station.Offset).Date);
        foreach (var day in days)
        {
            var et = Hargreaves(station.Point.Latitude, day.Key, day.Min(x => x.Value), day.Max(x => x.Value));
            var sun = day.Select(x => Math.Max(0, Math.Sin(Math.PI * (x.Time.ToOffset(station.Offset).TimeOfDay.TotalHours - 6) / 12))).ToList();
            var total = sun.Sum();
            foreach (var (reading, i) in day.Select((x, i) => (x, i)))
            {
                series.Times.Add(reading.Time);
                series.Values.Add(total > 0 ? et * (decimal)(sun[i] / total) : 0);
            }
        }
        return series;
    }

    public Series SeriesOf(Station station, MeasureType type, int? port = null) =>
        station.Series.FirstOrDefault(x => x.Type == type && (port == null || x.Port == port))
        ?? station.Series.FirstOrDefault(x => x.Type == type);

    /// <summary>Daily aggregates of one sensor in the station's local days, oldest first.</summary>
    public List<(DateTime Day, decimal Value, decimal Min, decimal Max, int Count)> Daily(Station station, MeasureType type, DateTimeOffset start, DateTimeOffset end)
    {
        var series = SeriesOf(station, type);
        if (series == null)
        {
            return new();
        }
        return series.Between(start, end)
            .GroupBy(x => x.Time.ToOffset(station.Offset).Date)
            .OrderBy(x => x.Key)
            .Select(g => (g.Key,
                type == MeasureType.Precipitation ? g.Sum(x => x.Value) : Math.Round(g.Average(x => x.Value), 2),
                g.Min(x => x.Value), g.Max(x => x.Value), g.Count()))
            .ToList();
    }

    /// <summary>cropRange (°C): a field's crop thresholds, the minimum as the base and the maximum as the cap on the daily mean; without it the fixed 10 °C base.</summary>
    public AgroStatistics AgroStatisticsOf(Station station, DateTime? since, DateTime? until, string provider, DateTime? seeding = null, GrowingDegreeDay.Range cropRange = null)
    {
        var first = station.Series.Where(x => x.Times.Any()).Select(x => x.Times[0]).DefaultIfEmpty(LoadedAt).Min();
        var start = since.HasValue ? new DateTimeOffset(DateTime.SpecifyKind(since.Value, DateTimeKind.Unspecified), station.Offset) : first;
        var end = until.HasValue ? new DateTimeOffset(DateTime.SpecifyKind(until.Value, DateTimeKind.Unspecified), station.Offset) : DateTimeOffset.UtcNow;
        var stats = new AgroStatistics { Range = new DateTimeRange { Since = start.ToOffset(station.Offset).DateTime, Until = end.ToOffset(station.Offset).DateTime } };

        var rain = Daily(station, MeasureType.Precipitation, start, end);
        if (rain.Any())
        {
            var all = Daily(station, MeasureType.Precipitation, first, DateTimeOffset.UtcNow);
            var last = all.LastOrDefault(x => x.Value > 0);
            var tomorrow = DailyForecastFor(station, provider).FirstOrDefault(x => x.Day == 1);
            var yearStart = new DateTimeOffset(new DateTime(DateTimeOffset.UtcNow.ToOffset(station.Offset).Year, 1, 1), station.Offset);
            stats.Precipitation = new PrecipitationSummary
            {
                Since = SinceStart(stats, rain.Select(x => x.Value)),
                Last = last.Count > 0 ? new KeyValueModel<DateTime, decimal>(last.Day, last.Value) : null,
                SinceStartOfYear = new KeyValueModel<DateTime, decimal>(yearStart.DateTime, all.Where(x => x.Day >= yearStart.Date).Sum(x => x.Value)),
                SinceSeeding = seeding.HasValue ? new KeyValueModel<DateTime, decimal>(seeding.Value, all.Where(x => x.Day >= seeding.Value.Date).Sum(x => x.Value)) : null,
                Expected = tomorrow != null ? new KeyValueModel<DateTime, decimal>(DateTimeOffset.UtcNow.ToOffset(station.Offset).Date.AddDays(1), tomorrow.Precipitation) : null,
            };
        }

        var temp = Daily(station, MeasureType.AirTemperature, start, end);
        if (temp.Any())
        {
            const decimal chill = 7.2m;
            decimal threshold = cropRange?.Min ?? 10m, cap = cropRange?.Max ?? decimal.MaxValue;
            var gdd = temp.Select(x => new KeyValueModel<DateTime, decimal>(x.Day, Math.Max(0, Math.Round(Math.Min((x.Min + x.Max) / 2, cap) - threshold, 1)))).ToArray();
            var series = SeriesOf(station, MeasureType.AirTemperature);
            var step = series.Times.Count > 1 ? (decimal)(series.Times[1] - series.Times[0]).TotalHours : 1m;
            var chillHours = series.Between(start, end)
                .GroupBy(x => x.Time.ToOffset(station.Offset).Date)
                .OrderBy(x => x.Key)
                .Select(g => new KeyValueModel<DateTime, decimal>(g.Key, g.Count(x => x.Value < chill) * step))
                .ToArray();
            stats.Temperature = new TemperatureSummary
            {
                TemperatureThreshold = threshold,
                ChillThreshold = chill,
                VegetationStartDate = seeding,
                SumSinceVegetation = seeding.HasValue ? gdd.Where(x => x.Key >= seeding.Value.Date).Sum(x => x.Value) : null,
                ActiveSumSinceSeeding = temp.Where(x => !seeding.HasValue || x.Day >= seeding.Value.Date).Where(x => x.Value >= threshold).Sum(x => x.Value),
                EffectiveSumSinceSeeding = gdd.Where(x => !seeding.HasValue || x.Key >= seeding.Value.Date).Sum(x => x.Value),
                GrowingDegreeDays = SinceStart(stats, gdd.Select(x => x.Value)),
                ChillHours = SinceStart(stats, chillHours.Select(x => x.Value)),
                Since = SinceStart(stats, temp.Select(x => x.Value)),
            };

            // Hargreaves: ET0 = 0.0023 * Ra * (Tmean + 17.8) * sqrt(Tmax - Tmin), Ra taken from the latitude and the day
            var et = temp.Select(x => new KeyValueModel<DateTime, decimal>(x.Day, Math.Round(Hargreaves(station.Point.Latitude, x.Day, x.Min, x.Max), 2))).ToArray();
            stats.Evapotranspiration = new EvapotranspirationSummary
            {
                Since = SinceStart(stats, et.Select(x => x.Value)),
                Today = et.LastOrDefault(),
            };

            // sunshine duration: the daylight hours a day, less a share for every rainy reading of the day
            var sun = temp.Select(x =>
            {
                var daylight = DayLength(station.Point.Latitude, x.Day);
                var wet = rain.Where(r => r.Day == x.Day).Select(r => r.Value).FirstOrDefault();
                return new KeyValueModel<DateTime, decimal>(x.Day, Math.Round(Math.Max(0, daylight * (1 - Math.Min(0.9m, wet / 10m))), 1));
            }).ToArray();
            stats.SolarSummary = new SolarSummary { SunshineDuration = SinceStart(stats, sun.Select(x => x.Value)) };
        }
        return stats;
    }

    /// <summary>A "since" series as the app reads it: one entry, the total from the range's start.</summary>
    private static KeyValueModel<DateTime, decimal>[] SinceStart(AgroStatistics stats, IEnumerable<decimal> daily) =>
        new[] { new KeyValueModel<DateTime, decimal>(stats.Range.Since.Value.Date, daily.Sum()) };

    private static decimal Hargreaves(decimal latitude, DateTime day, decimal min, decimal max)
    {
        double phi = (double)latitude * Math.PI / 180;
        int j = day.DayOfYear;
        double dr = 1 + 0.033 * Math.Cos(2 * Math.PI * j / 365);
        double delta = 0.409 * Math.Sin(2 * Math.PI * j / 365 - 1.39);
        double ws = Math.Acos(Math.Clamp(-Math.Tan(phi) * Math.Tan(delta), -1, 1));
        double ra = 24 * 60 / Math.PI * 0.0820 * dr * (ws * Math.Sin(phi) * Math.Sin(delta) + Math.Cos(phi) * Math.Cos(delta) * Math.Sin(ws));
        double mean = (double)(min + max) / 2;
        double et = 0.0023 * (ra * 0.408) * (mean + 17.8) * Math.Sqrt(Math.Max(0, (double)(max - min)));
        return (decimal)Math.Max(0, et);
    }

    private static decimal DayLength(decimal latitude, DateTime day)
    {
        double phi = (double)latitude * Math.PI / 180;
        double delta = 0.409 * Math.Sin(2 * Math.PI * day.DayOfYear / 365 - 1.39);
        double ws = Math.Acos(Math.Clamp(-Math.Tan(phi) * Math.Tan(delta), -1, 1));
        return (decimal)(24 / Math.PI * ws);
    }

    // ---- forecasts --------------------------------------------------------------------------

    public SeedProvider Provider(string id) =>
        Providers.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.OrdinalIgnoreCase)) ?? Providers.FirstOrDefault();

    public ForecastCatalog Catalog() => new ForecastCatalog
    {
        Default = Providers.FirstOrDefault()?.Id,
        Options = Providers.Select(ToOption).ToArray(),
    };

    public static ForecastServiceOption ToOption(SeedProvider p) => p == null ? null : new ForecastServiceOption
    {
        ID = p.Id,
        Title = p.Title,
        Description = p.Description,
        Credits = p.Credits,
    };

    /// <summary>The seed's daily forecast placed at the station: shifted by the provider and by the station's climate.</summary>
    public List<SeedDailyForecast> DailyForecastFor(Station station, string provider)
    {
        var p = Provider(provider);
        var shift = (p?.TemperatureShift ?? 0) + (station.Id % 7) * 0.3m - 0.9m;
        return DailyForecast.Select(x => new SeedDailyForecast
        {
            Day = x.Day,
            Min = x.Min + shift,
            Max = x.Max + shift,
            Precipitation = x.Precipitation,
            Probability = x.Probability,
            Wind = x.Wind,
            Icon = x.Icon,
        }).ToList();
    }

    public ForecastResult Daily(Station station, string provider)
    {
        var today = DateTimeOffset.UtcNow.ToOffset(station.Offset).Date;
        var items = DailyForecastFor(station, provider).Select(d =>
        {
            var info = new MeasureInfoModel { Time = new DateTimeOffset(today.AddDays(d.Day), station.Offset), Measures = new() };
            info.Add(
                new SensorMeasureModel { MeasureType = MeasureType.AirTemperature, Unit = "°C", Value = d.Max, AggregationMethod = AggregationMethod.Max },
                new SensorMeasureModel { MeasureType = MeasureType.AirTemperature, Unit = "°C", Value = d.Min, AggregationMethod = AggregationMethod.Min },
                new SensorMeasureModel { MeasureType = MeasureType.Precipitation, Unit = "mm", Value = d.Precipitation, AggregationMethod = AggregationMethod.Sum },
                new SensorMeasureModel { MeasureType = MeasureType.PrecipitationProbability, Unit = "%", Value = d.Probability, AggregationMethod = AggregationMethod.Max },
                new SensorMeasureModel { MeasureType = MeasureType.WindSpeed, Unit = "m/s", Value = d.Wind, AggregationMethod = AggregationMethod.Average },
                new SensorMeasureModel { MeasureType = MeasureType.WeatherCondition, Unit = "", Value = d.Icon, AggregationMethod = AggregationMethod.None });
            return info;
        }).ToArray();
        return new ForecastResult
        {
            Items = items,
            Provider = ToOption(Provider(provider)),
            Timestamp = LoadedAt.UtcDateTime,
            Expires = DateTime.UtcNow.AddHours(1),
        };
    }

    public ForecastResult Hourly(Station station, string provider, int hours = 48)
    {
        var days = DailyForecastFor(station, provider);
        var nowLocal = DateTimeOffset.UtcNow.ToOffset(station.Offset);
        var first = new DateTimeOffset(nowLocal.Year, nowLocal.Month, nowLocal.Day, nowLocal.Hour, 0, 0, station.Offset).AddHours(1);
        var items = new List<MeasureInfoModel>();
        for (int h = 0; h < hours; h++)
        {
            var t = first.AddHours(h);
            var d = days.FirstOrDefault(x => x.Day == (t.Date - nowLocal.Date).Days) ?? days.Last();
            var temp = (d.Min + d.Max) / 2 + (d.Max - d.Min) / 2 * (decimal)Math.Sin(2 * Math.PI * (t.Hour - 9) / 24);
            // the day's rain falls in the afternoon hours, in proportion
            var rain = d.Precipitation > 0 && t.Hour >= 12 && t.Hour < 18 ? Math.Round(d.Precipitation / 6, 2) : 0;
            var info = new MeasureInfoModel { Time = t, Measures = new() };
            info.Add(
                new SensorMeasureModel { MeasureType = MeasureType.AirTemperature, Unit = "°C", Value = Math.Round(temp, 1), AggregationMethod = AggregationMethod.None },
                new SensorMeasureModel { MeasureType = MeasureType.Precipitation, Unit = "mm", Value = rain, AggregationMethod = AggregationMethod.Sum },
                new SensorMeasureModel { MeasureType = MeasureType.PrecipitationProbability, Unit = "%", Value = rain > 0 ? d.Probability : Math.Round(d.Probability / 3), AggregationMethod = AggregationMethod.None },
                new SensorMeasureModel { MeasureType = MeasureType.WindSpeed, Unit = "m/s", Value = d.Wind, AggregationMethod = AggregationMethod.None },
                new SensorMeasureModel { MeasureType = MeasureType.WeatherCondition, Unit = "", Value = d.Icon, AggregationMethod = AggregationMethod.None });
            items.Add(info);
        }
        return new ForecastResult
        {
            Items = items,
            Provider = ToOption(Provider(provider)),
            Timestamp = LoadedAt.UtcDateTime,
            Expires = DateTime.UtcNow.AddHours(1),
        };
    }

    public ForecastSummary ForecastSummaryOf(Station station)
    {
        var daily = Daily(station, null);
        return new ForecastSummary
        {
            AsOf = daily.Timestamp,
            Items = daily.Items.Take(2).Select((x, i) => new ForecastInfoModel
            {
                Time = x.Time,
                TimeSpanTitle = i == 0 ? "Today" : "Tomorrow",
                TimeSpan = TimeSpan.FromDays(1),
                Measures = x.Measures,
            }).ToArray(),
        };
    }

    // ---- alarms -----------------------------------------------------------------------------

    private static Alarm.Settings TemplateSettings(SeedAlarmTemplate t) => new Alarm.Settings
    {
        ID = 0,
        TemplateID = t.Id,
        Name = t.Name,
        Image = t.Image,
        IsEditable = false,
        IsActive = false,
        CanRepeat = true,
        Repeat = false,
        Broadcast = false,
        AggregationInterval = AggregationInterval.None,
        Thresholds = new[]
        {
            new Alarm.ThresholdScale
            {
                Sensor = t.Sensor,
                Unit = t.Unit,
                AbsoluteLow = t.AbsoluteLow,
                CriticalLow = t.CriticalLow,
                WarningLow = t.WarningLow,
                WarningHigh = t.WarningHigh,
                CriticalHigh = t.CriticalHigh,
                AbsoluteHigh = t.AbsoluteHigh,
            },
        },
        Actions = new[]
        {
            new Alarm.Action { ID = "push", Key = "PushNotification", IsDefault = true, State = true },
        },
    };

    public static Alarm.Settings Clone(Alarm.Settings s) =>
        Newtonsoft.Json.JsonConvert.DeserializeObject<Alarm.Settings>(Newtonsoft.Json.JsonConvert.SerializeObject(s));

    /// <summary>
    /// Rebuilds the alarm's events from the station's readings: one event each time a reading
    /// crosses into a warning or critical band of a threshold (the latest of them pending).
    /// </summary>
    public void EvaluateAlarm(AlarmState alarm)
    {
        var station = Stations.FirstOrDefault(x => x.Id == alarm.DeviceId);
        var attended = alarm.Events.Where(x => !x.IsPendingAttendance).Select(x => x.Timestamp).ToHashSet();
        alarm.Events.Clear();
        if (station == null || !alarm.Settings.IsActive || alarm.Settings.Thresholds == null)
        {
            return;
        }
        foreach (var threshold in alarm.Settings.Thresholds)
        {
            SensorIdentifier sensor;
            try { sensor = SensorIdentifier.Parse(threshold.Sensor); }
            catch { continue; }
            var series = SeriesOf(station, sensor.MeasureType, sensor.Port);
            if (series == null) continue;
            var from = alarm.Settings.StartDate ?? DateTimeOffset.MinValue;
            var to = alarm.Settings.EndDate ?? DateTimeOffset.MaxValue;
            AlertLevel previous = AlertLevel.Normal;
            for (int i = 0; i < series.Times.Count; i++)
            {
                var t = series.Times[i];
                if (t < from || t > to) continue;
                var v = series.Values[i];
                var level =
                    (threshold.CriticalLow.HasValue && v <= threshold.CriticalLow) || (threshold.CriticalHigh.HasValue && v >= threshold.CriticalHigh) ? AlertLevel.Critical
                    : (threshold.WarningLow.HasValue && v <= threshold.WarningLow) || (threshold.WarningHigh.HasValue && v >= threshold.WarningHigh) ? AlertLevel.Warning
                    : AlertLevel.Normal;
                if (level > previous || (level == AlertLevel.Normal && previous != AlertLevel.Normal && threshold.NotifyWhenNormal))
                {
                    var measurements = new MeasureInfoModel { Time = t.ToOffset(station.Offset), Measures = new() };
                    measurements.Add(new SensorMeasureModel { MeasureType = series.Type, Port = series.Port, Unit = series.Unit, Value = v });
                    var stamp = t.ToOffset(station.Offset);
                    alarm.Events.Add(new Alarm.Event
                    {
                        ID = alarm.Settings.ID * 100000 + i,
                        TriggerID = alarm.Settings.ID,
                        SourceID = station.SerialHex,
                        Timestamp = stamp,
                        Level = level,
                        Measurements = measurements,
                        Message = $"{alarm.Settings.Name}: {series.Type} {v} {series.Unit}",
                        IsPendingAttendance = level == AlertLevel.Critical && t > DateTimeOffset.UtcNow.AddDays(-2) && !attended.Contains(stamp),
                    });
                }
                previous = level;
            }
        }
        if (alarm.Settings.MutedUntil.HasValue && alarm.Settings.MutedUntil > DateTimeOffset.UtcNow)
        {
            foreach (var e in alarm.Events) e.IsPendingAttendance = false;
        }
    }

    public Alarm.DeviceAlarm ToDeviceAlarm(AlarmState alarm) => new Alarm.DeviceAlarm
    {
        Settings = alarm.Settings,
        Events = alarm.Events.OrderByDescending(x => x.Timestamp).Take(20).ToArray(),
        IsPendingAttendance = alarm.Events.Any(x => x.IsPendingAttendance),
    };

    // ---- fields -----------------------------------------------------------------------------

    public Station NearestStation(Account account, Field field)
    {
        var points = field.Bounds ?? field.Contours?.FirstOrDefault();
        if (points == null || points.Length == 0)
        {
            return Accessible(account).FirstOrDefault();
        }
        var lat = points.Average(x => x.Latitude);
        var lon = points.Average(x => x.Longitude);
        return Accessible(account)
            .OrderBy(x => (x.Point.Latitude - lat) * (x.Point.Latitude - lat) + (x.Point.Longitude - lon) * (x.Point.Longitude - lon))
            .FirstOrDefault();
    }

    public Field WithStatistics(FieldState state, Account account)
    {
        var field = new Field(state.Field);
        field.ID = state.Field.ID;
        field.BusinessYears = state.Field.BusinessYears;
        field.CropVariety = state.Field.CropVariety;
        var station = (state.StationId.HasValue ? AccessibleStation(account, state.StationId.Value) : null) ?? NearestStation(account, state.Field);
        if (station != null)
        {
            var seeding = state.Field.Crop?.StartDate;
            field.Statistics = AgroStatisticsOf(station, null, null, null, seeding, CropRange(account, state.Field.Crop?.ID));
            field.Measures = LatestData(station);
        }
        return field;
    }

    /// <summary>The crop's range from the account's GDD preference, else from the seeded defaults, in °C; null when neither holds the crop.</summary>
    private GrowingDegreeDay.Range CropRange(Account account, CropType? crop)
    {
        foreach (var gdd in new[] { account.Gdd, GddDefaults })
        {
            if (crop.HasValue && gdd?.Crops != null && gdd.Crops.TryGetValue((int)crop.Value, out var range) && range != null)
            {
                var celsius = ConvertDataService.GetTemperatureConvertor(gdd.Unit ?? TemperatureUnit.Celsius, TemperatureUnit.Celsius);
                return new GrowingDegreeDay.Range(range.Min.HasValue ? celsius(range.Min.Value) : null, range.Max.HasValue ? celsius(range.Max.Value) : null);
            }
        }
        return null;
    }

    /// <summary>The area of a polygon in m², as the app reads Field.Area.</summary>
    public static decimal PolygonArea(Location[] points)
    {
        if (points == null || points.Length < 3) return 0;
        double lat0 = (double)points.Average(x => x.Latitude) * Math.PI / 180;
        double sum = 0;
        for (int i = 0; i < points.Length; i++)
        {
            var a = points[i];
            var b = points[(i + 1) % points.Length];
            double ax = (double)a.Longitude * 111320 * Math.Cos(lat0), ay = (double)a.Latitude * 110540;
            double bx = (double)b.Longitude * 111320 * Math.Cos(lat0), by = (double)b.Latitude * 110540;
            sum += ax * by - bx * ay;
        }
        return Math.Round((decimal)(Math.Abs(sum) / 2));
    }
}
