/*
 * Message wrapping one status model, read-only once it is constructed.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class FieldDeleted
{
    public StatusModel Status { get; }

    public FieldDeleted(StatusModel status)
    {
        this.Status = status;
    }
}
