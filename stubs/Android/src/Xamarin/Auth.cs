// Stand-in for Xamarin.Auth's Android AccountStore: accounts kept as JSON in the data directory (one file per service).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;

namespace Xamarin.Auth
{
    public class Account
    {
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }

    public class AccountStore
    {
        private readonly string directory;

        private AccountStore(string directory) { this.directory = directory; }

        public static AccountStore Create(Context context)
        {
            // The context is ignored and accounts are written as plain JSON, whereas
            // Xamarin.Auth's Android store keeps them in an encrypted keystore file.
            var dir = Path.Combine(Microsoft.Maui.PlatformStandIns.DataDirectory, "accounts");
            Directory.CreateDirectory(dir);
            return new AccountStore(dir);
        }

        public static AccountStore Create() => Create(null);

        private string PathOf(string serviceId) => Path.Combine(directory, serviceId + ".json");

        private List<Account> Read(string serviceId)
        {
            var path = PathOf(serviceId);
            if (!File.Exists(path))
                return new List<Account>();
            try
            {
                return JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(path)) ?? new List<Account>();
            }
            catch (JsonException)
            {
                return new List<Account>();
            }
        }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (this)
                return Read(serviceId);
        }

        /// <summary>Saving replaces the service's account of the same user name.</summary>
        public void Save(Account account, string serviceId)
        {
            lock (this)
            {
                var accounts = Read(serviceId);
                accounts.RemoveAll(a => a.Username == account.Username);
                accounts.Add(account);
                File.WriteAllText(PathOf(serviceId), JsonSerializer.Serialize(accounts));
            }
        }

        public void Delete(Account account, string serviceId)
        {
            lock (this)
            {
                var accounts = Read(serviceId);
                accounts.RemoveAll(a => a.Username == account.Username);
                File.WriteAllText(PathOf(serviceId), JsonSerializer.Serialize(accounts));
            }
        }
    }
}
