/*
 * Empty message type; receivers can only react to its type.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class ApplicationResumeMessage
{
}
