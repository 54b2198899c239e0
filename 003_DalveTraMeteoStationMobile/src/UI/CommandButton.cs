namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A symbol button that runs a command (add, edit, delete, ...).
/// </summary>
public class CommandButton : Button
{
}
