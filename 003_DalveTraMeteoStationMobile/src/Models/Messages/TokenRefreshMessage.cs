/*
 * Message carrying a token string with its timestamp and expiry, all freely settable.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

internal class TokenRefreshMessage
{
    public string Token { get; set; }

    public DateTime Timestamp { get; set; }

    public DateTime Expires { get; set; }
}
