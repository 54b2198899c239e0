/*
 * Immutable x/y pair with decimal coordinates, plus a generator of random daily points.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public struct DataPoint
  {
    public readonly decimal x;
    public readonly decimal y;

    public DataPoint(decimal x, decimal y)
    {
      this.x = x;
      this.y = y;
    }

    /// <summary>
    /// Lazy: each enumeration runs again with a new Random and the current date. y comes from
    /// Random.Next, so maxY is exclusive, both bounds truncate to int, and minY above maxY throws
    /// when enumerated.
    /// </summary>
    public static IEnumerable<DataPoint> CreateRandom(int count, decimal minY, decimal maxY) 
    {
      var rand = new Random();
      var beginningOfTime = new DateTime(1970, 1, 1);
      var startTime = DateTime.Now.Date.AddDays(-count);

      for(int i = 0; i < count; ++i)
      {
        // Advancing before use puts the first point one day after startTime, so for count 3 the
        // days are today-2, today-1 and today, each as local midnight in milliseconds since
        // beginningOfTime.
        startTime = startTime.AddDays(1);
        double unixDate = (startTime - beginningOfTime).TotalMilliseconds;

        yield return new DataPoint((decimal)unixDate, rand.Next((int)minY, (int)maxY));
      }
    }
  }
}
