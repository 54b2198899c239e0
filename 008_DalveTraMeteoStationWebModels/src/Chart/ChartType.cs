/*
 * Chart kinds with explicit values 0 to 5 and lower-case member names.
 */
namespace DalveTra.MeteoStation.Web.Models.Chart
{
  public enum ChartType
  {
    line = 0,
    area = 1,
    bar = 2,
    scatter = 3,
    text = 4,
    stripe = 5
  }
}
