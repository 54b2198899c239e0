/*
 * Bindable view model for one sensor's alarm thresholds: six values on one ordered scale, running
 * from AbsoluteLow through CriticalLow, WarningLow, WarningHigh and CriticalHigh to AbsoluteHigh.
 * The absolute bounds are stored as given. Setting any of the four inner values goes through
 * UpdateThresholds, which takes a snapshot of all six, clears values outside the bounds and moves
 * neighbouring values so the order holds. The constructor reads a server threshold and resolves
 * the measure type, units and a localized description; ToModel returns the four inner values with
 * the rebuilt sensor string and unit.
 */
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.ComponentModel;
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm;

public class ThresholdScale : INotifyPropertyChanged
{
    private bool isEditAllowed;
    private MeasureType measureType;
    private int? port;
    private string meta;
    private string measureUnit;
    private string measureUnitName;
    private string sensorDescription;
    private string image;
    /// <summary>
    /// Indices 0 to 5 in UpdateThresholds and GetPropertyName follow this field order; indices 0–2
    /// form the low side and 3–5 the high side.
    /// </summary>
    private decimal? absoluteLow;
    private decimal? criticalLow;
    private decimal? warningLow;
    private decimal? warningHigh;
    private decimal? criticalHigh;
    private decimal? absoluteHigh;

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public bool IsEditAllowed
    {
        get => this.isEditAllowed;
        set
        {
            if (this.isEditAllowed != value)
            {
                this.isEditAllowed = value;
                OnPropertyChanged(nameof(IsEditAllowed));
            }
        }
    }

    public MeasureType MeasureType
    {
        get => this.measureType;
        set
        {
            if (this.measureType != value)
            {
                this.measureType = value;
                OnPropertyChanged(nameof(MeasureType));
            }
        }
    }

    public int? Port
    {
        get => this.port;
        set
        {
            if (this.port != value)
            {
                this.port = value;
                OnPropertyChanged(nameof(Port));
            }
        }
    }

    public string Meta
    {
        get => this.meta;
        set
        {
            if (this.meta != value)
            {
                this.meta = value;
                OnPropertyChanged(nameof(Meta));
            }
        }
    }

    public string MeasureUnit
    {
        get => this.measureUnit;
        set
        {
            if (this.measureUnit != value)
            {
                this.measureUnit = value;
                OnPropertyChanged(nameof(MeasureUnit));
            }
        }
    }

    public string MeasureUnitName
    {
        get => this.measureUnitName;
        set
        {
            if (this.measureUnitName != value)
            {
                this.measureUnitName = value;
                OnPropertyChanged(nameof(MeasureUnitName));
            }
        }
    }

    public string SensorDescription
    {
        get => this.sensorDescription;
        set
        {
            if (this.sensorDescription != value)
            {
                this.sensorDescription = value;
                OnPropertyChanged(nameof(SensorDescription));
            }
        }
    }

    public string Image
    {
        get => this.image;
        set
        {
            if (this.image != value)
            {
                this.image = value;
                OnPropertyChanged(nameof(Image));
            }
        }
    }

    public decimal? AbsoluteLow
    {
        get => this.absoluteLow;
        set
        {
            if (this.absoluteLow != value)
            {
                this.absoluteLow = value;
                OnPropertyChanged(nameof(AbsoluteLow));
            }
        }
    }

    public decimal? CriticalLow
    {
        get => this.criticalLow;
        set
        {
            if (this.criticalLow != value)
            {
                // Index 1 is CriticalLow's slot on the scale; UpdateThreshold stores the value
                // during the cascade, not this setter.
                UpdateThresholds(1, value);
            }
        }
    }

    public decimal? WarningLow
    {
        get => this.warningLow;
        set
        {
            if (this.warningLow != value)
            {
                UpdateThresholds(2, value);
            }
        }
    }


    public decimal? WarningHigh
    {
        get => this.warningHigh;
        set
        {
            if (this.warningHigh != value)
            {
                UpdateThresholds(3, value);
            }
        }
    }

