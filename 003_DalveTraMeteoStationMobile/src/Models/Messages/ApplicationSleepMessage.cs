/*
 * Empty message type with no data; only its type is meaningful.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class ApplicationSleepMessage
{
}
