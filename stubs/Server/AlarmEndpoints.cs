// Stands in for the app's web API: Alarm (settings per station, events worked out from the readings, mute/activate/reset/attend).
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;

namespace DalveTra.MeteoStation.Server;

/// <summary>
/// An alarm can only be reached when its DeviceId is among state.Accessible for the caller, so an
/// alarm of another station looks the same as a missing one. Handlers read and change state under
/// state.Sync. Changes to settings are followed by state.EvaluateAlarm; the attend actions are the
/// exception.
/// </summary>
public static class AlarmEndpoints
{
    public static void Map(WebApplication app, State state)
    {
        // Without a device id, every accessible alarm is listed. An id for a station the caller
        // cannot reach gives 404 rather than an empty list.
        app.MapGet("/api/Alarm/Index/{deviceId:int?}", (HttpContext context, int? deviceId) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                if (deviceId.HasValue && state.AccessibleStation(account, deviceId.Value) == null)
                {
                    return Api.NotFound("The station was not found.");
                }
                return Api.Json(AlarmsOf(state, account, deviceId).Select(state.ToDeviceAlarm).ToArray());
            }
        });

        app.MapGet("/api/Alarm/Get/{id:int}", (HttpContext context, int id) =>
        {
            lock (state.Sync)
            {
                var alarm = Find(state, Api.Caller(context), id);
                return alarm == null ? Api.NotFound("The alarm was not found.") : Api.Json(alarm.Settings);
            }
        });

        app.MapPost("/api/Alarm/Edit/{id:int?}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var settings = await Api.Body<Settings>(context.Request);
            if (settings == null)
            {
                return Api.BadRequest("The request is invalid.");
            }
            // Only the first threshold out of order is named. For example, CriticalLow 12 with
            // WarningLow 10 is refused, while CriticalLow 5 with WarningLow 10 passes.
            var invalid = settings.Thresholds?.FirstOrDefault(t =>
                (t.CriticalLow.HasValue && t.WarningLow.HasValue && t.CriticalLow > t.WarningLow) ||
                (t.CriticalHigh.HasValue && t.WarningHigh.HasValue && t.CriticalHigh < t.WarningHigh) ||
                t.AbsoluteLow > t.AbsoluteHigh);
            if (invalid != null)
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Thresholds"] = new[] { $"The limits of {invalid.Sensor} are not in order." } });
            }
            lock (state.Sync)
            {
                // An id in the path wins over the id in the body.
                var alarm = Find(state, account, id ?? settings.ID);
                if (alarm == null)
                {
                    return Api.NotFound("The alarm was not found.");
                }
                settings.ID = alarm.Settings.ID;
                settings.IsEditable = true;
                // the app sends only what its settings page edits: the template's parts are kept
                settings.TemplateID = alarm.Settings.TemplateID;
                settings.Image = alarm.Settings.Image;
                settings.CanRepeat = alarm.Settings.CanRepeat;
                settings.MutedUntil = alarm.Settings.MutedUntil;
                // Thresholds that match a stored one by Sensor and Meta keep the stored absolute
                // limits, whatever the body sent. A threshold new to this alarm keeps the sent
                // limits. The order check above used the sent values.
                foreach (var t in settings.Thresholds ?? Enumerable.Empty<ThresholdScale>())
                {
                    var kept = alarm.Settings.Thresholds?.FirstOrDefault(x => x.Sensor == t.Sensor && x.Meta == t.Meta);
                    if (kept != null)
                    {
                        t.AbsoluteLow = kept.AbsoluteLow;
                        t.AbsoluteHigh = kept.AbsoluteHigh;
                    }
                }
                alarm.Settings = settings;
                // EvaluateAlarm runs only after the new settings are in place.
                state.EvaluateAlarm(alarm);
                return Api.Json(alarm.Settings);
            }
        });

        app.MapPost("/api/Alarm/History/{id:int?}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            // With an id in the path the body is not read, so a filter is only applied on the
            // route without an id.
            var filter = id.HasValue ? null : await Api.Body<EventFilter>(context.Request);
            lock (state.Sync)
            {
                return Api.Json(Api.Page(History(state, account, id, filter), context.Request));
            }
        });

        app.MapGet("/api/Alarm/History/{id:int?}", (HttpContext context, int? id) =>
        {
            lock (state.Sync)
            {
                return Api.Json(Api.Page(History(state, Api.Caller(context), id, null), context.Request));
            }
        });

        app.MapGet("/api/Alarm/Devices", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                // Stations are turned into device models first, then the ones whose IsAlarmAllowed
                // is false are left out.
                return Api.Json(state.Accessible(account).Select(x => state.ToDeviceModel(x, account)).Where(x => x.IsAlarmAllowed).ToArray());
            }
        });

        app.MapGet("/api/Alarm/Templates", () =>
        {
            lock (state.Sync)
            {
                return Api.Json(state.AlarmTemplates);
            }
        });

        app.MapGet("/api/Alarm/FilterOptions", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var alarms = AlarmsOf(state, account, null).ToList();
                // Only stations that have at least one of the caller's alarms are offered as
                // filter options.
                var ids = alarms.Select(x => x.DeviceId).ToHashSet();
                return Api.Json(new EventFilterOptions
                {
                    Devices = state.Accessible(account).Where(x => ids.Contains(x.Id)).Select(x => state.ToDeviceModel(x, account)).ToArray(),
                    Alarms = alarms.Select(x => x.Settings).ToArray(),
                });
            }
        });

        // A mute lasts one day from now. Attend and AttendAll only clear the events' pending
        // flags, and they are the only actions that skip EvaluateAlarm.
        MapAction(app, state, "Mute", a => a.Settings.MutedUntil = DateTimeOffset.UtcNow.AddDays(1));
        MapAction(app, state, "Unmute", a => a.Settings.MutedUntil = null);
        MapAction(app, state, "Activate", a => a.Settings.IsActive = true);
        MapAction(app, state, "Deactivate", a => a.Settings.IsActive = false);
        MapAction(app, state, "Reset", a => ResetSettings(state, a));
        MapAction(app, state, "Attend", a => a.Events.ForEach(e => e.IsPendingAttendance = false));

        // These use the same route pattern as MapAction; only the names differ, so "Reset" and
        // "ResetAll" are separate routes.
        MapAllAction(app, state, "ResetAll", a => ResetSettings(state, a));
        MapAllAction(app, state, "ActivateAll", a => a.Settings.IsActive = true);
        MapAllAction(app, state, "DeactivateAll", a => a.Settings.IsActive = false);
        MapAllAction(app, state, "AttendAll", a => a.Events.ForEach(e => e.IsPendingAttendance = false));

        app.MapGet("/api/Alarm/Pending", (HttpContext context) =>
        {
            lock (state.Sync)
            {
                // The pending events of all the caller's alarms are added up: two alarms with 3
                // and 1 pending events give 4.
                return Api.Json((int?)AlarmsOf(state, Api.Caller(context), null).Sum(x => x.Events.Count(e => e.IsPendingAttendance)));
            }
        });
    }

    /// <summary>Back to the settings of the alarm's template, keeping its id, whether it is on and its mute.</summary>
    private static void ResetSettings(State state, AlarmState alarm)
    {
        // Without a matching template the alarm is left unchanged. Otherwise the template's
        // settings come from State.Clone and the alarm's ID, IsEditable, IsActive and MutedUntil
        // are put back.
        var template = state.AlarmTemplates.FirstOrDefault(x => x.TemplateID == alarm.Settings.TemplateID);
        if (template == null)
        {
            return;
        }
        var settings = State.Clone(template);
        settings.ID = alarm.Settings.ID;
        settings.IsEditable = alarm.Settings.IsEditable;
        settings.IsActive = alarm.Settings.IsActive;
        settings.MutedUntil = alarm.Settings.MutedUntil;
        alarm.Settings = settings;
    }

    private static IEnumerable<AlarmState> AlarmsOf(State state, Account account, int? deviceId)
    {
        // The set of accessible station ids is built once per call, so each alarm is checked with
        // a single lookup.
        var accessible = state.Accessible(account).Select(x => x.Id).ToHashSet();
        return state.Alarms.Where(x => accessible.Contains(x.DeviceId) && (deviceId == null || x.DeviceId == deviceId));
    }

    /// <summary>
    /// The id here is the alarm's Settings.ID, not a station id.
    /// </summary>
    private static AlarmState Find(State state, Account account, int id) =>
        AlarmsOf(state, account, null).FirstOrDefault(x => x.Settings.ID == id);

    private static Event[] History(State state, Account account, int? id, EventFilter filter)
    {
        // ToDictionary throws on duplicate station ids. A device entry in the filter may be a
        // station id as text or its serial in hex, compared without regard to case, such as "12".
        // Empty filter arrays filter nothing. From and To are inclusive, and the newest events
        // come first.
        var serials = state.Stations.ToDictionary(x => x.Id, x => x.SerialHex);
        return AlarmsOf(state, account, null)
            .Where(a => id == null || a.Settings.ID == id)
            .Where(a => filter?.Devices == null || filter.Devices.Length == 0
                || filter.Devices.Contains(a.DeviceId.ToString()) || filter.Devices.Contains(serials[a.DeviceId], StringComparer.OrdinalIgnoreCase))
            .Where(a => filter?.Templates == null || filter.Templates.Length == 0 || filter.Templates.Contains(a.Settings.TemplateID))
            .SelectMany(a => a.Events)
            .Where(e => filter?.From == null || e.Timestamp >= filter.From)
            .Where(e => filter?.To == null || e.Timestamp <= filter.To)
            .OrderByDescending(e => e.Timestamp)
            .ToArray();
    }

    /// <summary>An action on one alarm: the id comes in the path or as the body.</summary>
    private static void MapAction(WebApplication app, State state, string name, Action<AlarmState> action)
    {
        app.MapPost($"/api/Alarm/{name}/{{id:int?}}", async (HttpContext context, int? id) =>
        {
            // IdOf gives the id from the path or the body. With neither, the id is null and the
            // reply is 404.
            var alarmId = await Api.IdOf(context.Request, id);
            lock (state.Sync)
            {
                var alarm = alarmId.HasValue ? Find(state, Api.Caller(context), alarmId.Value) : null;
                if (alarm == null)
                {
                    return Api.NotFound("The alarm was not found.");
                }
                action(alarm);
                if (name != "Attend")
                {
                    state.EvaluateAlarm(alarm);
                }
                return Api.Json(alarm.Settings);
            }
        });
    }

    /// <summary>An action on every alarm of a station (id in the path or as the body), or of every station without one.</summary>
    private static void MapAllAction(WebApplication app, State state, string name, Action<AlarmState> action)
    {
        app.MapPost($"/api/Alarm/{name}/{{id:int?}}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var deviceId = await Api.IdOf(context.Request, id);
            lock (state.Sync)
            {
                // An id for an unreachable station gives 404. Without an id, every accessible
                // alarm is acted on. A reachable station that has no alarms gives an empty array.
                if (deviceId.HasValue && state.AccessibleStation(account, deviceId.Value) == null)
                {
                    return Api.NotFound("The station was not found.");
                }
                var alarms = AlarmsOf(state, account, deviceId).ToList();
                foreach (var alarm in alarms)
                {
                    action(alarm);
                    if (name != "AttendAll")
                    {
                        state.EvaluateAlarm(alarm);
                    }
                }
                return Api.Json(alarms.Select(state.ToDeviceAlarm).ToArray());
            }
        });
    }
}
