// Stands in for the app's web API: Token, Account (register, confirm by a code printed here instead of an SMS), ClientUser, UserLoginPreference and Preference.
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Account;
using DalveTra.MeteoStation.Web.Models.Settings;
using Newtonsoft.Json.Linq;

namespace DalveTra.MeteoStation.Server;

/// <summary>
/// Register finds or creates an account and adds an unconfirmed Installation that holds a security
/// code. Confirm marks that installation confirmed when the code matches. Token then trades the
/// installation token, sent as the password, for a session that lasts one day and is kept in
/// state.Sessions. The profile and preference routes act on the account that Api.Caller gives. Most
/// reads and writes of the shared State lists happen under state.Sync.
/// </summary>
public static class AccountEndpoints
{
    /// <summary>
    /// These are the features a new account gets. GetFeatureSubscriptions turns each one into an
    /// owner-level subscription. Register copies the array with ToList, so changing one account's
    /// list leaves this array and other accounts unchanged.
    /// </summary>
    private static readonly Feature[] NewAccountFeatures =
    {
        Feature.Fields, Feature.Devices, Feature.MapDeviceMeasurementSelector, Feature.ExportDeviceMeasurements,
        Feature.DeviceAccessGrants, Feature.Alarms, Feature.ImportFieldsShape,
    };

