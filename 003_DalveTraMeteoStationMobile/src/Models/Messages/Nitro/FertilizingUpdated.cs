/*
 * Message carrying a read-only status model set only by the constructor.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class FertilizingUpdated
{
    public StatusModel Status { get; }

    public FertilizingUpdated(StatusModel status)
    {
        this.Status = status;
    }
}
