/*
 * Keeps an installation token in secure storage as a JSON list of accounts, stored under the
 * application name. Saving reads the list, replaces any account with the same user name and writes
 * the whole list back. Reading takes the first account's InstallationToken property. DeleteToken
 * removes the whole stored entry, so IsTokenPresentAsync then reports false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public class IdentityService
    {
        public async Task<string> GetInstallationTokenAsync()
        {
            var account = (await FindAccountsForServiceAsync(App.AppName)).FirstOrDefault();

            return account?.Properties?["InstallationToken"];
        }

        public async Task SaveTokenAsync(string installationToken)
        {
            // Null, empty or whitespace tokens are ignored and leave any stored token unchanged.
            if (!string.IsNullOrWhiteSpace(installationToken))
                await SaveAsync(new Account
                {
                    Username = App.AppName,
                    Properties = { ["InstallationToken"] = installationToken }
                }, App.AppName);
        }

        public void DeleteToken() 
        {
            Xamarin.Essentials.SecureStorage.Remove(App.AppName);
        }

        public async Task<bool> IsTokenPresentAsync()
        {
            // Checks only that at least one account is stored, not that it carries a token.
            return (await FindAccountsForServiceAsync(App.AppName)).Any();
        }

        private class Account
        {
            public virtual string Username { get; set; }
            public virtual Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();
        }

        private static async Task SaveAsync(Account account, string serviceId)
        {
            var accounts = await FindAccountsForServiceAsync(serviceId);
            // Accounts with the same user name are removed first, so each name keeps at most one
            // entry and a new token replaces the old one.
            accounts.RemoveAll(a => a.Username == account.Username);
            accounts.Add(account);

            var json = JsonConvert.SerializeObject(accounts);
            await Xamarin.Essentials.SecureStorage.SetAsync(serviceId, json);
        }

        private static async Task<List<Account>> FindAccountsForServiceAsync(string serviceId)
        {
            var json = await Xamarin.Essentials.SecureStorage.GetAsync(serviceId);

            List<Account> accounts;
            // When nothing is stored or the JSON cannot be parsed, the exception is swallowed and
            // an empty list is returned.
            try
            {
                accounts = JsonConvert.DeserializeObject<List<Account>>(json);
            }
            catch
            {
                accounts = new List<Account>();
            }

            return accounts;
        }
    }
}
