/*
 * Runs a registration step that reads a device QR code with the camera and turns it into a
 * DeviceVerification holding serial text and PIN. On appearing, the page resets its prompts and
 * asks for camera permission on the main thread. Once permission is granted, it builds a QR-only
 * reader inside a clipped container and grows it in by animating ScaleY from 0 to 1. The first
 * decoded code fills Model, enables Next and advances the step. Tapping the container cycles the
 * camera through a collapse and expand, and disappearing tears the reader down so the next
 * appearance rebuilds it.
 */
using DalveTra.MeteoStation.Moblie.Services;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Utility.QR;
using DalveTra.MeteoStation.Web.Models;
using System.Linq;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;

public partial class CameraInputPage : StepView
{
    #region Fields

    /// <summary>
    /// Length of each scale animation; the two values below derive from it as 250 ms and 500 ms.
    /// </summary>
    static TimeSpan transformDuration = TimeSpan.FromMilliseconds(125);
    /// <summary>
    /// Upper bound on waiting for an animation's finished callback, so a missing callback delays a
    /// switch by at most 250 ms.
    /// </summary>
    static TimeSpan transformTimeout = TimeSpan.FromMilliseconds(transformDuration.TotalMilliseconds * 2);
    static TimeSpan initTimeout = TimeSpan.FromMilliseconds(transformDuration.TotalMilliseconds * 4);

    private ContentView cameraContainer;
    private CameraBarcodeReaderView scannerView;

    /// <summary>
    /// True between appearing and disappearing; async steps check it after awaits so they stop once
    /// the page has gone.
    /// </summary>
    private bool isInitialized;
    private PermissionHelper<Permissions.Camera> cameraPermission;
    /// <summary>
    /// Set by the first decoded code so later frames, arriving before navigation, don't decode and
    /// advance again.
    /// </summary>
    private bool detected;
    /// <summary>
    /// Created with count 0 and max 1; each animation's finished callback releases it once and the
    /// following wait consumes that release.
    /// </summary>
    private SemaphoreSlim animationFinished;

    /// <summary>
    /// Blocks a tap-triggered camera switch while the entrance animation or another switch is
    /// running.
    /// </summary>
    private bool isSwitching = false;
    private Animation animationHide;
    private Animation animationShow;

    

    /// <summary>
    /// Null until a QR code decodes; ResetScannedData sets it back to null.
    /// </summary>
    public DeviceVerification Model { get; set; }
    #endregion

    #region Constructor

    public CameraInputPage() : base(left: false, right: false)
    {
        InitializeComponent();

        CreateCameraContainer();
    }

    #endregion

    #region Private Methods

    private void CreateCameraContainer()
    {
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            cameraContainer = new Frame();
        }
        else
        {
            cameraContainer = new ContentView();
        }

        // Clipping keeps the camera preview within the container's bounds while its scale changes.
        cameraContainer.IsClippedToBounds = true;
        cameraContainer.Margin = Thickness.Zero;
        cameraContainer.Padding = Thickness.Zero;
        cameraContainer.BackgroundColor = Colors.Transparent;
        cameraContainer.HorizontalOptions = LayoutOptions.Fill;
        cameraContainer.VerticalOptions = LayoutOptions.Fill;
        var tgr = new TapGestureRecognizer();
        tgr.Tapped += TapGestureRecognizer_Tapped;
        cameraContainer.GestureRecognizers.Add(tgr);

