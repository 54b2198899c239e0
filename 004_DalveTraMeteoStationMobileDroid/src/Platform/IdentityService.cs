/*
 * Keeps one installation token in a Xamarin.Auth account store under the service name "meteobot",
 * stored as a property of an account with that username. Reads and deletes act on the first
 * account found for that service.
 */
using Android.Content;
using DalveTra.MeteoStation.Mobile.Platform;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class IdentityService : IIdentityService
    {
        private AccountStore AccountStore { get; }

        public IdentityService(Context context)
        {
            AccountStore = AccountStore.Create(context);
        }

        public string InstallationToken
        {
            get
            {
                var account = AccountStore.FindAccountsForService("meteobot").FirstOrDefault();
                if (account == null)
                {
                    return null;
                }
                return account.Properties["InstallationToken"];
            }
        }

        public void SaveToken(string installationToken)
        {
            // Null, empty or whitespace tokens are ignored, and any stored token stays in place.
            if (!string.IsNullOrWhiteSpace(installationToken))
            {
                var account = new Account
                {
                    Username = "meteobot"
                };
                account.Properties.Add("InstallationToken", installationToken);

                AccountStore.Save(account, "meteobot");
            }
        }

        public void DeleteToken()
        {
            var account = AccountStore.FindAccountsForService("meteobot").FirstOrDefault();
            if (account != null)
            {
                // Only the first account is deleted; if none is found, nothing happens.
                AccountStore.Delete(account, "meteobot");
            }
        }

        /// <summary>
        /// The account store is ready once created.
        /// </summary>
        public Task UntilReady()
        {
            return Task.CompletedTask;
        }

        public bool IsTokenPresent()
        {
            // True when any account exists for the service, whether or not it holds a token
            // property.
            return AccountStore.FindAccountsForService("meteobot").Any()
                ? true
                : false;
        }
    }
}
