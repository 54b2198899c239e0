namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EDecimal
{
    /// <summary>
    /// <paramref name="value"/> rounded to <paramref name="digits"/> decimals (midpoints to even).
    /// </summary>
    public static decimal Round(this decimal value, int digits) => Math.Round(value, digits);
}
