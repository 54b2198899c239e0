/*
 * Message carrying a read-only status model set only by the constructor.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;

public class ProbeUpdated
{
    public StatusModel Status { get; }

    public ProbeUpdated(StatusModel status)
    {
        this.Status = status;
    }
}
