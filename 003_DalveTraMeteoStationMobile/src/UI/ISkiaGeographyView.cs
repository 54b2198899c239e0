/*
 * Declares a view exposing a settable LocationBounds named GeographyBounds.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public interface ISkiaGeographyView
    {
        LocationBounds GeographyBounds { get; set; }
    }
}