    public static void Map(WebApplication app, State state)
    {
        // OAuth-style password grant: the password is the installation token that Register issued
        // and Confirm confirmed.
        app.MapPost("/api/Token", async (HttpRequest request) =>
        {
            // A body that is not a form gives a null form, so grantType is null and the request is
            // refused as unsupported_grant_type.
            var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
            var grantType = form?["grant_type"].ToString();
            var password = form?["password"].ToString();
            // The grant type is compared without regard to case, so "Password" is accepted too.
            if (!string.Equals(grantType, "password", StringComparison.OrdinalIgnoreCase))
            {
                return Api.Json(new { error = "unsupported_grant_type" }, StatusCodes.Status400BadRequest);
            }
            Session session;
            lock (state.Sync)
            {
                // The password must equal an installation token exactly. The account must also
                // exist and must not be marked deleted.
                var installation = state.Installations.FirstOrDefault(x => x.Token == password);
                var account = installation == null ? null : state.Accounts.FirstOrDefault(x => x.Id == installation.AccountId && !x.IsDeleted);
                // The description only tells an unknown token apart from the other two failures:
                // an unconfirmed installation and a missing or deleted account both read as "not
                // confirmed".
                if (installation == null || !installation.IsConfirmed || account == null)
                {
                    return Api.Json(new
                    {
                        error = "invalid_grant",
                        error_description = installation == null ? "The installation token is not valid." : "The installation is not confirmed.",
                    }, StatusCodes.Status400BadRequest);
                }
                // The token is the 16 bytes of a new GUID in base64: 24 characters, minus the
                // trailing "==", which leaves 22. Replacing + and / with - and _ leaves only
                // letters, digits, - and _. The session expires one day after it is issued.
                session = new Session
                {
                    AccessToken = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_'),
                    AccountId = account.Id,
                    Expires = DateTimeOffset.UtcNow.AddDays(1),
                };
                // The session is stored under its own token. Each Token call adds a new session
                // and leaves the caller's earlier ones in place.
                state.Sessions[session.AccessToken] = session;
            }
            // The expiry is measured again after the lock, and the cast truncates, so the value is
            // usually just under 86400, for example 86399.
            var expiresIn = (int)(session.Expires - DateTimeOffset.UtcNow).TotalSeconds;
            // OAuth names, as the app's TokenModel reads them
            return Api.Json(new Dictionary<string, object>
            {
                ["access_token"] = session.AccessToken,
                ["token_type"] = "bearer",
                ["expires_in"] = expiresIn,
            });
        });

        app.MapPost("/api/Account/Register", async (HttpRequest request) =>
        {
            // A body that yields no model is refused with 400 before any state is read.
            var model = await Api.Body<RegisterModel>(request);
            if (model == null)
            {
                return Api.BadRequest("The request is invalid.");
            }
            // There are three cases. A provided phone with real digits makes byPhone true. A
            // provided phone that is blank, such as "+44 " alone, makes byPhone false, and the
            // next check refuses it on PhoneNumber. With no phone and a blank e-mail, it is
            // refused on Email.
            bool byPhone = model.IsPhoneNumberProvided && !IsBlankPhone(state, model.PhoneNumber);
            if (!byPhone && (model.IsPhoneNumberProvided || string.IsNullOrWhiteSpace(model.Email)))
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]>
                {
                    [model.IsPhoneNumberProvided ? "PhoneNumber" : "Email"] = new[] { model.IsPhoneNumberProvided ? "The phone number is required." : "The e-mail address is required." },
                });
            }
            // The e-mail check only looks for an '@', so "a@b" passes.
            if (!byPhone && !model.Email.Contains('@'))
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Email"] = new[] { "The e-mail address is not valid." } });
            }
            Installation installation;
            Account account;
            lock (state.Sync)
            {
                // the phone step sends the e-mail of the step before it too: both belong to the account of that e-mail
                bool byEmail = !string.IsNullOrWhiteSpace(model.Email);
                // A non-blank e-mail wins even when byPhone is true, and is matched without regard
                // to case. Otherwise byPhone must be true, because a blank e-mail without a phone
                // was already refused. The normalized numbers are compared, and accounts without a
                // phone normalize to null and never match.
                account = state.Accounts.FirstOrDefault(x => !x.IsDeleted && (byEmail
                    ? string.Equals(x.Email, model.Email, StringComparison.OrdinalIgnoreCase)
                    : NormalizePhone(x.PhoneNumber) == NormalizePhone(model.PhoneNumber)));
                if (account == null)
                {
                    // A new account is named after the e-mail, or after the phone when there is no
                    // e-mail. Its Email is left null when it was registered by phone alone.
                    account = new Account
                    {
                        Id = state.NextId(),
                        Name = byEmail ? model.Email : model.PhoneNumber,
                        Email = byEmail ? model.Email : null,
                        Subscriptions = NewAccountFeatures.ToList(),
                    };
                    state.Accounts.Add(account);
                }
                // A phone number is only filled in when the account has none, so a later
                // registration by phone leaves the saved number as it is.
                if (byPhone && string.IsNullOrWhiteSpace(account.PhoneNumber))
                {
                    account.PhoneNumber = model.PhoneNumber;
                    account.PhoneNumberRegionCode = model.PhoneNumberRegionCode;
                }
                // Each Register call adds a new installation, even for an existing account, and
                // earlier installations keep their own codes. A non-empty
                // METEOBOT_CONFIRMATION_CODE fixes the code. Otherwise it is a random six-digit
                // number from 100000 to 999999, because Next's upper bound is exclusive.
                installation = new Installation
                {
                    Token = Guid.NewGuid().ToString("N"),
                    AccountId = account.Id,
                    IsPhoneConfirmation = byPhone,
                    SecurityCode = Environment.GetEnvironmentVariable("METEOBOT_CONFIRMATION_CODE") is { Length: > 0 } fixedCode
                        ? fixedCode
                        : Random.Shared.Next(100000, 1000000).ToString(),
                };
                state.Installations.Add(installation);
            }
            // What a real server would send by SMS (or e-mail) is printed here.
            Console.WriteLine(byPhone
                ? $"SMS to {model.PhoneNumber}: confirmation code {installation.SecurityCode}"
                : $"E-mail to {model.Email}: confirmation code {installation.SecurityCode}");
            // IsSecondaryContactNeeded stays true while the account has no phone number, for
            // example after a registration by e-mail only.
            return Api.Json(new ConfirmModel
            {
                InstallationToken = installation.Token,
                IsPhoneConfirmation = byPhone,
                IsSecondaryContactNeeded = string.IsNullOrWhiteSpace(account.PhoneNumber),
                SecurityCodeLabel = byPhone ? "Code from the SMS" : "Code from the e-mail",
            });
        });

        app.MapPost("/api/Account/Confirm", async (HttpRequest request) =>
        {
            var model = await Api.Body<ConfirmModel>(request);
            lock (state.Sync)
            {
                // A null model makes the search compare tokens with null. Register only adds
                // non-null tokens, so none of those match and the reply is "not known". This is
                // why model is not null past this check.
                var installation = state.Installations.FirstOrDefault(x => x.Token == model?.InstallationToken);
                if (installation == null)
                {
                    return Api.BadRequest("The installation is not known.");
                }
                // The sent code is trimmed and then compared exactly, so " 123456 " matches
                // "123456". A confirmed installation can be confirmed again with the same code.
                if (string.IsNullOrWhiteSpace(model.SecurityCode) || model.SecurityCode.Trim() != installation.SecurityCode)
                {
                    return Api.BadRequest("The security code is not valid.", new Dictionary<string, string[]> { ["SecurityCode"] = new[] { "The security code is not valid." } });
                }
                installation.IsConfirmed = true;
                // First would throw if the account were missing. Accounts are only ever flagged
                // deleted in this file, never removed, and Delete drops the installations of a
                // deleted account.
                var account = state.Accounts.First(x => x.Id == installation.AccountId);
                // Apply only overwrites the contact fields that are sent non-blank, but it always
                // sets both request flags.
                if (model.ContactPreference != null)
                {
                    Apply(account, model.ContactPreference);
                }
                // A missing LeadSource keeps the earlier one.
                account.LeadSource = model.LeadSource ?? account.LeadSource;
            }
            return Api.Json(new Status(true, "The account is confirmed."));
        });

        app.MapPost("/api/Account/Delete", (HttpContext context) =>
        {
            // The account stays in the list, flagged deleted. Lookups skip deleted accounts, so
            // registering again with the same e-mail creates a new account.
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                account.IsDeleted = true;
                // The keys are copied with ToList before any removal, because removing from the
                // dictionary while enumerating it would throw.
                foreach (var key in state.Sessions.Where(x => x.Value.AccountId == account.Id).Select(x => x.Key).ToList())
                {
                    state.Sessions.Remove(key);
                }
                state.Installations.RemoveAll(x => x.AccountId == account.Id);
                // Grants are removed in both directions. Owned stations are kept, but they lose
                // their owner.
                state.Grants.RemoveAll(x => x.RecipientId == account.Id || x.OwnerId == account.Id);
                foreach (var station in state.Stations.Where(x => x.OwnerId == account.Id))
                {
                    station.OwnerId = null;
                }
            }
            return Api.Done("The account is deleted.");
        });

        app.MapGet("/api/ClientUser/GetFeatureSubscriptions", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            // Each feature is reported as owner level with no expiry. Its registered date is the
            // UTC date 30 days before the state was loaded: a load at 10:00 on a given day gives
            // midnight 30 days earlier.
            return Api.Json(account.Subscriptions.Select(x => new Subscription
            {
                Feature = x,
                Level = SubscriptionLevel.Owner,
                Registered = state.LoadedAt.UtcDateTime.Date.AddDays(-30),
                Expires = null,
            }).ToArray());
        });

        app.MapGet("/api/ClientUser/Profile", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            // DialCode is null when no region has the account's region code. The profile then has
            // no country code and no national number.
            return Api.Json(ToContactPreference(account, DialCode(state, account)));
        });

        app.MapPost("/api/ClientUser/Profile", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var model = await Api.Body<ContactPreferenceModel>(context.Request);
            if (model == null)
            {
                return Api.BadRequest("The request is invalid.");
            }
            // The e-mail is only checked when it is sent. A phone is refused when it has no digits
            // beyond a region's dial code.
            if (!string.IsNullOrWhiteSpace(model.Email) && !model.Email.Contains('@'))
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Email"] = new[] { "The e-mail address is not valid." } });
            }
            if (!string.IsNullOrWhiteSpace(model.PhoneNumber) && IsBlankPhone(state, model.PhoneNumber))
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["PhoneNumber"] = new[] { "The phone number is required." } });
            }
            lock (state.Sync)
            {
                // The profile is changed under the lock, but it is read back for the reply after
                // the lock is released.
                Apply(account, model);
            }
            // the app reads the saved profile back
            return Api.Json(ToContactPreference(account, DialCode(state, account)));
        });

        app.MapPost("/api/UserLoginPreference/UpdatePushNotificationToken", async (HttpContext context) =>
        {
            // Whatever KeyValueBody yields is stored without checks, including null when an object
            // has neither Value nor value.
            var value = KeyValueBody(await Api.BodyText(context.Request));
            Api.Caller(context).PushNotificationToken = value;
            return Api.Done();
        });

        app.MapPost("/api/UserLoginPreference/UpdateCultureCode", async (HttpContext context) =>
        {
            var value = KeyValueBody(await Api.BodyText(context.Request));
            // A name that .NET does not know gives 400. A known name is stored as it was sent.
            try
            {
                _ = System.Globalization.CultureInfo.GetCultureInfo(value ?? string.Empty);
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                return Api.BadRequest($"The culture '{value}' is not known.");
            }
            Api.Caller(context).Culture = value;
            return Api.Done();
        });

        // The reply merges the caller's saved GDD settings over state.GddDefaults.
        app.MapGet("/api/Preference/GDD", (HttpContext context) =>
            Api.Json(WithDefaults(Api.Caller(context).Gdd, state.GddDefaults)));

        app.MapPost("/api/Preference/GDD", async (HttpContext context) =>
        {
            var model = await Api.Body<GrowingDegreeDay>(context.Request);
            if (model == null)
            {
                return Api.BadRequest("The request is invalid.");
            }
            // A crop's range is only checked when both bounds are set: Min 10 with Max 5 is
            // refused, while Min 10 without a Max passes.
            if (model.Crops != null && model.Crops.Values.Any(x => x != null && x.Min.HasValue && x.Max.HasValue && x.Min > x.Max))
            {
                return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Crops"] = new[] { "The minimum must not be above the maximum." } });
            }
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                // The model is stored as sent and replaces the earlier crop map as a whole.
                // Defaults are only merged into the reply.
                account.Gdd = model;
            }
            return Api.Json(WithDefaults(model, state.GddDefaults));
        });
    }

    /// <summary>
    /// Only the digits are kept, then leading zeros are dropped. "0044 20" gives "004420" and then
    /// "4420", the same as "+44 20", so the two spellings match. "+44 " gives "44", which
    /// IsBlankPhone treats as blank when 44 is a region's dial code.
    /// </summary>
    private static string NormalizePhone(string phone) =>
        phone == null ? null : new string(phone.Where(char.IsDigit).ToArray()).TrimStart('0');

    /// <summary>No digits, or only a region's dial code ("+44 ", what the app sends for an empty field): no number.</summary>
    private static bool IsBlankPhone(State state, string phone) =>
        NormalizePhone(phone) is not { Length: > 0 } digits || state.PhoneRegions.Any(x => x.DialCode.ToString() == digits);

    /// <summary>
    /// Blank contact fields keep their saved values, while both request flags are always
    /// overwritten.
    /// </summary>
    private static void Apply(Account account, ContactPreferenceModel model)
    {
        if (!string.IsNullOrWhiteSpace(model.Email)) account.Email = model.Email;
        if (!string.IsNullOrWhiteSpace(model.PhoneNumber)) account.PhoneNumber = model.PhoneNumber;
        if (!string.IsNullOrWhiteSpace(model.PhoneNumberRegionCode)) account.PhoneNumberRegionCode = model.PhoneNumberRegionCode;
        account.IsTechnicalSupportRequested = model.IsTechnicalSupportRequested;
        account.IsProductInformationRequested = model.IsProductInformationRequested;
    }

    /// <summary>
    /// The result is null when the account has no region code or an unknown one.
    /// </summary>
    private static string DialCode(State state, Account account) =>
        state.PhoneRegions.FirstOrDefault(x => x.RegionCode == account.PhoneNumberRegionCode)?.DialCode.ToString();

    /// <summary>The profile page fills its fields from the number's parts: "+" and the region's dial code, and the rest.</summary>
    public static ContactPreferenceModel ToContactPreference(Account account, string dialCode) => new()
    {
        Email = account.Email,
        PhoneNumber = account.PhoneNumber,
        PhoneNumberRegionCode = account.PhoneNumberRegionCode,
        PhoneNumberCountryCode = dialCode == null ? null : "+" + dialCode,
        PhoneNumberNationalNumber = dialCode == null ? null : NormalizePhone(account.PhoneNumber)?[(NormalizePhone(account.PhoneNumber).StartsWith(dialCode) ? dialCode.Length : 0)..],
        IsTechnicalSupportRequested = account.IsTechnicalSupportRequested,
        IsProductInformationRequested = account.IsProductInformationRequested,
    };

    /// <summary>The app posts a KeyValuePair with an empty key; a plain string body is read too.</summary>
    private static string KeyValueBody(string text)
    {
        // A JObject gives its Value (or value) property, for example "de-DE" from
        // {"Key":"","Value":"de-DE"}. A JValue gives its text. Anything else, null included, gives
        // the raw body text.
        var token = Api.ParseToken(text);
        return token switch
        {
            JObject o => o["Value"]?.ToString() ?? o["value"]?.ToString(),
            JValue v => v.ToString(),
            _ => text,
        };
    }

    /// <summary>
    /// A new dictionary is built, so state.GddDefaults.Crops is left unchanged. With defaults {1:A,
    /// 2:B} and own {2:C, 3:D}, the result is {1:A, 2:C, 3:D}. An own crop with a null value still
    /// replaces its default. The caller's Unit wins over the default's.
    /// </summary>
    private static GrowingDegreeDayWithDefaults WithDefaults(GrowingDegreeDay own, GrowingDegreeDay defaults)
    {
        var crops = new Dictionary<int, GrowingDegreeDay.Range>(defaults?.Crops ?? new());
        if (own?.Crops != null)
        {
            foreach (var crop in own.Crops)
            {
                crops[crop.Key] = crop.Value;
            }
        }
        return new GrowingDegreeDayWithDefaults
        {
            Unit = own?.Unit ?? defaults?.Unit,
            Crops = crops,
            Defaults = defaults,
        };
    }
}
