using Android.Content;
using Android.Hardware.Camera2;
using DalveTra.MeteoStation.Mobile.Platform;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class CameraService : ICameraService
    {
        /// <summary>
        /// Returns the width-to-height ratio of the front camera's (or, if there is none, the first
        /// camera's) full pixel array, e.g. 4000 ×
        /// 3000 gives 1.333.
        /// </summary>
        public double GetAspectRatio()
        {
            var appContext = Setup.MainActivity.ApplicationContext;
            var manager = appContext.GetSystemService(Context.CameraService) as CameraManager;
            // When there is no front-facing camera, cameraId is null and the first listed camera is used instead.
            var cameraId = manager.GetCameraIdList().FirstOrDefault(x => {
                var characteristics = manager.GetCameraCharacteristics(x);
                var lensFacing = (int)characteristics.Get(CameraCharacteristics.LensFacing);
                return lensFacing == (int)LensFacing.Front;
            });
            cameraId = cameraId ?? manager.GetCameraIdList().FirstOrDefault();
            var size = (Android.Util.Size)manager.GetCameraCharacteristics(cameraId).Get(CameraCharacteristics.SensorInfoPixelArraySize);
            // Multiplying by 1d forces floating-point division so the ratio is not truncated.
            return 1d * size.Width / size.Height;
        }
    }
}
