/*
 * Message carrying a read-only status model fixed at construction time.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class ProbeCreated
{
    public StatusModel Status { get; }

    public ProbeCreated(StatusModel status)
    {
        this.Status = status;
    }
}
