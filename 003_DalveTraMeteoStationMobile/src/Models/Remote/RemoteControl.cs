/*
 * Defines a bindable view model for one remote-controlled output, and a panel model holding
 * outputs in two groups with a timestamp. OutputModel raises PropertyChanged only when a value
 * actually changes. State and PendingState also notify the text and color properties derived from
 * them. It converts from and to the web output model, turning the label color between hex text and
 * a Color.
 */
using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Models.Remote;

public class OutputModel : INotifyPropertyChanged
{
    private string name;
    private string notes;
    private Color labelColor;
    private bool? state;
    private bool? pendingState;

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public string Key { get; set; }

    public string Name
    {
        get => name;
        set
        {
            if (name != value)
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
    }

    public string Notes
    {
        get => notes;
        set
        {
            if (notes != value)
            {
                notes = value;
                OnPropertyChanged(nameof(Notes));
            }
        }
    }

    public Color LabelColor
    {
        get => labelColor;
        set
        {
            if (labelColor != value)
            {
                labelColor = value;
                OnPropertyChanged(nameof(LabelColor));
            }
        }
    }

    /// <summary>
    /// Setting State also notifies StateText, StateColor and SummaryStateText, because those
    /// getters read this field and bound views would otherwise show stale values.
    /// </summary>
    public bool? State
    {
        get => state;
        set
        {
            if (state != value)
            {
                state = value;
                OnPropertyChanged(nameof(State));
                OnPropertyChanged(nameof(StateText));
                OnPropertyChanged(nameof(StateColor));
                OnPropertyChanged(nameof(SummaryStateText));
            }
        }
    }

    /// <summary>
    /// A null state reads as unknown rather than off.
    /// </summary>
    public string StateText
    {
        get
        {
            if (state.HasValue)
                return state.Value ? DalveTra.MeteoStation.Localization.Text.Common.StateTurnedOn : DalveTra.MeteoStation.Localization.Text.Common.StateTurnedOff;
            else
                return DalveTra.MeteoStation.Localization.Text.Common.StateUnknown;
        }
    }

    /// <summary>
    /// A non-null value makes IsPending true and makes SummaryStateText show the pending text
    /// instead of the confirmed state, so all these dependents are notified.
    /// </summary>
    public bool? PendingState
    {
        get => pendingState;
        set
        {
            if (pendingState != value)
            {
                pendingState = value;
                OnPropertyChanged(nameof(PendingState));
                OnPropertyChanged(nameof(PendingStateText));
                OnPropertyChanged(nameof(PendingColor));
                OnPropertyChanged(nameof(IsPending));
                OnPropertyChanged(nameof(SummaryStateText));
            }
        }
    }

    public string PendingStateText
    {
        get
        {
            if (PendingState.HasValue)
                return PendingState.Value ? DalveTra.MeteoStation.Localization.Text.Common.StateTurningOn : DalveTra.MeteoStation.Localization.Text.Common.StateTurningOff;
            else
                return string.Empty;
        }
    }

    public bool IsPending => PendingState.HasValue;

    /// <summary>
    /// For example, State true with PendingState false shows the turning-off text. Once
    /// PendingState is set back to null, the turned-on text returns.
    /// </summary>
    public string SummaryStateText => PendingState.HasValue ? PendingStateText : StateText;

    /// <summary>
    /// Colors are looked up by key in the application resources on every read, and the resource
    /// indexer throws if a key is absent. A null state uses the dark-background placeholder.
    /// </summary>
    public Color StateColor
    {
        get
        {
            if (state.HasValue)
                return state.Value ? (Color)Application.Current.Resources["colorAccent"] : (Color)Application.Current.Resources["colorPlaceholderForBrightBackground"];
            else
                return (Color)Application.Current.Resources["colorPlaceholderForDarkBackground"];
        }
    }

    public Color PendingColor
    {
        get
        {
            if (pendingState.HasValue)
                return pendingState.Value ? (Color)Application.Current.Resources["colorAccent"] : (Color)Application.Current.Resources["colorPlaceholderForBrightBackground"];
            // The color is transparent whenever nothing is pending.
            return Colors.Transparent;
        }
    }

    public OutputModel()
    {
    }

    /// <summary>
    /// A blank or whitespace color gives white; any other text goes to Color.FromArgb as a hex
    /// color. The setters run here before any handler can be attached.
    /// </summary>
    public OutputModel(Web.Models.RemoteControl.OutputModel outputModel)
    {
        Key = outputModel.Key;
        Name = outputModel.Name;
        Notes = outputModel.Notes;
        if (string.IsNullOrWhiteSpace(outputModel.Color))
        {
            LabelColor = Colors.White;
        }
        else
        {
            LabelColor = Color.FromArgb(outputModel.Color);
        }
    }

    /// <summary>
    /// The color is written back as hex text, so a blank input color comes back as white's hex
    /// value rather than empty.
    /// </summary>
    public Web.Models.RemoteControl.OutputModel ToModel() =>
        new Web.Models.RemoteControl.OutputModel
        {
            Key = this.Key,
            Name = this.Name,
            Notes = this.Notes,
            Color = this.LabelColor.ToHex(),
        };
}

/// <summary>
/// Holds two output sequences, one for outputs that are on and one for outputs that are off,
/// alongside a timestamp.
/// </summary>
public class OutputStatePanelModel
{
    public DateTimeOffset Timestamp { get; set; }

    public IEnumerable<OutputModel> ItemsOn { get; set; }

    public IEnumerable<OutputModel> ItemsOff { get; set; }
}
