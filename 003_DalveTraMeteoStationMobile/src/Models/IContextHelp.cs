/*
 * Contract for items offering context help: whether help exists, its formatted description, hint
 * visibility, and tap and help commands.
 */
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface IContextHelp
    {
        bool HasHelp { get; }
        string HelpAttendanceKey { get; }
        bool RevealHint { get; set; }
        Command<object> TapCommand { get; set; }
        Command<object> HelpCommand { get; set; }
        FormattedString HelpDescription { get; }
    }
}
