/*
 * Empty message type carrying nothing; receivers react to its type.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class ApplicationStartMessage
{
}
