/*
 * Flattens a device into a list row: its ID, the name of its last position, and four sensor
 * readings taken from its latest data. Chainable setters then stamp display units onto those
 * readings and skip any reading that is absent.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class DeviceListModel
	{
		public int DeviceID { get; set; }
		public string PositionName { get; set; }

		public SensorMeasureModel AirTemperature { get; set; }
		public SensorMeasureModel EarthTemperature { get; set; }
		public SensorMeasureModel PrecipitationToday { get; set; }
		public SensorMeasureModel WindSpeed { get; set; }


		public DeviceListModel() { }

		/// <summary>
		/// LastPosition must be set, since its Name is read without a null check. When LatestData
		/// is null, all four readings stay null.
		/// </summary>
		public DeviceListModel(DeviceModel deviceModel)
		{
			DeviceID = deviceModel.ID;
			PositionName = deviceModel.LastPosition.Name;

			AirTemperature = deviceModel.LatestData?.GetSensorMeasureModel(Enum.MeasureType.AirTemperature);
			EarthTemperature = deviceModel.LatestData?.GetSensorMeasureModel(Enum.MeasureType.EarthTemperature);
			// Only the precipitation lookup passes the extra argument 1.
			PrecipitationToday = deviceModel.LatestData?.GetSensorMeasureModel(Enum.MeasureType.Precipitation, 1);
			WindSpeed = deviceModel.LatestData?.GetSensorMeasureModel(Enum.MeasureType.WindSpeed);
		}

		/// <summary>
		/// Each setter returns this, so calls chain, e.g. new
		/// DeviceListModel(d).SetTemperatureUnit(t).SetWindSpeedUnit(w).
		/// </summary>
		public DeviceListModel SetTemperatureUnit(string temperatureUnit)
		{
			if(AirTemperature != null) { AirTemperature.Unit = temperatureUnit; }
			if(EarthTemperature != null) { EarthTemperature.Unit = temperatureUnit; }

			return this;
		}

		public DeviceListModel SetPrecipitationUnit(string precipitationUnit)
		{
			if(PrecipitationToday != null) { PrecipitationToday.Unit = precipitationUnit; }

			return this;
		}

		public DeviceListModel SetWindSpeedUnit(string windSpeedUnit)
		{
			if(WindSpeed != null) { WindSpeed.Unit = windSpeedUnit; }

			return this;
		}
	}
}
