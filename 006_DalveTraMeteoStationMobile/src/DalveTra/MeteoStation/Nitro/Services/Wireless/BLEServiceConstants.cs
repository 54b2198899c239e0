/*
 * Service identifier strings; UUID is parsed by BLEService for iOS scan filtering.
 */
namespace DalveTra.MeteoStation.Nitro.Services.Wireless
{
    public static class BLEServiceConstants
    {
	    public static readonly string UUID = "736FBACE-D8E3-45BA-8597-30050350D165"
		    , UUIDHex = "65D1500305309785BA45E3D8CEBA6F73";
    }
}
