/*
 * Shows a status indicator: a spinner while checking, and a colored glyph for settled states.
 * Setting the bindable State runs StateChanged. StateChanged drives the activity indicator and the
 * icon label from two tables, one giving a glyph per state and one giving a resource key for its
 * color. The constructor applies the Checking visuals right after the XAML loads.
 */
using System.Collections.ObjectModel;
using DalveTra.MeteoStation.Mobile.Extensions;
using Graphics = Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StateIconIndicator : Grid
{
    public StateType State
    {
        get => (StateType)GetValue(StateProperty);
        set => SetValue(StateProperty, value);
    }

    public static BindableProperty StateProperty =
        BindableProperty.Create(
            nameof(State),
            typeof(StateType),
            typeof(StateIconIndicator),
            null,
            BindingMode.OneWay,
            null,
            StateChanged);

    public static BindableProperty SymbolProperty =
        BindableProperty.Create(
            nameof(Symbol),
            typeof(string),
            typeof(StateIconIndicator),
            null,
            BindingMode.OneWay);
    public string Symbol
    {
        get => (string)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    public StateIconIndicator()
    {
        this.InitializeComponent();
        // Calls the handler directly instead of assigning State, so the named elements created by
        // InitializeComponent show Checking visuals while the State value is left as it was.
        StateChanged(this, null, StateType.Checking);
    }

    /// <summary>
    /// Disabled, NotAvailable and Unsupported share one glyph and, in Colors, one color key.
    /// </summary>
    internal static readonly IReadOnlyDictionary<StateType, string> Icons =
        new ReadOnlyDictionary<StateType, string>(
            new Dictionary<StateType, string>
            {
                { StateType.Checking, "\uF059" },
                { StateType.Ok, "\uF058" },
                { StateType.Warning, "\uF06A" },
                { StateType.Disabled, "\uF057" },
                { StateType.Denied, "\uF056" },
                { StateType.NotAvailable, "\uF057" },
                { StateType.Unsupported, "\uF057" },
            });

    /// <summary>
    /// Values are keys into the application's resources, not colors; GetColor resolves them on each
    /// state change.
    /// </summary>
    internal static readonly IReadOnlyDictionary<StateType, string> Colors =
        new ReadOnlyDictionary<StateType, string>(
            new Dictionary<StateType, string>
            {
                { StateType.Checking, "colorBright" },
                { StateType.Ok, "colorAttentionGood" },
                { StateType.Warning, "colorAttentionWarning" },
                { StateType.Disabled, "colorBright" },
                { StateType.Denied, "colorAttentionCritical" },
                { StateType.NotAvailable, "colorBright" },
                { StateType.Unsupported, "colorBright" },
            });

    private static void StateChanged(
        BindableObject bindable,
        object oldValue,
        object newValue)
    {
        if (bindable is StateIconIndicator control)
        {
            var value = (StateType)newValue;

            // Example: Warning stops the spinner and shows the icon; Disabled stops it and hides
            // the icon, though the icon's text and color are still assigned.
            control.activityIndicator.IsRunning = value == StateType.Checking;
            control.stateIcon.IsVisible =
                value == StateType.Ok || value == StateType.Warning || value == StateType.Denied;
            control.stateIcon.Text = GetIcon(value);
            control.stateIcon.TextColor = GetColor(value);
        }
    }

    internal static string GetIcon(StateType value)
    {
        // A state missing from Icons yields an empty string, which leaves the label blank.
        return Icons.ContainsKey(value)
            ? Icons[value]
            : string.Empty;
    }

    internal static Graphics.Color GetColor(StateType value)
    {
        // A mapped state needs Application.Current and a Color resource under its key; otherwise
        // the lookup or cast throws. An unmapped state falls back to EColor.Default.
        return Colors.ContainsKey(value)
            ? (Graphics.Color)Microsoft.Maui.Controls.Application.Current.Resources[Colors[value]]
            : EColor.Default;
    }

    /// <summary>
    /// The values are explicit, so reordering the members leaves their numbers unchanged.
    /// </summary>
    public enum StateType
    {
        Checking     = 0,
        Ok           = 1,
        Warning      = 2,
        Disabled     = 3,
        Denied       = 4,
        NotAvailable = 5,
        Unsupported  = 6,
    }
}
