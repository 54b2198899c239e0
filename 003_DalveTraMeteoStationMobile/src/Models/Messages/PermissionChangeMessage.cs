/*
 * Message pairing a platform permission value with whether it was granted; both come from the
 * constructor and stay settable.
 */
using Permissions = DalveTra.MeteoStation.Mobile.Platform.Permissions;

namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class PermissionChangeMessage
{
    public bool Granted { get; set; }

    public Permissions Permission { get; set; }

    public PermissionChangeMessage(Permissions permission, bool granted)
    {
        this.Permission = permission;
        this.Granted = granted;
    }
}