    public decimal? CriticalHigh
    {
        get => this.criticalHigh;
        set
        {
            if (this.criticalHigh != value)
            {
                UpdateThresholds(4, value);
            }
        }
    }

    public decimal? AbsoluteHigh
    {
        get => this.absoluteHigh;
        set
        {
            if (this.absoluteHigh != value)
            {
                this.absoluteHigh = value;
                OnPropertyChanged(nameof(AbsoluteHigh));
            }
        }
    }

    /// <summary>
    /// Copies the current values into a scratch array so the cascade can compare against them while
    /// the fields are rewritten one at a time.
    /// </summary>
    private void UpdateThresholds(
        int index,
        decimal? value)
    {
        decimal?[] items =
        [
            this.absoluteLow,
            this.criticalLow,
            this.warningLow,
            this.warningHigh,
            this.criticalHigh,
            this.absoluteHigh
        ];

        UpdateThresholds(index, value, ref items);
    }

    private void UpdateThresholds(
        int index,
        decimal? value,
        ref decimal?[] items)
    {
        // don't allow value that is outside of range
        if ((value != null && value <= items[0]) ||
            (value != null && value >= items[^1]))
        {
            // A value at or beyond either absolute bound is cleared instead of clamped: with
            // AbsoluteHigh 100, setting WarningHigh to 100 leaves it null. A null bound compares
            // false in C#, so that side has no limit.
            value = null;
        }

        bool oldValueSet = items[index].HasValue;
        bool newValueSet = value.HasValue;
        // valueWasCleared means the value was cleared; valueWasNewlySet means it was set where there
        // was none.
        bool valueWasCleared = oldValueSet && !newValueSet;
        bool valueWasNewlySet = !oldValueSet && newValueSet;

        // With six items the middle is 3, so indices 3–5 are on the high side.
        var middle = items.Length / 2;

        // update single value
        items[index] = value;
        UpdateThreshold(index, value);

        // update below values
        for (int i = index - 1; i > 0; i--)
        {
            // Walks down to index 1 and never touches AbsoluteLow. Values larger than the new one
            // are pulled down to it. Clearing a low-side value also clears set values beneath it,
            // so clearing WarningLow clears CriticalLow. Newly setting a high-side value fills
            // empty high-side slots beneath it, so setting CriticalHigh while WarningHigh is empty
            // sets both to the same number.
            bool isSameSide = (i >= middle) == (index >= middle);
            bool updateValue = items[i] > value || (valueWasCleared && isSameSide && i < middle && items[i].HasValue) ||
                               (valueWasNewlySet && isSameSide && i >= middle && !items[i].HasValue);
            if (!updateValue) continue;
            items[i] = value;
            UpdateThreshold(i, value);
        }

        // update above values
        for (int i = index + 1; i < items.Length - 1; i++)
        {
            // Walks up to index 4 and never touches AbsoluteHigh, mirroring the loop above. Values
            // above the edited slot that are smaller than the new one are raised to it:
            // CriticalLow 10, WarningLow 20, WarningHigh 30, CriticalHigh 40 with WarningLow set
            // to 35 gives 10, 35, 35, 40. Clearing a high-side value clears set values above it,
            // and newly setting a low-side value fills empty low-side slots above it.
            bool isSameSide = (i >= middle) == (index >= middle);
            bool updateValue = items[i] < value || (valueWasCleared && isSameSide && i >= middle && items[i].HasValue) ||
                               (valueWasNewlySet && isSameSide && i < middle && !items[i].HasValue);
            if (!updateValue) continue;
            items[i] = value;
            UpdateThreshold(i, value);
        }
    }

