// Stands in for the app's web API: Device, Widget/Current, PushNotification, Remote and Grant.
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Grant;
using DalveTra.MeteoStation.Web.Models.RemoteControl;
using DalveTra.MeteoStation.Web.Models.Widget;
using DeviceModel = DalveTra.MeteoStation.Web.Models.DeviceModel;

namespace DalveTra.MeteoStation.Server;

public static class DeviceEndpoints
{
    public static void Map(WebApplication app, State state)
    {
        app.MapGet("/api/Device/Index", (HttpContext context) =>
            Api.Json(Index(state, Api.Caller(context), null)));

        app.MapPost("/api/Device/Index", async (HttpContext context) =>
        {
            var query = await Api.Body<DeviceIndexQuery>(context.Request);
            return Api.Json(Index(state, Api.Caller(context), query));
        });

        app.MapGet("/api/Device/Get/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var station = state.AccessibleStation(account, id);
                return station == null ? Api.NotFound("The station was not found.") : Api.Json(state.ToDeviceModel(station, account));
            }
        });

        app.MapGet("/api/Widget/Current/Device", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var ids = Ids(context.Request);
            var types = Api.ParseMeasureType(Api.QueryValue(context.Request, "MeasureTypes"));
            // the widget's forecasts come from Widget/Current/Forecast: this answer carries none (Forecast null)
            var model = Index(state, account, new DeviceIndexQuery { ID = ids, MeasureTypes = types });
            foreach (var item in model.Items) item.Forecast = null;
            return Api.Json(model);
        });

        app.MapGet("/api/Widget/Current/Forecast", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var ids = Ids(context.Request);
            lock (state.Sync)
            {
                var items = state.Accessible(account)
                    .Where(x => ids.Length == 0 || ids.Contains(x.Id))
                    .Select(station =>
                    {
                        var latest = state.LatestData(station);
                        var daily = state.DailyForecastFor(station, null);
                        var today = DateTimeOffset.UtcNow.ToOffset(station.Offset).Date;
                        return new CurrentItemModel
                        {
                            ID = station.Id,
                            Time = latest?.Time.ToString("HH:mm"),
                            Title = station.Positions.LastOrDefault()?.Name ?? station.Name,
                            Forecasts = daily.Select(d => new ForecastModel
                            {
                                Time = today.AddDays(d.Day).ToString("ddd d", System.Globalization.CultureInfo.InvariantCulture),
                                Image = ForecastInfoModel.GetImageCode(d.Icon),
                                AirTemperatureMax = d.Max,
                                AirTemperatureMin = d.Min,
                                Precipitation = d.Precipitation,
                                PrecipitationProbability = d.Probability,
                                WindSpeed = d.Wind,
                            }).ToArray(),
                            Sensors = latest?.Measures.SelectMany(m => m.Value.Take(1)).Select(m => new SensorModel
                            {
                                Image = m.MeasureType.ToString(),
                                Value = m.Value,
                                Symbol = m.MeasureType.ToString(),
                                Unit = m.Unit,
                            }).ToArray(),
                        };
                    }).ToArray();
                return Api.Json(new CurrentResponse { Count = items.Length, Items = items, Timestamp = DateTime.UtcNow });
            }
        });

        app.MapGet("/api/PushNotification/IndexOwnDevices", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                return Api.Json(state.Stations.Where(x => x.OwnerId == account.Id).Select(x => state.ToDeviceModel(x, account)).ToArray());
            }
        });

        // ---- Remote: outputs of a station, switched by the app ----

        app.MapGet("/api/Remote/Output/SN/{serial}", (HttpContext context, string serial) =>
            Remote(state, Api.Caller(context), state.AccessibleStation(Api.Caller(context), serial), null, false));
        app.MapPost("/api/Remote/Output/SN/{serial}", async (HttpContext context, string serial) =>
            Remote(state, Api.Caller(context), state.AccessibleStation(Api.Caller(context), serial), await Api.Body<Dictionary<string, bool?>>(context.Request), false));
        app.MapGet("/api/Remote/Output/{id:int}", (HttpContext context, int id) =>
            Remote(state, Api.Caller(context), state.AccessibleStation(Api.Caller(context), id), null, false));
        app.MapPost("/api/Remote/Output/{id:int}", async (HttpContext context, int id) =>
            Remote(state, Api.Caller(context), state.AccessibleStation(Api.Caller(context), id), await Api.Body<Dictionary<string, bool?>>(context.Request), false));
        app.MapGet("/api/Remote/History/{id:int}", (HttpContext context, int id) =>
            Remote(state, Api.Caller(context), state.AccessibleStation(Api.Caller(context), id), null, true));
        app.MapPost("/api/Remote/Edit/{id:int}", async (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            var station = state.AccessibleStation(account, id);
            if (station == null) return Api.NotFound("The station was not found.");
            if (station.OwnerId != account.Id) return Api.Forbidden("Only the owner can rename outputs.");
            var outputs = await Api.Body<List<OutputModel>>(context.Request);
            if (outputs == null) return Api.BadRequest("The request is invalid.");
            lock (state.Sync)
            {
                foreach (var output in outputs)
                {
                    var known = station.Outputs.FirstOrDefault(x => x.Key == output.Key);
                    if (known == null) return Api.BadRequest($"The output '{output.Key}' is not known.");
                    known.Name = output.Name;
                    known.Notes = output.Notes;
                    known.Color = output.Color;
                }
                return Api.Json(station.Outputs);
            }
        });

        // ---- Grant: sharing stations with other accounts ----

        app.MapGet("/api/Grant/IndexDevices", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                return Api.Json(new GrantIndexModel
                {
                    Devices = state.Stations.Where(x => x.OwnerId == account.Id).Select(station =>
                    {
                        var grants = state.Grants.Where(g => g.DeviceId == station.Id).ToList();
                        return new DeviceAccessQuotaModel
                        {
                            Device = state.ToDeviceModel(station, account),
                            Recipients = grants.ToDictionary(g => g.Id, g => g.RecipientUserName),
                            UsedCount = grants.Count,
                            MaxCount = MaxGrants,
                        };
                    }).ToArray(),
                    IsSupervisor = false,
                    PhoneNumber = account.PhoneNumber,
                });
            }
        });

        app.MapPost("/api/Grant/Create", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<DeviceAccessCreateModel>(context.Request);
            if (model == null || model.DeviceIDs == null || model.DeviceIDs.Length == 0 || string.IsNullOrWhiteSpace(model.RecipientUserName))
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["RecipientUserName"] = new[] { "A recipient and at least one station are required." } });
            }
            lock (state.Sync)
            {
                if (model.DeviceIDs.Any(id => state.Stations.FirstOrDefault(x => x.Id == id)?.OwnerId != account.Id))
                {
                    return Api.Forbidden("Only the owner can share a station.");
                }
                var recipient = state.Accounts.FirstOrDefault(x => !x.IsDeleted &&
                    (string.Equals(x.Email, model.RecipientUserName, StringComparison.OrdinalIgnoreCase) || x.PhoneNumber == model.RecipientUserName));
                if (recipient?.Id == account.Id)
                {
                    return Api.BadRequest("A station cannot be shared with its owner.");
                }
                if (model.CancelGrantIDs != null)
                {
                    state.Grants.RemoveAll(g => model.CancelGrantIDs.Contains(g.Id) && g.OwnerId == account.Id);
                }
                foreach (var id in model.DeviceIDs)
                {
                    if (state.Grants.Count(g => g.DeviceId == id) >= MaxGrants)
                    {
                        return Api.BadRequest($"Station {id} is already shared {MaxGrants} times.");
                    }
                    state.Grants.Add(new Grant
                    {
                        Id = state.NextId(),
                        DeviceId = id,
                        OwnerId = account.Id,
                        RecipientId = recipient?.Id,
                        RecipientUserName = model.RecipientUserName,
                        Rights = model.GrantRights == 0 ? GrantRight.Default : model.GrantRights,
                        Type = model.GrantType == GrantType.None ? GrantType.Shared : model.GrantType,
                        Notes = model.Notes,
                        Expires = model.Expires == default ? DateTime.UtcNow.AddYears(1) : model.Expires,
                    });
                }
            }
            return Api.Done("The station is shared.");
        });

        app.MapGet("/api/Grant/Get/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var grant = state.Grants.FirstOrDefault(x => x.Id == id && x.OwnerId == account.Id);
                return grant == null
                    ? Api.NotFound("The grant was not found.")
                    : Api.Json(new DeviceAccessModel { ID = grant.Id, UserName = grant.RecipientUserName, Notes = grant.Notes, GrantRights = grant.Rights });
            }
        });

        app.MapPost("/api/Grant/Edit/{id:int}", async (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<DeviceAccessModel>(context.Request);
            lock (state.Sync)
            {
                var grant = state.Grants.FirstOrDefault(x => x.Id == id && x.OwnerId == account.Id);
                if (grant == null) return Api.NotFound("The grant was not found.");
                if (model == null) return Api.BadRequest("The request is invalid.");
                grant.Notes = model.Notes;
                grant.Rights = model.GrantRights;
            }
            return Api.Done("The grant is saved.");
        });

        app.MapPost("/api/Grant/Cancel", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var ids = await Api.Body<int[]>(context.Request);
            if (ids == null) return Api.BadRequest("The request is invalid.");
            lock (state.Sync)
            {
                // the owner cancels what it gave; a recipient may drop what it was given
                var removed = state.Grants.RemoveAll(g => ids.Contains(g.Id) && (g.OwnerId == account.Id || g.RecipientId == account.Id));
                return removed == 0 ? Api.NotFound("No such grant.") : Api.Done($"{removed} grant(s) cancelled.");
            }
        });
    }

    private const int MaxGrants = 5;

    private static int[] Ids(HttpRequest request) =>
        request.Query.Where(x => string.Equals(x.Key, "id", StringComparison.OrdinalIgnoreCase))
            .SelectMany(x => x.Value)
            .Select(x => int.TryParse(x, out var i) ? i : (int?)null)
            .Where(x => x.HasValue).Select(x => x.Value)
            .ToArray();

    public static DevicesModel Index(State state, Account account, DeviceIndexQuery query)
    {
        lock (state.Sync)
        {
            var granted = state.GrantsTo(account).ToList();
            var stations = state.Accessible(account).Where(station =>
            {
                bool owned = station.OwnerId == account.Id;
                if (query?.ID != null && query.ID.Length > 0 && !query.ID.Contains(station.Id)) return false;
                if (query?.Access != null)
                {
                    if (owned && query.Access.Own == false) return false;
                    if (!owned && query.Access.Shared == false && query.Access.Grant == false) return false;
                }
                return true;
            }).OrderBy(x => x.Id).ToList();

            MeasureType? types = query?.MeasureTypes;
            if (query?.Sensors != null && query.Sensors.Length > 0)
            {
                types = query.Sensors.Aggregate(types ?? 0, (a, s) => a | s.MeasureType);
            }

            var items = stations.Select(x => state.ToDeviceModel(x, account, types)).ToArray();
            var groups = stations
                .GroupBy(x => x.OwnerId)
                .Select(g =>
                {
                    var owner = state.Accounts.FirstOrDefault(a => a.Id == g.Key);
                    return new DeviceGroupModel
                    {
                        ID = g.Key,
                        Email = owner?.Email,
                        Phone = owner?.PhoneNumber,
                        ContactAlternative = owner?.Name,
                        DeviceIDs = g.Select(x => x.Id).ToArray(),
                    };
                }).ToArray();
            return new DevicesModel
            {
                Items = items,
                Groups = groups,
                Supervises = Array.Empty<int>(),
                MeasureTypes = stations.Aggregate((MeasureType)0, (a, s) => a | s.MeasureTypes),
                MeasurementSelector = account.Subscriptions.Contains(Feature.MapDeviceMeasurementSelectorFull)
                    ? Feature.MapDeviceMeasurementSelectorFull
                    : account.Subscriptions.Contains(Feature.MapDeviceMeasurementSelector) ? Feature.MapDeviceMeasurementSelector : null,
            };
        }
    }

    private static IResult Remote(State state, Account account, Station station, Dictionary<string, bool?> set, bool history)
    {
        if (station == null) return Api.NotFound("The station was not found.");
        if (!station.Outputs.Any()) return Api.NotFound("The station has no outputs.");
        lock (state.Sync)
        {
            if (set != null)
            {
                if (station.OwnerId != account.Id && !state.GrantsTo(account).Any(g => g.DeviceId == station.Id && g.Rights.HasFlag(GrantRight.RemoteControl)))
                {
                    return Api.Forbidden("Remote control is not allowed for this station.");
                }
                var unknown = set.Keys.FirstOrDefault(k => !station.OutputCurrent.ContainsKey(k));
                if (unknown != null) return Api.BadRequest($"The output '{unknown}' is not known.");
                // the station takes the new states at its next transmission; here that is at once
                foreach (var item in set.Where(x => x.Value.HasValue))
                {
                    station.OutputCurrent[item.Key] = item.Value;
                }
                station.OutputStates.Add(new OutputState
                {
                    Current = new Dictionary<string, bool?>(station.OutputCurrent),
                    Pending = new Dictionary<string, bool?>(set),
                    Timestamp = DateTimeOffset.UtcNow.ToOffset(station.Offset),
                    ExpectedTimestamp = DateTimeOffset.UtcNow.ToOffset(station.Offset),
                });
            }
            var current = new OutputState
            {
                Current = new Dictionary<string, bool?>(station.OutputCurrent),
                Pending = new Dictionary<string, bool?>(),
                Timestamp = DateTimeOffset.UtcNow.ToOffset(station.Offset),
            };
            return Api.Json(new OutputReport
            {
                Outputs = station.Outputs,
                States = history ? station.OutputStates.AsEnumerable().Reverse().ToArray() : new[] { current },
            });
        }
    }
}
