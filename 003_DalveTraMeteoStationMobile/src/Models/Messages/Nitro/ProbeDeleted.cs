/*
 * Message wrapping one status model, read-only once it is constructed.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class ProbeDeleted
{
    public StatusModel Status { get; }

    public ProbeDeleted(StatusModel status)
    {
        this.Status = status;
    }
}
