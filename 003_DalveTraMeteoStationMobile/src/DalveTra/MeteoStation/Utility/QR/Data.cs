/*
 * Holds a device serial number and security code carried in QR text.
 */
namespace DalveTra.MeteoStation.Utility.QR
{
    public class Data
    {
        public string SerialNumber { get; set; }

        public string SecurityCode { get; set; }
    }
}
