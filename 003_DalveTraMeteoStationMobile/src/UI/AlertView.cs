/*
 * A MAUI label that shows an alert level through its text colour and, when enabled, a pulsing
 * opacity, and passes taps on to a bound command. Setting Level runs a static change handler that
 * picks one of four application resource colours and, if AllowAnimation is true, stops any running
 * pulse before starting the one for the new level. AllowAnimation is read only inside that
 * handler, so it must be set before Level for a change to animate.
 */
using CommunityToolkit.Maui.Core;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI;

public class AlertView : Label
{
    /// <summary>
    /// These colours are read once, when the type is first used, so Application.Current must exist
    /// and its resources must already hold all four keys at that point.
    /// </summary>
    private static readonly Color colorAttentionGood = (Color)Application.Current!.Resources["colorAttentionGood"];
    private static readonly Color colorAttentionWarning = (Color)Application.Current!.Resources["colorAttentionWarning"];
    private static readonly Color colorAttentionCritical = (Color)Application.Current!.Resources["colorAttentionCritical"];
    private static readonly Color colorBright = (Color)Application.Current!.Resources["colorBright"];

    public static readonly BindableProperty AllowAnimationProperty =
        BindableProperty.Create(
            nameof(AllowAnimation),
            typeof(bool),
            typeof(AlertView)
        );

    public static readonly BindableProperty LevelProperty =
        BindableProperty.Create(
            nameof(Level),
            typeof(AlertLevel),
            typeof(AlertView),
            propertyChanged: LevelPropertyChanged
        );

    /// <summary>
    /// Typed as Command rather than ICommand, so only Command instances can be bound here.
    /// </summary>
    public static readonly BindableProperty TappedCommandProperty =
        BindableProperty.Create(
            nameof(TappedCommand),
            typeof(Command),
            typeof(AlertView)
        );


    public bool AllowAnimation
    {
        get => (bool)GetValue(AllowAnimationProperty);
        set => SetValue(AllowAnimationProperty, value);
    }

    public AlertLevel Level
    {
        get => (AlertLevel)GetValue(LevelProperty);
        set => SetValue(LevelProperty, value);
    }

    public Command? TappedCommand
    {
        get => (Command?)GetValue(TappedCommandProperty);
        set => SetValue(TappedCommandProperty, value);
    }


    public AlertView()
    {
        TapGestureRecognizer gestureRecognizer = new();
        gestureRecognizer.Tapped += Tapped;
        GestureRecognizers.Add(gestureRecognizer);
    }

    private void Tapped(object? sender, EventArgs e)
    {
        Command? command = TappedCommand;
        // With no command bound, a tap does nothing.
        if (command is null)
            return;

        command.ExecuteIfCan();
    }

    /// <summary>
    /// MAUI calls this only when Level's value actually changes, so setting the same level twice
    /// does not restart the animation.
    /// </summary>
    private static void LevelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is AlertView alertView)
        {
            AlertLevel alertLevel = (AlertLevel)newValue;

            switch (alertLevel)
            {
                case AlertLevel.Normal:
                    alertView.TextColor = colorAttentionGood;
                    break;
                case AlertLevel.Warning:
                    alertView.TextColor = colorAttentionWarning;
                    break;
                case AlertLevel.Critical:
                    alertView.TextColor = colorAttentionCritical;
                    break;
                default:
                    // Any level outside the three known ones falls back to the plain bright
                    // colour.
                    alertView.TextColor = colorBright;
                    break;
            }

            if (alertView.AllowAnimation)
            {
                // Stopping the old pulse first keeps a Warning pulse from running alongside a new
                // Critical one.
                alertView.AbortAnimation("PulseOpacity");

                switch (alertLevel)
                {
                    case AlertLevel.Normal:
                        // Full opacity is restored because the aborted pulse may have left the
                        // label partly faded.
                        alertView.Opacity = 1;
                        break;
                    case AlertLevel.Warning:
                        alertView.PulseOpacity(0, 0.7, 16, 1000, null, true, () => true);
                        break;
                    case AlertLevel.Critical:
                        // Same call as Warning with 500 instead of 1000, so the critical pulse
                        // cycles faster.
                        alertView.PulseOpacity(0, 0.7, 16, 500, null, true, () => true);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
