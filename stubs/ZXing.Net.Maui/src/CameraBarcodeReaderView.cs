// Stand-in for ZXing.Net.Maui.Controls' CameraBarcodeReaderView: the camera's frames are the picture named by METEOBOT_CAMERA_IMAGE.
using System;
using System.Threading;
using Microsoft.Maui.Controls;

namespace ZXing.Net.Maui.Controls
{
    public class CameraBarcodeReaderView : View
    {
        /// <summary>The environment variable that names the picture file the camera sees.</summary>
        public const string CameraImageSetting = "METEOBOT_CAMERA_IMAGE";

        /// <summary>How often the camera takes a frame while detecting.</summary>
        static readonly TimeSpan FrameInterval = TimeSpan.FromMilliseconds(500);

        public static readonly BindableProperty OptionsProperty =
            BindableProperty.Create(nameof(Options), typeof(BarcodeReaderOptions), typeof(CameraBarcodeReaderView), new BarcodeReaderOptions());

        public static readonly BindableProperty IsDetectingProperty =
            BindableProperty.Create(nameof(IsDetecting), typeof(bool), typeof(CameraBarcodeReaderView), true,
                propertyChanged: (bindable, oldValue, newValue) => ((CameraBarcodeReaderView)bindable).UpdateFrames());

        public static readonly BindableProperty CameraLocationProperty =
            BindableProperty.Create(nameof(CameraLocation), typeof(CameraLocation), typeof(CameraBarcodeReaderView), CameraLocation.Rear);

        readonly object gate = new object();
        Timer frameTimer;
        int frameRunning;

        public CameraBarcodeReaderView()
        {
            UpdateFrames();
        }

        public event EventHandler<BarcodeDetectionEventArgs> BarcodesDetected;

        public BarcodeReaderOptions Options
        {
            get => (BarcodeReaderOptions)GetValue(OptionsProperty);
            set => SetValue(OptionsProperty, value);
        }

        /// <summary>While set, each frame is decoded and the codes found are raised with BarcodesDetected.</summary>
        public bool IsDetecting
        {
            get => (bool)GetValue(IsDetectingProperty);
            set => SetValue(IsDetectingProperty, value);
        }

        /// <summary>Both cameras see the same picture here.</summary>
        public CameraLocation CameraLocation
        {
            get => (CameraLocation)GetValue(CameraLocationProperty);
            set => SetValue(CameraLocationProperty, value);
        }

        /// <summary>Frames run only while detecting, so a view that stopped detecting holds no timer.</summary>
        void UpdateFrames()
        {
            lock (gate)
            {
                if (IsDetecting && frameTimer is null)
                {
                    frameTimer = new Timer(_ => OnFrame(), null, FrameInterval, FrameInterval);
                }
                else if (!IsDetecting && frameTimer is not null)
                {
                    frameTimer.Dispose();
                    frameTimer = null;
                }
            }
        }

        /// <summary>One camera frame: raised off the main thread, as camera frames are; frames that find no code raise nothing.</summary>
        void OnFrame()
        {
            if (Interlocked.Exchange(ref frameRunning, 1) == 1)
                return;
            try
            {
                var path = Environment.GetEnvironmentVariable(CameraImageSetting);
                if (!IsDetecting || string.IsNullOrWhiteSpace(path) || BarcodesDetected is null)
                    return;

                var results = PictureDecoder.Decode(path, Options);
                if (results.Length > 0 && IsDetecting)
                {
                    BarcodesDetected?.Invoke(this, new BarcodeDetectionEventArgs(results));
                }
            }
            catch (Exception e)
            {
                // A failed frame is dropped, as a camera drops it; the next frame tries again.
                System.Diagnostics.Trace.WriteLine($"{nameof(CameraBarcodeReaderView)}: {e.Message}");
            }
            finally
            {
                Volatile.Write(ref frameRunning, 0);
            }
        }
    }
}
