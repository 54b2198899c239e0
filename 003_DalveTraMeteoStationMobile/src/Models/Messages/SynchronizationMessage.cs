/*
 * Message carrying a read-only status model that is fixed at construction time.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class SynchronizationMessage
{
    public StatusModel Status { get; }

    public SynchronizationMessage(StatusModel status)
    {
        this.Status = status;
    }
}
