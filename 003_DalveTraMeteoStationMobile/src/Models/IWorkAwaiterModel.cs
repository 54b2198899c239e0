/*
 * Waiting-view state: a busy flag, whether retry is possible, and message text.
 */
namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface IWorkAwaiterModel
    {
        bool IsBusy { get; set; }
        bool CanRetry { get; set; }
        string Message { get; set; }
    }
}
