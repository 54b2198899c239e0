/*
 * Extension methods that pick the first prebuilt icon generator matching a marker's attributes
 * from the arrays that each generator's Create builds. Each returns null when no entry matches.
 */
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    internal static class IconGeneratorSelectionHelper
    {
        public static MeasurementIconGenerator Select(this MeasurementIconGenerator[] items, bool isLarge, bool isWarning, MeasureType? measureType)
        {
            return items
                .Where(x => x.IsLarge == isLarge)
                .Where(x => (x.IsWarning && isWarning) || (!x.IsWarning && !isWarning && x.MeasureType == measureType))
                .FirstOrDefault();
        }

        public static LocationIconGenerator Select(this LocationIconGenerator[] items, bool isSelected, MarkerStyle style)
        {
            return items
                .Where(x => x.IsSelected == isSelected && x.Style == style)
                .FirstOrDefault();
        }

        public static DesignIconGenerator Select(this DesignIconGenerator[] items, bool isPrimary)
        {
            return items
                .Where(x => x.IsPrimary == isPrimary)
                .FirstOrDefault();
        }
    }
}
