/*
 * Declares an async Handle method that receives an untyped state object.
 */
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public interface IPendingActionPage
    {
        Task Handle(object state);
    }
}
