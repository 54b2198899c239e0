/*
 * Shows a spinner overlay while the parent BaseContentView reports activity, and hides it again
 * after it stops. A start raises a generation counter, switches the indicator on and fades the
 * overlay in. A stop captures the current generation and hands EndActivity to ETask.Run.
 * EndActivity posts the fade-out and the final hide to the main thread after delays. Each of those
 * steps is skipped if another start has raised the generation since the stop.
 */
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class BaseContentViewLayout
{
    /// <summary>
    /// Raised on every start; a pending hide proceeds only while this still equals the value
    /// captured at its stop.
    /// </summary>
    private int activityGeneration;

    public BaseContentViewLayout()
    {
        InitializeComponent();
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Only a BaseContentView parent is subscribed to; any other parent leaves the overlay
        // permanently idle.
        if ((Parent as BaseContentView) is { } baseContentView)
        {
            baseContentView.ActivityStarted += Parent_ActivityStarted;
            baseContentView.ActivityStopped += Parent_ActivityStopped;
        }
    }

    private void Parent_ActivityStarted(object sender, EventArgs e)
    {
        BeginActivity();
    }

    private void Parent_ActivityStopped(object sender, EventArgs e)
    {
        // Captured before the delays so a start during them makes the comparisons in EndActivity
        // fail, e.g. stop at 3, start makes 4, hide skipped.
        var generation = Volatile.Read(ref activityGeneration);
        ETask.Run(() => EndActivity(generation));
    }

    private void BeginActivity()
    {
        Interlocked.Increment(ref activityGeneration);
        activityIndicator.IsRunning = true;
        activityOverlay.IsVisible = true;

        // Fades towards the parent's OverlayOpacity, or fully opaque when the parent is not a
        // BaseContentView.
        activityOverlay.FadeIn(false, 16, 100, false, Easing.CubicIn, (Parent as BaseContentView)?.OverlayOpacity ?? 1.0);
    }

    private async Task EndActivity(int generation)
    {
        await Task.Delay(100);
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (Volatile.Read(ref activityGeneration) != generation)
                return;
            activityOverlay.FadeOut(false, 16, 250, false, Easing.CubicIn, null);
        });

        // Together with the first delay this lets the 250 ms fade finish before the overlay is
        // removed and the spinner stopped.
        await Task.Delay(500);
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (Volatile.Read(ref activityGeneration) != generation)
                return;
            activityOverlay.IsVisible = false;
            activityIndicator.IsRunning = false;
        });
    }
}
