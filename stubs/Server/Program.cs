// Stands in for the app's web API: start-up, the path and bearer-token checks, and the routes (under /api/).
using DalveTra.MeteoStation.Server;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);

var seedPath = builder.Configuration["seed"]
    ?? Environment.GetEnvironmentVariable("METEOBOT_SEED")
    ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var state = State.FromSeed(SeedFile.Load(seedPath));
builder.Services.AddSingleton(state);
// The app's chart page (an Android asset in a web view) asks for its data from another origin.
builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();

// The app's base address may carry segments before "api/" (e.g. /v2930/api/): those are dropped.
app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value ?? string.Empty;
    var at = path.IndexOf("/api/", StringComparison.OrdinalIgnoreCase);
    if (at > 0)
    {
        context.Request.Path = path.Substring(at);
    }
    await next();
});
app.UseRouting();
app.UseCors();

// Every call but the ones made before login needs a bearer token that /api/Token issued.
string[] anonymous = { "/api/Token", "/api/Account/Register", "/api/Account/Confirm", "/api/PhoneNumber/Regions", "/api/Telemetry/" };
app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value ?? string.Empty;
    var header = context.Request.Headers.Authorization.ToString();
    var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
    var account = state.AccountOf(token);
    context.Items["account"] = account;
    bool open = anonymous.Any(x => path.StartsWith(x, StringComparison.OrdinalIgnoreCase));
    if (account == null && !open && path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
    {
        Console.WriteLine($"{context.Request.Method} {path} -> 401");
        await Api.Unauthorized().ExecuteAsync(context);
        return;
    }
    await next();
    Console.WriteLine($"{context.Request.Method} {path}{context.Request.QueryString} -> {context.Response.StatusCode}");
});

AccountEndpoints.Map(app, state);
DeviceEndpoints.Map(app, state);
MeasureEndpoints.Map(app, state);
AlarmEndpoints.Map(app, state);
FieldEndpoints.Map(app, state);
OtherEndpoints.Map(app, state);
NitroEndpoints.Map(app, state);
SetupEndpoints.Map(app, state);

app.MapFallback((HttpContext context) => Api.NotFound($"No action matches {context.Request.Path}."));

Console.WriteLine($"Meteobot stand-in server: {state.Stations.Count} stations, {state.Accounts.Count} accounts, seed {seedPath}");
app.Run();
