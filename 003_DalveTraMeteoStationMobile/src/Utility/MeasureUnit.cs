using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Utility
{
    /// <summary>
    /// Unit codes (as <see cref="MeasureUnits.GetMeasureUnitValue(MeasureType, Web.Models.Settings.MeasureUnitSettingsModel)"/>
    /// gives them) of the wind direction units that show a number rather than a direction symbol.
    /// </summary>
    public static class MeasureUnit
    {
        public const int DEGREES = (int)WindDirectionUnit.Degrees;
        public const int CLOCK = (int)WindDirectionUnit.Vectorq;
    }
}
