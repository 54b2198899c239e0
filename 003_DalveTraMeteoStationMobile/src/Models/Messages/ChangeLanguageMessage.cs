/*
 * Message carrying one language value, possibly null, set by the constructor.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class ChangeLanguageMessage
{
    public string? Language { get; set; }

    public ChangeLanguageMessage(string? language)
    {
        Language = language;
    }
}
