/*
 * Appends each key's mapping from one handler property mapper onto another through
 * AppendToMapping, which keeps any mapping the target already has for that key.
 */
using Microsoft.Maui;
using Microsoft.Maui.Handlers;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EIPropertyMapper
{
    public static void AppendMappings(
        this IPropertyMapper<IElement, IElementHandler> propertyMapper,
        IPropertyMapper<IElement, IElementHandler> appendedMapper)
    {
        foreach (var key in appendedMapper.GetKeys())
        {
            var mapping = appendedMapper.GetProperty(key);
            propertyMapper.AppendToMapping(key, mapping);
        }
    }
}
