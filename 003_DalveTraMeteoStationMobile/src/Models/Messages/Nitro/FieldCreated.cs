/*
 * Message carrying a read-only status model fixed at construction time.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class FieldCreated
{
    public StatusModel Status { get; }

    public FieldCreated(StatusModel status)
    {
        this.Status = status;
    }
}
