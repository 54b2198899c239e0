/*
 * Saves, checks and deletes the installation token; UntilReady returns a task that can be awaited
 * for readiness.
 */
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IIdentityService
    {
        string InstallationToken { get; }
        void SaveToken(string installationToken);
        void DeleteToken();
        bool IsTokenPresent();
        Task UntilReady();
    }
}
