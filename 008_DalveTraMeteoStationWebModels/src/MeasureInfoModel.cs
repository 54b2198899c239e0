/*
 * Extends the base info model with a device calibration.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class MeasureInfoModel : BaseInfoModel
	{
		public DeviceCalibration Calibration { get; set; }
	}
}
