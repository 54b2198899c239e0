/*
 * Platform service reporting the camera's aspect ratio as a double.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ICameraService
    {
        double GetAspectRatio();
    }
}