        // Placed at column 0, row 2 of the page grid.
        grid.Add(cameraContainer, 0, 2);
    }

    /// <summary>
    /// Declared async void, so failures are logged here instead of reaching the caller, and the
    /// finally block always stops the spinner.
    /// </summary>
    protected async void CreateScannerView()
    {
        try
        {
            if (scannerView is null)
            {

                await Task.Delay(initTimeout);

                // The page may have disappeared during the delay, or another call may have built
                // the scanner already.
                if (!isInitialized || scannerView is not null) return;

                scannerView = new CameraBarcodeReaderView
                {
                    Options = new BarcodeReaderOptions
                    {
                        Multiple = false,
                        Formats = BarcodeFormat.QrCode
                    }
                };

                scannerView.HorizontalOptions = LayoutOptions.Fill;
                scannerView.VerticalOptions = LayoutOptions.Fill;
                scannerView.BarcodesDetected += ScannerView_BarcodesDetected;

                // Starts collapsed so the reader enters through the expand animation rather than
                // appearing at full size.
                cameraContainer.ScaleY = 0;

                cameraContainer.Content = scannerView;

                isSwitching = true;
                animationFinished = new SemaphoreSlim(0, 1);

                // A further 250 ms pause before expanding.
                await Task.Delay(transformTimeout);
                await AnimateExpand();


                isSwitching = false;


            }
            // Also reached when the reader already existed.
            detected = false;
            activityIndicator.IsRunning = false;
            activityIndicator.IsVisible = false;

        }
        catch (Exception e)
        {

            TelemetryServiceHelper.Error(e);
        }
        finally
        {
            StopActivity();
        }
    }


    #endregion


    #region StepView Methods

    public override void InitializeOnAppearing()
    {
        base.InitializeOnAppearing();

        if (isInitialized)
            return;

        isInitialized = true;


        // Clears any leftover content before permission is requested.
        cameraContainer.Content = null;
        ResetScannedData();
        StartActivity();

        RequestPermissionEssentials();

    }


    private void RequestPermissionEssentials()
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Created once and reused on later appearances.
            cameraPermission ??= new PermissionHelper<Permissions.Camera>();
            await cameraPermission.CheckRequestProceed(OnCameraPermissionGranted, OnCameraPermissionDenied);
        });
    }

    private void OnCameraPermissionGranted()
    {
        isInitialized = true;
        
        CreateScannerView();
    }

    private void OnCameraPermissionDenied()
    {
        isInitialized = true;
        StopActivity();
    }

    public override void CleanUpOnDisappearing()
    {
        base.CleanUpOnDisappearing();


        ResetScannedData();

        // Makes pending steps in CreateScannerView and SwitchCamera stop after their next await.
        isInitialized = false;

        activityIndicator.IsRunning = true;
        activityIndicator.IsVisible = true;

        // Ends a running collapse or expand; the awaiting code then finds isInitialized false.
        cameraContainer.CancelAnimations();

        if (scannerView is not null)
        {
            detected = false;
            // Unhooks the event and disconnects the platform handler before dropping the
            // reference, so a fresh reader is built next time.
            scannerView.BarcodesDetected -= ScannerView_BarcodesDetected;
            scannerView.IsDetecting = false;
            scannerView.IsEnabled = false;
            scannerView.IsVisible = false;
            scannerView.Handler?.DisconnectHandler();
            scannerView = null;
            cameraContainer.Content = null;
        }
    }



    private void ScannerView_BarcodesDetected(object sender, BarcodeDetectionEventArgs e)
    {
        if (detected)
            return;

        // Only the first result is decoded; a null model means the text was not accepted and
        // scanning continues.
        var model = new Translator().Decode(e.Results?.FirstOrDefault()?.Value);
        if (model is not null)
        {
            // Set before the UI work is queued so frames arriving meanwhile return at the guard
            // above.
            detected = true;
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                lblScanPrompt.IsVisible = false;
                lblSuccessPrompt.IsVisible = true;
                AllowNext = true;
                AllowSkip = false;

                // The decoded serial number and security code become SerialText and PIN before
                // InvokeNext moves on.
                Model = new DeviceVerification { SerialText = model.SerialNumber, PIN = model.SecurityCode };
                InvokeNext();
            });
        }
    }

    public void ResetScannedData()
    {
        detected = false;
        lblScanPrompt.IsVisible = true;
        lblSuccessPrompt.IsVisible = false;
        AllowNext = false;
        AllowSkip = true;
        Model = null;
        Message = string.Empty;
    }

    #endregion





    #region Gesture

    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        if (scannerView is not null)
        {
            var target = GetNextCamera(scannerView.CameraLocation);
            await SwitchCamera(target);
        }
    }


    #endregion


    #region MultiCamera

    /// <summary>
    /// Called by the Animation on each frame with the value interpolated between its start and end.
    /// </summary>
    private void TransformCameraContainer(double scaleY)
    {
        cameraContainer.ScaleY = scaleY;
    }


    async Task SwitchCamera(CameraLocation targetCamera)
    {
        if (isSwitching)
        {
            return;
        }
        isSwitching = true;
        // Detection pauses while the preview is collapsed and the camera changes.
        scannerView.IsDetecting = false;
        animationFinished = new SemaphoreSlim(0, 1);

        await AnimateCollapse();

        // If the page disappeared during the collapse, the reader has been torn down, so stop
        // here.
        if (!isInitialized) return;

        scannerView.CameraLocation = targetCamera;

        await AnimateExpand();

        if (!isInitialized) return;

        scannerView.IsDetecting = true;

        isSwitching = false;
    }

    async Task AnimateExpand()
    {
        animationShow = new Animation(TransformCameraContainer, 0, 1);
        // Runs for 125 ms at 16 ms frames on the container; the wait below gives up after 250 ms
        // if the finished callback hasn't released.
        animationShow.Commit(cameraContainer, "animationShow", 16, (uint)transformDuration.TotalMilliseconds, null, (d, b) =>
        {
            animationFinished.Release();
            return;
        });
        await animationFinished.WaitAsync(transformTimeout);
        animationShow = null;
    }

    async Task AnimateCollapse()
    {
        animationHide = new Animation(TransformCameraContainer, 1, 0);
        animationHide.Commit(cameraContainer, "animationHide", 16, (uint)transformDuration.TotalMilliseconds, null, (d, b) =>
        {
            animationFinished.Release();
            return;
        });
        await animationFinished.WaitAsync(transformTimeout);
        animationHide = null;
    }

    CameraLocation GetNextCamera(CameraLocation cameraLocation)
    {
        var allCameras = ((CameraLocation[])Enum.GetValues(typeof(CameraLocation))).ToArray(); 
        // Counts the values before the current one, giving its index; if the current location is
        // the first value, this is 0.
        var currentIndex = allCameras.TakeWhile(x => x != cameraLocation).Count();

        // GetNextIndex picks the position of the camera to use next from that index.
        currentIndex = allCameras.GetNextIndex(currentIndex);
        cameraLocation = allCameras[currentIndex];
        return cameraLocation;
    }

    #endregion
}
