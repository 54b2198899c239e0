/*
 * Runs a MAUI Command with the given argument only when CanExecute returns true for that same
 * argument.
 */
namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class ECommand
{
    public static void ExecuteIfCan(this Command command, object? argument = null)
    {
        if (command.CanExecute(argument))
        {
            command.Execute(argument);
        }
    }
}
