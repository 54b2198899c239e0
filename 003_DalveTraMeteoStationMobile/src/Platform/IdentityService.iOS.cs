#nullable disable
namespace DalveTra.MeteoStation.Mobile.Platform;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using DalveTra.MeteoStation.Mobile.Platform;

/// <summary>
/// Stores a list of accounts as JSON under one secure-storage key, so reading, saving and deleting
/// all act on that whole list.
/// </summary>
public static class IdentityService
{
    private const string MeteoTokenKey = "meteobot";

    public static async Task<string> GetInstallationTokenAsync()
    {
        // Returns null when nothing is stored or the stored value cannot be parsed, because the
        // list is then empty.
        return (await FindAccountsForServiceAsync(MeteoTokenKey))
            .FirstOrDefault()?.InstallationToken;
    }

    public static async Task SaveTokenAsync(string installationToken)
    {
        // Null, empty or whitespace tokens are ignored, so an existing token is never overwritten
        // with a blank one.
        if (!string.IsNullOrWhiteSpace(installationToken))
        {
            await SaveAsync(new Account
            {
                Username = "meteobot",
                InstallationToken = installationToken,
            }, MeteoTokenKey);
        }
    }

    public static void DeleteToken()
    {
        // This removes the whole list stored under the key, not just one account.
        SecureStorage.Default.Remove(MeteoTokenKey);
    }

    public static async Task<bool> IsTokenPresentAsync()
    {
        return (await FindAccountsForServiceAsync(MeteoTokenKey)).Any();
    }

    private static async Task SaveAsync(Account account, string serviceId)
    {
        var accounts = await FindAccountsForServiceAsync(serviceId);
        // Dropping any entry with the same username first keeps one account per username, so
        // saving twice replaces the token rather than adding a second one.
        accounts.RemoveAll(a => a.Username == account.Username);
        accounts.Add(account);

        var serialized = JsonConvert.SerializeObject(accounts);

        await SecureStorage.Default.SetAsync(serviceId, serialized);
    }

    private static async Task<List<Account>> FindAccountsForServiceAsync(
        string serviceId)
    {
        var serialized = await SecureStorage.Default.GetAsync(serviceId);

        List<Account> result;
        try
        {
            // Any parse failure falls back to an empty list, so a corrupt stored value is dropped
            // on the next save.
            result = JsonConvert.DeserializeObject<List<Account>>(serialized);
        }
        catch
        {
            result = new List<Account>();
        }

        return result;
    }

    public class Account
    {
        public virtual string Username { get; set; }

        public string InstallationToken
        {
            get
            {
                string value;

                return this.Properties != null && this.Properties.TryGetValue("InstallationToken", out value) ? value : null;
            }

            set
            {
                // Writes straight to the dictionary; this relies on Properties never being null,
                // which the initializer and private setter provide.
                this.Properties["InstallationToken"] = value;
            }
        }

        public static Account DeserializeLegacy(string serializedString)
        {
            // This method is specifically for dealing with data serialized by the
            // legacy "Account" objects. It provides some stable code
            // which allow us to continue joining up with legacy serialized data as
            // needed.
            var result = new Account();

            // We need to split out the individual key/value pairs from the raw serialized
            // string in order to create the new Account object
            foreach (var item in serializedString.Split('&'))
            {
                // Splitting on '=' keeps only the first two pieces, so any raw '=' inside a value
                // cuts it short; a missing value becomes an empty string.
                var parts = item.Split('=');
                var key = Uri.UnescapeDataString(parts[0]);
                var value = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;

                // The reserved key goes to Username and is kept out of Properties.
                if (key == "__username__")
                {
                    // If the key is the Username then move it to that property
                    // as it is a special value hard referenced in the existing code
                    result.Username = value;
                    continue;
                }

                result.Properties[key] = value;
            }

            return result;
        }

        public virtual Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();
    }
}
