// Stands in for the app's web API: Field, Farm, Nitro/Catalog and Import/Shape (fields read from the polygons of a zipped shapefile).
using System.IO.Compression;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;
using DalveTra.MeteoStation.Web.Models.Nitro;

namespace DalveTra.MeteoStation.Server;

public static class FieldEndpoints
{
    public static void Map(WebApplication app, State state)
    {
        app.MapGet("/api/Field/Index", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                return Api.Json(FieldsOf(state, account).Select(x => x.Field).ToArray());
            }
        });

        app.MapGet("/api/Field/IndexStatistics", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                return Api.Json(FieldsOf(state, account).Select(x => state.WithStatistics(x, account)).ToArray());
            }
        });

        app.MapGet("/api/Field/GetStatistics/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var field = FieldsOf(state, account).FirstOrDefault(x => x.Field.ID == id);
                return field == null ? Api.NotFound("The field was not found.") : Api.Json(state.WithStatistics(field, account));
            }
        });

        app.MapPost("/api/Field/Create", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var field = await Api.Body<Field>(context.Request);
            var invalid = Validate(field);
            if (invalid != null) return invalid;
            lock (state.Sync)
            {
                var farm = FarmFor(state, account, field.FarmID, field.FarmName);
                field.ID = state.NextId();
                field.FarmID = farm.Id;
                field.FarmName = farm.Name;
                field.Registered = DateTime.UtcNow;
                Complete(field);
                var fieldState = new FieldState { Field = field, OwnerId = account.Id };
                fieldState.StationId = state.NearestStation(account, field)?.Id;
                state.Fields.Add(fieldState);
                return Api.Json(state.WithStatistics(fieldState, account));
            }
        });

        app.MapPost("/api/Field/Edit/{id:int?}", async (HttpContext context, int? id) =>
        {
            var account = Api.Caller(context);
            var field = await Api.Body<Field>(context.Request);
            var invalid = Validate(field);
            if (invalid != null) return invalid;
            lock (state.Sync)
            {
                var existing = FieldsOf(state, account).FirstOrDefault(x => x.Field.ID == (id ?? field.ID));
                if (existing == null) return Api.NotFound("The field was not found.");
                var farm = FarmFor(state, account, field.FarmID, field.FarmName);
                field.ID = existing.Field.ID;
                field.FarmID = farm.Id;
                field.FarmName = farm.Name;
                field.Registered = existing.Field.Registered;
                Complete(field);
                existing.Field = field;
                existing.StationId = state.NearestStation(account, field)?.Id;
                return Api.Json(state.WithStatistics(existing, account));
            }
        });

        // Delete/{id} removes the field; Delete/{id}/?startYear=Y removes only that season and answers the field.
        app.MapPost("/api/Field/Delete/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var existing = FieldsOf(state, account).FirstOrDefault(x => x.Field.ID == id);
                if (existing == null) return Api.NotFound("The field was not found.");
                if (int.TryParse(Api.QueryValue(context.Request, "startYear"), out var year))
                {
                    if (existing.Field.BusinessYears == null || !existing.Field.BusinessYears.Remove(year))
                    {
                        return Api.NotFound($"The field has no season {year}.");
                    }
                    if (existing.Field.Crop?.StartDate?.Year == year)
                    {
                        existing.Field.Crop = existing.Field.BusinessYears.OrderByDescending(x => x.Key).Select(x => x.Value).FirstOrDefault();
                    }
                    return Api.Json(state.WithStatistics(existing, account));
                }
                state.Fields.Remove(existing);
                return Api.Done("The field is deleted.");
            }
        });

        app.MapGet("/api/Farm/IndexNames", (HttpContext context) =>
        {
            lock (state.Sync)
            {
                return Api.Json(state.Farms.Where(x => x.OwnerId == Api.Caller(context).Id).Select(x => x.Name).ToArray());
            }
        });

        app.MapGet("/api/Nitro/Catalog/Farm", (HttpContext context) =>
        {
            lock (state.Sync)
            {
                return Api.Json(FarmsOf(state, Api.Caller(context)));
            }
        });

        app.MapGet("/api/Nitro/Catalog/Location", (HttpContext context) =>
        {
            lock (state.Sync)
            {
                return Api.Json(FieldsOf(state, Api.Caller(context)).Select(x => ToFertilized(x.Field)).ToArray());
            }
        });

        app.MapGet("/api/Nitro/Catalog/Variety", () => Api.Json(state.Varieties));

        app.MapPost("/api/Import/Shape/Inspect", async (HttpContext context) =>
        {
            var (zip, _) = await ReadUpload(context.Request);
            if (zip == null) return Api.BadRequest("A zipped shapefile is required.");
            try
            {
                return Api.Json(ShapeFields(zip));
            }
            catch (Exception ex) when (ex is InvalidDataException or EndOfStreamException)
            {
                return Api.BadRequest($"The shapefile could not be read: {ex.Message}");
            }
        });

        app.MapPost("/api/Import/Shape/Import", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var (zip, request) = await ReadUpload(context.Request);
            if (zip == null) return Api.BadRequest("A zipped shapefile is required.");
            List<Field> fields;
            try
            {
                fields = ShapeFields(zip);
            }
            catch (Exception ex) when (ex is InvalidDataException or EndOfStreamException)
            {
                return Api.BadRequest($"The shapefile could not be read: {ex.Message}");
            }
            if (request?.Selected != null && request.Selected.Any())
            {
                fields = fields.Where(x => request.Selected.Contains(x.Name)).ToList();
            }
            lock (state.Sync)
            {
                var farm = FarmFor(state, account, 0, string.IsNullOrWhiteSpace(request?.FarmName) ? Path.GetFileNameWithoutExtension(request?.FileName ?? "Imported") : request.FarmName);
                if (request?.Purge == true)
                {
                    state.Fields.RemoveAll(x => x.OwnerId == account.Id && x.Field.FarmID == farm.Id);
                }
                foreach (var field in fields)
                {
                    var existing = request?.Upsert == true
                        ? state.Fields.FirstOrDefault(x => x.OwnerId == account.Id && x.Field.FarmID == farm.Id && x.Field.Name == field.Name)
                        : null;
                    field.ID = existing?.Field.ID ?? state.NextId();
                    field.FarmID = farm.Id;
                    field.FarmName = farm.Name;
                    field.Registered = DateTime.UtcNow;
                    if (request?.Crop != null)
                    {
                        field.Crop = request.Crop;
                        Complete(field);
                    }
                    if (existing != null)
                    {
                        existing.Field = field;
                    }
                    else
                    {
                        state.Fields.Add(new FieldState { Field = field, OwnerId = account.Id, StationId = state.NearestStation(account, field)?.Id });
                    }
                }
            }
            return Api.Done($"{fields.Count} field(s) imported.");
        });
    }

    public static IEnumerable<FieldState> FieldsOf(State state, Account account) =>
        state.Fields.Where(x => x.OwnerId == account.Id).OrderBy(x => x.Field.FarmName).ThenBy(x => x.Field.Name);

    private static Farm[] FarmsOf(State state, Account account) =>
        state.Farms.Where(x => x.OwnerId == account.Id).Select(f => new Farm
        {
            ID = f.Id,
            Name = f.Name,
            Registered = f.Registered,
            Fields = FieldsOf(state, account).Where(x => x.Field.FarmID == f.Id).Select(x => x.Field).ToList(),
        }).ToArray();

    public static FertilizedField ToFertilized(Field field) => new()
    {
        ID = field.ID,
        Name = field.Name,
        Area = (double?)field.Area,
        Contours = field.Contours ?? (field.Bounds != null ? new[] { field.Bounds } : null),
        CropVariety = field.CropVariety,
        SeedingDate = field.Crop?.StartDate,
        EndDate = field.Crop?.EndDate,
        AsOf = DateTime.UtcNow,
    };

    private static IResult Validate(Field field)
    {
        if (field == null) return Api.BadRequest("The request is invalid.");
        var errors = new Dictionary<string, string[]>();
        if (string.IsNullOrWhiteSpace(field.Name)) errors["Name"] = new[] { "The name is required." };
        var points = field.Contours?.FirstOrDefault() ?? field.Bounds;
        if (points == null || points.Length < 3) errors["Contours"] = new[] { "A field needs at least three points." };
        return errors.Any() ? Api.BadRequest("The request is invalid.", errors) : null;
    }

    private static void Complete(Field field)
    {
        if (field.Contours == null && field.Bounds != null) field.Contours = new[] { field.Bounds };
        if (field.Bounds == null && field.Contours != null) field.Bounds = field.Contours.FirstOrDefault();
        if (!field.Area.HasValue || field.Area <= 0) field.Area = State.PolygonArea(field.Bounds);
        if (field.Crop?.StartDate != null)
        {
            field.BusinessYears ??= new Dictionary<int, Crop>();
            field.BusinessYears[field.Crop.StartDate.Value.Year] = field.Crop;
        }
    }

    private static FarmState FarmFor(State state, Account account, int farmId, string farmName)
    {
        var farm = state.Farms.FirstOrDefault(x => x.OwnerId == account.Id && x.Id == farmId)
            ?? state.Farms.FirstOrDefault(x => x.OwnerId == account.Id && !string.IsNullOrWhiteSpace(farmName) && string.Equals(x.Name, farmName, StringComparison.OrdinalIgnoreCase));
        if (farm == null)
        {
            farm = new FarmState
            {
                Id = state.NextId(),
                OwnerId = account.Id,
                Name = string.IsNullOrWhiteSpace(farmName) ? "My farm" : farmName,
                Registered = DateTime.UtcNow,
            };
            state.Farms.Add(farm);
        }
        return farm;
    }

    /// <summary>The zip of a multipart upload, and the JSON request part beside it, if any (the app's parts carry no names).</summary>
    private static async Task<(byte[] Zip, FieldShapeImportRequest Request)> ReadUpload(HttpRequest request)
    {
        var contentType = request.ContentType ?? string.Empty;
        var boundary = contentType.Split(';').Select(x => x.Trim())
            .FirstOrDefault(x => x.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))?.Substring(9).Trim('"');
        if (string.IsNullOrEmpty(boundary))
        {
            return (null, null);
        }
        var reader = new Microsoft.AspNetCore.WebUtilities.MultipartReader(boundary, request.Body);
        byte[] zip = null;
        FieldShapeImportRequest model = null;
        for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
        {
            using var ms = new MemoryStream();
            await section.Body.CopyToAsync(ms);
            var bytes = ms.ToArray();
            if (bytes.Length > 1 && bytes[0] == (byte)'P' && bytes[1] == (byte)'K')
            {
                zip = bytes;
                continue;
            }
            try { model ??= Newtonsoft.Json.JsonConvert.DeserializeObject<FieldShapeImportRequest>(System.Text.Encoding.UTF8.GetString(bytes)); }
            catch (Newtonsoft.Json.JsonException) { }
        }
        return (zip, model);
    }

    /// <summary>Every polygon of every .shp in the zip (coordinates taken as longitude, latitude) as a field.</summary>
    private static List<Field> ShapeFields(byte[] zip)
    {
        var result = new List<Field>();
        using var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read);
        foreach (var entry in archive.Entries.Where(x => x.FullName.EndsWith(".shp", StringComparison.OrdinalIgnoreCase)))
        {
            using var ms = new MemoryStream();
            entry.Open().CopyTo(ms);
            ms.Position = 0;
            using var reader = new BinaryReader(ms);
            reader.ReadBytes(100);
            int index = 0;
            var baseName = Path.GetFileNameWithoutExtension(entry.Name);
            while (ms.Position + 8 <= ms.Length)
            {
                reader.ReadBytes(4); // record number, big-endian
                var lengthBytes = reader.ReadBytes(4);
                int length = (lengthBytes[0] << 24 | lengthBytes[1] << 16 | lengthBytes[2] << 8 | lengthBytes[3]) * 2;
                var end = ms.Position + length;
                int type = reader.ReadInt32();
                if (type == 5 || type == 15 || type == 25)
                {
                    reader.ReadBytes(32);
                    int parts = reader.ReadInt32();
                    int count = reader.ReadInt32();
                    var starts = Enumerable.Range(0, parts).Select(_ => reader.ReadInt32()).ToArray();
                    var points = Enumerable.Range(0, count).Select(_ =>
                    {
                        var x = reader.ReadDouble();
                        var y = reader.ReadDouble();
                        return new Location(y, x);
                    }).ToArray();
                    var contours = starts.Select((s, i) => points[s..(i + 1 < parts ? starts[i + 1] : count)]).ToArray();
                    var field = new Field
                    {
                        Name = $"{baseName} {++index}",
                        Contours = contours,
                        Bounds = contours.FirstOrDefault(),
                    };
                    field.Area = State.PolygonArea(field.Bounds);
                    result.Add(field);
                }
                ms.Position = end;
            }
        }
        return result;
    }
}
