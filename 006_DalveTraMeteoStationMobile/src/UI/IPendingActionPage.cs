/*
 * Page that asynchronously handles a pending action passed as an untyped state object.
 */
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public interface IPendingActionPage
    {
        Task Handle(object state);
    }
}
