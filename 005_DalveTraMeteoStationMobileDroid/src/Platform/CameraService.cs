/*
 * Returns the camera sensor's aspect ratio, preferring a front-facing camera, using the
 * CameraManager from Setup.MainActivity's application context.
 */
using System.Linq;

using Android.Content;
using Android.Content.PM;
using Android.Webkit;
using Android.Hardware;
using Android.Hardware.Camera2;
using Android.Media;
using Android.App;
using Android.Views;
using Android.Graphics;

using Java.IO;
using Java.Nio;
using Java.Util.Concurrent;

using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class CameraService : ICameraService
    {
        public double GetAspectRatio()
        {
            CameraManager manager = Setup.MainActivity.ApplicationContext
                .GetSystemService(global::Android.Content.Context.CameraService) as CameraManager;

            var cameraId = manager.GetCameraIdList()
                .FirstOrDefault(x => (int)manager.GetCameraCharacteristics(x).Get(CameraCharacteristics.LensFacing) ==
                                     (int)LensFacing.Front);

            // With no front camera, cameraId is null and the first listed camera is used instead.
            cameraId = cameraId ?? manager.GetCameraIdList().FirstOrDefault();
            var cameraCharacteristics = manager.GetCameraCharacteristics(cameraId);

            var size = (Android.Util.Size)cameraCharacteristics.Get(CameraCharacteristics.SensorInfoPixelArraySize);

            // Multiplying by 1.0 forces floating-point division. A 4000 x 3000 sensor gives 1.333,
            // not the integer result 1.
            return 1.0 * size.Width / size.Height;
        }
    }
}
