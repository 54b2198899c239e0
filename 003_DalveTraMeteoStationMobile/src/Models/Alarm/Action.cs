using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm;

/// <summary>
/// An action an alarm can run (for example a relay of the station), shown with a switch that makes it
/// run automatically when the alarm triggers.
/// </summary>
public class Action : INotifyPropertyChanged
{
    private bool isAutomatic;

    public event PropertyChangedEventHandler PropertyChanged;

    public string ID { get; set; }

    public string Key { get; set; }

    public bool IsDefault { get; set; }

    public bool State { get; set; }

    public bool IsAutomatic
    {
        get => isAutomatic;
        set
        {
            isAutomatic = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsAutomatic)));
        }
    }

    /// <summary>
    /// The key's text from the common resources, or the key itself when there is none.
    /// </summary>
    public string DisplayName => (Key == null ? null : Localization.Text.Common.ResourceManager.GetString(Key)) ?? Key;

    public Action()
    {
    }

    public Action(Web.Models.Alarm.Action action)
    {
        ID = action.ID;
        Key = action.Key;
        IsDefault = action.IsDefault;
        State = action.State;
        isAutomatic = action.IsAutomatic;
    }

    /// <summary>
    /// Transform view model into API model
    /// </summary>
    public Web.Models.Alarm.Action ToModel()
    {
        return new Web.Models.Alarm.Action
        {
            ID = ID,
            Key = Key,
            IsAutomatic = IsAutomatic,
            IsDefault = IsDefault,
            State = State,
        };
    }
}
