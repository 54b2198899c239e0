/*
 * Empty RoutingEffect subclass that adds no state or behaviour of its own.
 */
namespace DalveTra.MeteoStation.Mobile.Effects;

public class PopupRoutingEffect : RoutingEffect
{
    public PopupRoutingEffect()
    {

    }
}
