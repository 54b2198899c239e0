/*
 * Asynchronously opens a URL or one of the SystemUri settings screens.
 */
using DalveTra.MeteoStation.Mobile.Models;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ILauncher
    {
        Task Launch(string url);
        Task Launch(SystemUri uri);
    }
}
