/*
 * Message carrying a read-only status model set only by the constructor.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class FieldUpdated
{
    public StatusModel Status { get; }

    public FieldUpdated(StatusModel status)
    {
        this.Status = status;
    }
}