    /// <summary>
    /// Rounds with Math.Round's default round-to-even rule before storing, so 12.25 at one digit
    /// becomes 12.2; the comparisons in the cascade use the unrounded value.
    /// </summary>
    private void UpdateThreshold(int index, decimal? value)
    {
        if (value != null)
            value = Math.Round(value.Value, this.RoundingDigits);

        switch (index)
        {
            case 1:
                this.criticalLow = value;
                break;
            case 2:
                this.warningLow = value;
                break;
            case 3:
                this.warningHigh = value;
                break;
            case 4:
                this.criticalHigh = value;
                break;
        }

        // Raised once for each updated slot, so a single edit can notify several properties.
        OnPropertyChanged(GetPropertyName(index));
    }

    /// <summary>
    /// Maps a scale index back to its property name; any index outside 0–5 gives null.
    /// </summary>
    private static string GetPropertyName(int index)
    {
        return index switch
        {
            0 => nameof(AbsoluteLow),
            1 => nameof(CriticalLow),
            2 => nameof(WarningLow),
            3 => nameof(WarningHigh),
            4 => nameof(CriticalHigh),
            5 => nameof(AbsoluteHigh),
            _ => null
        };
    }

    /// <summary>
    /// Read at each store, so it affects values set after it changes, while values already stored
    /// keep their earlier rounding. During construction the default of 1 applies.
    /// </summary>
    public int RoundingDigits { get; set; } = 1;

    public ThresholdScale() { }

    /// <summary>
    /// Transform a threshold settings model into a view model
    /// </summary>
    /// <param name="threshold">The threshold settings to transform</param>
    public ThresholdScale(Web.Models.Alarm.ThresholdScale threshold)
    {
        // The absolute bounds are assigned first so that the range check in UpdateThresholds
        // already sees them when the inner values arrive; the inner values then cascade one by
        // one, from low to high.
        this.AbsoluteLow = threshold.AbsoluteLow;
        this.CriticalLow = threshold.CriticalLow;
        this.WarningLow = threshold.WarningLow;
        this.WarningHigh = threshold.WarningHigh;
        this.CriticalHigh = threshold.CriticalHigh;
        this.AbsoluteHigh = threshold.AbsoluteHigh;

        // The sensor string yields the measure type, port and meta that ToModel reassembles later.
        var sensorIdentifier = SensorIdentifier.Parse(threshold.Sensor);
        this.MeasureType = sensorIdentifier.MeasureType;
        this.Port = sensorIdentifier.Port;
        this.Meta = sensorIdentifier.Meta;

        // When the server gives no unit, the unit that the user's preferences choose for this
        // measure type is used, as a string.
        this.MeasureUnit = threshold.Unit ??
                           MeasureUnits.GetMeasureUnitValue(sensorIdentifier.MeasureType,
                               UserPreferencesService.Instance.UserPreferences).ToString();
        this.MeasureUnitName = MeasureUnits.GetMeasureUnitForValue(sensorIdentifier.MeasureType, threshold.Unit);
        // The description is looked up in the shared localized text resources by the measure
        // type's enum name; the threshold's Meta, when not blank, is appended after a space.
        this.SensorDescription = Localization.Text.Common.ResourceManager.GetString(sensorIdentifier.MeasureType.ToString());
        if (!string.IsNullOrWhiteSpace(threshold.Meta))
        {
            this.SensorDescription = $"{this.SensorDescription} {threshold.Meta}";
        }
        this.Image = sensorIdentifier.MeasureType.ToString();
    }

    /// <summary>
    /// Transform view model into API model
    /// </summary>
    public Web.Models.Alarm.ThresholdScale ToModel()
    {
        // AbsoluteLow and AbsoluteHigh are not sent back, and the sensor string is rebuilt from
        // MeasureType, Port and Meta.
        return new Web.Models.Alarm.ThresholdScale
        {
            CriticalLow = this.CriticalLow,
            WarningLow = this.WarningLow,
            WarningHigh = this.WarningHigh,
            CriticalHigh = this.CriticalHigh,
            Sensor = new SensorIdentifier(this.MeasureType, this.Port) { Meta = this.Meta }.ToString(),
            Unit = this.MeasureUnit
        };
    }
}
