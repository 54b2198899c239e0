// Stands in for the app's web API: DeviceSetup (verify, register, position, calibrate, transfer), Export, Status/Transmission and Track.
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;
using DalveTra.MeteoStation.Web.Models.Diagnostics;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Server;

public static class SetupEndpoints
{
    private static readonly string[] GetOrPost = { "GET", "POST" };

    public static void Map(WebApplication app, State state)
    {
        // ---- DeviceSetup ----

        app.MapGet("/api/DeviceSetup/Index", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                return Api.Json(state.Stations.Where(x => x.OwnerId == account.Id).Select(x => state.ToDeviceModel(x, account)).ToArray());
            }
        });

        app.MapGet("/api/DeviceSetup/Get/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var station = Owned(state, account, id);
                return station == null ? Api.NotFound("The station was not found.") : Api.Json(Summary(state, station));
            }
        });

        // serial number and PIN (from the label or its QR code) -> the station's id, which Register then takes
        app.MapPost("/api/DeviceSetup/Verify", async (HttpContext context) =>
        {
            var model = await Api.Body<DeviceVerification>(context.Request);
            if (model == null || string.IsNullOrWhiteSpace(model.SerialText))
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["SerialText"] = new[] { "The serial number is required." } });
            }
            lock (state.Sync)
            {
                var station = state.Stations.FirstOrDefault(x => x.SerialText == model.SerialText.Trim()
                    || string.Equals(x.SerialHex, model.SerialText.Trim(), StringComparison.OrdinalIgnoreCase));
                if (station == null || station.Pin != model.PIN?.Trim())
                {
                    return Api.BadRequest("The serial number or the PIN is not valid.");
                }
                if (station.OwnerId != null)
                {
                    return Api.BadRequest("The station is already registered.");
                }
                station.TemporaryId = Guid.NewGuid().ToString("N");
                // The app reads the station's ID (DeviceRegisterWizardService.Verify).
                return Api.Json(station.Id);
            }
        });

        app.MapPost("/api/DeviceSetup/Register/{key?}", async (HttpContext context, string key) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<DeviceRegisterRequest>(context.Request);
            lock (state.Sync)
            {
                var station = state.Stations.FirstOrDefault(x => x.TemporaryId != null && (x.TemporaryId == key || x.Id.ToString() == key || x.SerialText == key))
                    ?? (key == null ? state.Stations.FirstOrDefault(x => x.TemporaryId != null && x.OwnerId == null) : null);
                if (station == null)
                {
                    return Api.BadRequest("Verify the station first.");
                }
                if (station.OwnerId != null)
                {
                    return Api.BadRequest("The station is already registered.");
                }
                station.OwnerId = account.Id;
                station.TemporaryId = null;
                station.IsShared = model?.IsShared ?? true;
                station.Installed = DateTime.UtcNow;
                station.Name = string.IsNullOrWhiteSpace(model?.Name) ? station.SerialText : model.Name;
                return Api.Json(station.Id);
            }
        });

        app.MapPost("/api/DeviceSetup/Position/{id:int?}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<DevicePositionRequest>(context.Request);
            if (model?.Location == null)
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Location"] = new[] { "The location is required." } });
            }
            lock (state.Sync)
            {
                var station = id.HasValue ? Owned(state, account, id.Value) : null;
                if (station == null) return Api.NotFound("The station was not found.");
                var offset = TimeZoneOffset(model.TimeZoneId) ?? station.Offset;
                var position = new DevicePosition
                {
                    ID = state.NextId(),
                    Registered = DateTime.UtcNow,
                    Point = model.Location,
                    Name = string.IsNullOrWhiteSpace(model.Name) ? station.Name : model.Name,
                    Altitude = station.Altitude,
                    LocalTimeZoneOffset = (int)offset.TotalMinutes,
                };
                station.Positions.Add(position);
                station.Point = model.Location;
                station.Offset = offset;
                station.Name = position.Name;
                station.IsShared = model.IsShared;
                return Api.Json(position);
            }
        });

        app.MapPost("/api/DeviceSetup/Calibrate/{id:int?}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<DeviceCalibration>(context.Request);
            if (model == null) return Api.BadRequest("The request is invalid.");
            var negative = (model.SoilMoistureDepths ?? new()).Concat(model.SoilTemperatureDepths ?? new()).Any(x => x.Value < 0);
            if (negative) return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Depths"] = new[] { "A depth cannot be negative." } });
            lock (state.Sync)
            {
                var station = id.HasValue ? Owned(state, account, id.Value) : null;
                if (station == null) return Api.NotFound("The station was not found.");
                station.Calibration = model;
                return Api.Json(station.Calibration);
            }
        });

        app.MapPost("/api/DeviceSetup/Transfer/{id:int?}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<DeviceTransferRequest>(context.Request);
            lock (state.Sync)
            {
                var station = id.HasValue ? Owned(state, account, id.Value) : null;
                if (station == null) return Api.NotFound("The station was not found.");
                var recipient = state.Accounts.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.Email, model?.Email, StringComparison.OrdinalIgnoreCase));
                if (recipient == null)
                {
                    return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Email"] = new[] { "No account has this e-mail address." } });
                }
                if (recipient.Id == account.Id) return Api.BadRequest("The station is already yours.");
                station.OwnerId = recipient.Id;
                state.Grants.RemoveAll(g => g.DeviceId == station.Id);
                return Api.Done("The station is transferred.");
            }
        });

        app.MapPost("/api/DeviceSetup/Edit/{id:int?}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<DeviceConfigurationSummary>(context.Request);
            if (model == null) return Api.BadRequest("The request is invalid.");
            lock (state.Sync)
            {
                var station = Owned(state, account, id ?? model.DeviceID);
                if (station == null) return Api.NotFound("The station was not found.");
                if (model.Network != null) station.Network = model.Network;
                if (!string.IsNullOrWhiteSpace(model.DeviceOwnershipName)) station.Name = model.DeviceOwnershipName;
                station.IsShared = model.IsSharingData;
                if (model.Calibration != null) station.Calibration = model.Calibration;
                return Api.Json(Summary(state, station));
            }
        });

        // ---- Export: measurement exports that the app requests ----

        app.MapGet("/api/Export/IndexDevices", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                return Api.Json(state.Accessible(account)
                    .Select(x => state.ToDeviceModel(x, account))
                    .Where(x => x.IsExportAllowed)
                    .Select(x => new DeviceMeasurementExportModel
                    {
                        ID = x.ID,
                        OwnershipName = x.OwnershipName,
                        LastPosition = x.LastPosition,
                        TicketKey = state.Exports.LastOrDefault(e => e.AccountId == account.Id && e.Request.DeviceID == x.ID)?.TicketKey,
                    }).ToArray());
            }
        });

        app.MapGet("/api/Export/StatusDevice/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var station = state.AccessibleStation(account, id);
                if (station == null) return Api.NotFound("The station was not found.");
                var model = state.ToDeviceModel(station, account);
                var last = state.Exports.LastOrDefault(e => e.AccountId == account.Id && e.Request.DeviceID == id);
                return Api.Json(new ClientUserRequestStatus
                {
                    MinimumDate = station.Series.Where(x => x.Times.Any()).Select(x => x.Times[0].ToOffset(station.Offset).DateTime).DefaultIfEmpty().Min(),
                    IsAllowed = model.IsExportAllowed && account.Subscriptions.Contains(Feature.ExportDeviceMeasurements),
                    TicketKey = last?.TicketKey,
                    Message = last == null ? null : $"{last.Rows} rows prepared on {last.Registered:u}.",
                });
            }
        });

        app.MapPost("/api/Export/RequestDevice", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var request = await Api.Body<DeviceMeasurementExportRequest>(context.Request);
            if (request == null) return Api.BadRequest("The request is invalid.");
            if (request.StartDate > request.EndDate)
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["StartDate"] = new[] { "The start is after the end." } });
            }
            lock (state.Sync)
            {
                var station = state.AccessibleStation(account, request.DeviceID);
                if (station == null) return Api.NotFound("The station was not found.");
                if (!state.ToDeviceModel(station, account).IsExportAllowed || !account.Subscriptions.Contains(Feature.ExportDeviceMeasurements))
                {
                    return Api.Forbidden("Exports are not allowed for this station.");
                }
                var start = new DateTimeOffset(DateTime.SpecifyKind(request.StartDate, DateTimeKind.Unspecified), station.Offset);
                var end = new DateTimeOffset(DateTime.SpecifyKind(request.EndDate, DateTimeKind.Unspecified), station.Offset);
                var rows = state.Measures(station, start, end, null, null, null, request.AggregationInterval).Count;
                var export = new ExportRequest
                {
                    TicketKey = $"EX-{state.NextId()}",
                    AccountId = account.Id,
                    Request = request,
                    Registered = DateTime.UtcNow,
                    Rows = rows,
                };
                state.Exports.Add(export);
                Console.WriteLine($"Export {export.TicketKey}: station {station.SerialText}, {rows} rows, sent to {account.Email ?? account.PhoneNumber}");
                return Api.Json(new ClientUserRequestStatus
                {
                    IsAllowed = true,
                    TicketKey = export.TicketKey,
                    Message = $"{rows} rows are being prepared.",
                });
            }
        });

        // ---- Status: the quality of a station's transmissions, a value a day ----

        app.MapGet("/api/Status/Transmission/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var station = state.AccessibleStation(account, id);
                if (station == null) return Api.NotFound("The station was not found.");
                var series = station.Series.OrderByDescending(x => x.Times.Count).FirstOrDefault();
                var step = series != null && series.Times.Count > 1 ? series.Times[1] - series.Times[0] : TimeSpan.FromMinutes(15);
                var perDay = (int)(TimeSpan.FromDays(1) / step);
                var rssi = (series?.Times ?? new List<DateTimeOffset>())
                    .GroupBy(x => new DateTimeOffset(x.ToOffset(station.Offset).Date, station.Offset))
                    .ToDictionary(g => g.Key, g =>
                    {
                        var quality = Math.Min(100, g.Count() * 100 / perDay);
                        return new Transmission.Rssi
                        {
                            Quality = quality,
                            Capacity = g.Count(),
                            Alert = quality >= 90 ? AlertLevel.Normal : quality >= 50 ? AlertLevel.Warning : AlertLevel.Critical,
                        };
                    });
                var latest = series?.Times.LastOrDefault();
                return Api.Json(new Transmission
                {
                    MaxQuality = 100,
                    RSSI = rssi,
                    Summaries = new[]
                    {
                        new BasicEvent
                        {
                            Type = "LastTransmission",
                            Timestamp = latest?.ToOffset(station.Offset),
                            Level = latest > DateTimeOffset.UtcNow.AddHours(-2) ? AlertLevel.Normal : AlertLevel.Warning,
                            Message = latest == null ? "No transmission yet." : $"Last transmission {latest.Value.ToOffset(station.Offset):yyyy-MM-dd HH:mm}.",
                        },
                    },
                });
            }
        });

        // ---- Track: the station's location while tracking is on ----

        app.MapMethods("/api/Track/GetDeviceStatus/{id:int?}", GetOrPost, async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var deviceId = await Api.IdOf(context.Request, id);
            var since = Api.ParseStamp(Api.QueryValue(context.Request, "since") ?? Api.QueryValue(context.Request, "lastUpdate"));
            lock (state.Sync)
            {
                var station = deviceId.HasValue ? state.AccessibleStation(account, deviceId.Value) : null;
                return station == null ? Api.NotFound("The station was not found.") : Api.Json(Tracking(state, station, since));
            }
        });

        app.MapMethods("/api/Track/StartDeviceTracking/{id:int?}", GetOrPost, async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var deviceId = await Api.IdOf(context.Request, id);
            lock (state.Sync)
            {
                var station = deviceId.HasValue ? Owned(state, account, deviceId.Value) : null;
                if (station == null) return Api.NotFound("The station was not found.");
                station.TrackingStart = DateTimeOffset.UtcNow;
                station.TrackingEnd = null;
                return Api.Json(Tracking(state, station, null));
            }
        });

        app.MapMethods("/api/Track/StopDeviceTracking/{id:int?}", GetOrPost, async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var deviceId = await Api.IdOf(context.Request, id);
            lock (state.Sync)
            {
                var station = deviceId.HasValue ? Owned(state, account, deviceId.Value) : null;
                if (station == null) return Api.NotFound("The station was not found.");
                if (station.TrackingStart == null) return Api.BadRequest("Tracking is not on.");
                station.TrackingEnd = DateTimeOffset.UtcNow;
                return Api.Json(Tracking(state, station, null));
            }
        });
    }

    private static Station Owned(State state, Account account, int id) =>
        state.Stations.FirstOrDefault(x => x.Id == id && x.OwnerId == account.Id);

    private static TimeSpan? TimeZoneOffset(string timeZoneId)
    {
        if (string.IsNullOrWhiteSpace(timeZoneId)) return null;
        try { return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId).GetUtcOffset(DateTime.UtcNow); }
        catch (Exception ex) when (ex is TimeZoneNotFoundException or InvalidTimeZoneException) { return null; }
    }

    private static DeviceConfigurationSummary Summary(State state, Station station)
    {
        var position = station.Positions.LastOrDefault();
        return new DeviceConfigurationSummary
        {
            DeviceID = station.Id,
            SerialNumber = station.SerialText,
            MainboardSerialNumber = station.SerialHex,
            IsSuspended = false,
            SupportEmail = station.SupportEmail,
            SupportPhone = station.SupportPhone,
            IsSharingData = station.IsShared,
            DeviceOwnershipName = position?.Name ?? station.Name,
            HasLocation = position != null,
            LocationPoint = position?.Point,
            LocationName = position?.Name,
            IsCalibrated = station.Calibration != null,
            Calibration = station.Calibration,
            Sensors = station.Series.Select(x => new SensorIdentifier(x.Type, x.Port)).ToArray(),
            HasTracker = true,
            TrackerLocation = LastLocation(state, station),
            CanTransferOwnership = true,
            LastTransmission = station.Series.Where(x => x.Times.Any()).Select(x => (DateTimeOffset?)x.Times[^1].ToOffset(station.Offset)).Max(),
            Network = station.Network,
        };
    }

    private static TrackerLocation LastLocation(State state, Station station) => new()
    {
        Timestamp = DateTimeOffset.UtcNow.ToOffset(station.Offset),
        Locations = new[] { station.Point },
        IsAlarm = false,
        Type = "GPS",
        MeasureInfo = state.LatestData(station),
    };

    /// <summary>The station stands still: one point an hour since tracking started (or since the given moment).</summary>
    private static TrackingSummary Tracking(State state, Station station, DateTime? since)
    {
        var path = new List<TrackerLocation>();
        if (station.TrackingStart.HasValue)
        {
            var end = station.TrackingEnd ?? DateTimeOffset.UtcNow;
            var from = since.HasValue ? new DateTimeOffset(DateTime.SpecifyKind(since.Value, DateTimeKind.Unspecified), station.Offset) : station.TrackingStart.Value;
            for (var t = station.TrackingStart.Value; t <= end; t = t.AddHours(1))
            {
                if (t >= from)
                {
                    path.Add(new TrackerLocation { Timestamp = t.ToOffset(station.Offset), Locations = new[] { station.Point }, Type = "GPS" });
                }
            }
        }
        return new TrackingSummary
        {
            Path = path,
            AlarmTimestamps = new List<DateTimeOffset>(),
            TrackingStart = station.TrackingStart,
            TrackingEnd = station.TrackingEnd,
            ExtensionTimeSpan = TimeSpan.FromHours(24),
            IsAlarmActive = false,
        };
    }
}
