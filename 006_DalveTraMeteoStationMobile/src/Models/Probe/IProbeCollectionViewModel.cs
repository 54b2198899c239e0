/*
 * View-model contract for collecting probe records. It exposes a collector service and
 * asynchronous requests to start and end collection. It also reports whether collection is
 * complete and yields the final records asynchronously, raising property change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Nitro.Services.Nitro;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    public interface IProbeCollectionViewModel: INotifyPropertyChanged
    {
        ICollectorService CollectorService { get; }
        Task<IEnumerable<Mobile.Models.NitroTester.ProbeRecord>> GetFinalCollection();
        bool IsCollectionComplete { get; }
        Task<bool> RequestCollectionStart();
        Task<bool> RequestCollectionEnd(bool isComplete);
    }
}
