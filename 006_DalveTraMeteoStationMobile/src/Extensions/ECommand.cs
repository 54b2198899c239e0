using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class ECommand
    {
        /// <summary>
        /// Executes command if can. Shortened version of
        /// if(command.CanExecute(o)) command.Execute(o)
        /// </summary>
        /// <param name="command"></param>
        /// <param name="argument">Argument to pass to command CanExecute and Execute methods</param>
        public static void ExecuteIfCan(this Command command, object argument = null)
        {
            // The same argument goes to both calls, so a command whose check depends on it sees
            // consistent input.
            if (command.CanExecute(argument))
                command.Execute(argument);
        }
    }
}
