/*
 * Message carrying a read-only status model fixed at construction time.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class FertilizingCreated
{
    public StatusModel Status { get; }

    public FertilizingCreated(StatusModel status)
    {
        this.Status = status;
    }
}
