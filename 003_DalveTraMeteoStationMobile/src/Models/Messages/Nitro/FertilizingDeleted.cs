/*
 * Message wrapping one status model, read-only once it is constructed.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class FertilizingDeleted
{
    public StatusModel Status { get; }

    public FertilizingDeleted(StatusModel status)
    {
        this.Status = status;
    }
}
