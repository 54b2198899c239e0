/*
 * Converts the voltage measured across an NTC thermistor into degrees Celsius using the Beta
 * equation, with circuit constants passed singly or as a Specification.
 */
using System;

namespace DalveTra.MeteoStation.Conversion.Utility
{
	public static class Thermistor
	{
		public static double GetNTC(double Vrt, double T0, double R0, double Vcc, double B)
		{
			var seriesVoltage = Vcc - Vrt;
			// Current through the series resistor (taken equal to R0) gives Rt. When Vrt is half
			// of Vcc, Rt equals R0, so the log is 0 and the result is T0 (25 °C).
			var logRatio = Math.Log(Vrt / (seriesVoltage / R0) / R0);
			return 1d / (logRatio / B + 1d / T0) - 273.15;
		}

		public static double GetNTC(double Vrt, Specification specs)
		{
			return GetNTC(Vrt, specs.T0, specs.R0, specs.Vcc, specs.B);
		}

		public class Specification
		{
			/// <summary>
			/// T0 is in kelvin.
			/// </summary>
			public static readonly Specification DefaultNTC = new Specification(298.15, 10000d, 3d, 3950d);

			public double T0 { get; }
			public double R0 { get; }
			public double Vcc { get; }
			public double B { get; }

			public Specification(double T0, double R0, double Vcc, double B)
			{
				this.T0 = T0;
				this.R0 = R0;
				this.Vcc = Vcc;
				this.B = B;
			}
		}
	}
}
