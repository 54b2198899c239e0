/*
 * Shows a busy overlay with a running indicator over this layout while a parent BaseContentView
 * reports activity. ActivityStarted starts the indicator and fades the overlay in to the parent's
 * OverlayOpacity. ActivityStopped starts a background task that waits, fades the overlay out on
 * the main thread, then hides it and stops the indicator.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseContentViewLayout : AbsoluteLayout
    {
        public BaseContentViewLayout()
        {
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Handlers are attached only when the new parent is a BaseContentView, so any other
            // parent leaves the overlay unused.
            if(Parent is BaseContentView contentView)
            {
                contentView.ActivityStarted += Parent_ActivityStarted;
                contentView.ActivityStopped += Parent_ActivityStopped;
            }
        }

        private void Parent_ActivityStarted(object sender, EventArgs e)
        {
            BeginActivity();
        }

        private void Parent_ActivityStopped(object sender, EventArgs e)
        {
            ETask.Run(() => EndActivity());
        }

        private void BeginActivity()
        {
            activityIndicator.IsRunning = true;
            activityOverlay.IsVisible = true;
            activityOverlay.FadeIn(false, 16, 100, false, Easing.CubicIn, (Parent as BaseContentView).OverlayOpacity);
        }

        private async Task EndActivity()
        {
            // EndActivity runs off the UI thread, so each visual change is posted to the main
            // thread; the 500 ms wait lets the fade-out finish before the overlay is hidden.
            await Task.Delay(100);
            Device.BeginInvokeOnMainThread(() =>
            {
                activityOverlay.FadeOut(false, 16, 250, false, Easing.CubicIn);
            });
            await Task.Delay(500);
            Device.BeginInvokeOnMainThread(() =>
            {
                activityOverlay.IsVisible = false;
                activityIndicator.IsRunning = false;
            });
        }
    }
}
