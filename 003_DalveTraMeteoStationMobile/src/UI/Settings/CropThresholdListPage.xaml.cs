/*
 * Loads growing-degree-day temperature thresholds for each crop, shows them as an editable list
 * with minimum and maximum columns, and keeps every value in one temperature unit.
 * InitializePreferences builds two separate copies of the built-in Celsius table converted to the
 * page unit. It overlays the server's defaults on one copy and the server's current values on the
 * other, then turns each crop entry into a RangeInUnitModel holding two ValueInUnitModel bounds.
 * Change notifications from those nested models bubble up to the page, which shows the reset
 * footer whenever a row is off its defaults. Tapping a row opens an edit page bound straight to
 * that row's model, and UseUnit converts all loaded values in place when the unit changes;
 * InitializePreferences must run before any row is tapped, since the tap handler reads
 * userPreferences.
 */
#pragma warning disable
namespace DalveTra.MeteoStation.Mobile.UI.Settings;

/// <summary>
/// Specifies a page that displays the list of GDD thresholds.
/// </summary>
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class CropThresholdListPage : CommonContentPage
{
	/// <summary>
	/// Set by InitializePreferences and read again by the tap handler to pick the edit page's unit,
	/// so it is null until initialization has run.
	/// </summary>
	DalveTra.MeteoStation.Web.Models.Settings.UserPreferences userPreferences;
    /// <summary>
    /// Unit that every displayed value is currently expressed in; BuiltInThresholds, SyncFromRemote
    /// and UseUnit all convert into it, so it must be assigned before they run.
    /// </summary>
    DalveTra.MeteoStation.Web.Models.Enum.TemperatureUnit unit;
    /// <summary>
    /// Rows in display order, with the first built entry kept on top and the rest sorted by name;
    /// it stays null until InitializePreferences finishes, which HasChanges, UseUnit, reset and
    /// footer refresh all tolerate.
    /// </summary>
    System.Collections.ObjectModel.ObservableCollection<RangeInUnitModel>? items;
    /// <summary>
    /// Edit page opened by the last row tap, kept so it can be cleaned up before the next one is
    /// created.
    /// </summary>
    CropThresholdEditPage? modal;

    /// <summary>
    /// Represents a column displayed in a bindable property.
    /// </summary>
	public string ColumnMaximum
    {
        get
        {
            return (string)GetValue(ColumnMaximumProperty);
        }
        set
        {
            SetValue(ColumnMaximumProperty, value);
        }
    }

	/// <summary>
	/// Registers ColumnMaximum for binding; UseUnitName fills it with the maximum label followed by
	/// the unit name.
	/// </summary>
	public BindableProperty ColumnMaximumProperty =
            BindableProperty.Create("ColumnMaximum", typeof(string), typeof(CropThresholdListPage), default(string));

    /// <summary>
    /// Gets the minimum column value in the crop threshold list page.
    /// </summary>
	public string ColumnMinimum
    {
        get
        {
            return (string)GetValue(ColumnMinimumProperty);
        }
        set
        {
            SetValue(ColumnMinimumProperty, value);
        }
    }

	public BindableProperty ColumnMinimumProperty =
        BindableProperty.Create("ColumnMinimum", typeof(string), typeof(CropThresholdListPage), default(string));

    /// <summary>
    /// Gets the collection of range in unit models representing the thresholds.
    /// </summary>
	public IEnumerable<RangeInUnitModel>? Thresholds => items;

    /// <summary>
    /// Gets a value indicating whether the list has changes.
    /// </summary>
    public bool HasChanges => items?.Any(x => x.HasChanged) ?? false;

	/// <summary>
	/// Initializes a new instance of CropThresholdListPage.
	/// </summary>
	public CropThresholdListPage()
	{
        InitializeComponent();
    }

    /**************************************************************************************************
     * Public methods
     **************************************************************************************************/
    /// <summary>
    /// Initializes user preferences for the crop threshold list page.
    /// </summary>
    /// <param name="preferences">The user preferences to initialize with.</param>
    /// <returns>An asynchronous task that initializes the user preferences.</returns>
	public async Task InitializePreferences(DalveTra.MeteoStation.Web.Models.Settings.UserPreferences preferences)
    {
        sub.IsActivityRunning = true;

        // A null argument falls back to the shared service's preferences.
        userPreferences = preferences ?? Services.UserPreferencesService.Instance.UserPreferences;

        // adjust units
        unit = userPreferences.MeasureUnitSettings.TemperatureUnit;
        // This unit name labels the column headers and each bound's ValueAndUnit text.
        string unitName = Utility.MeasureUnits.GetMeasureUnit(DalveTra.MeteoStation.Web.Models.Enum.MeasureType.AirTemperature, userPreferences);
        UseUnitName(unitName);

        // default data
        Web.Models.Settings.GrowingDegreeDay defaults = new()
        {
            Crops = BuiltInThresholds(),
        };

        // thresholds
        Dictionary<int, Web.Models.Settings.GrowingDegreeDay.Range> thresholds = BuiltInThresholds();

        // Get info from the server
        using (Services.UserRoamingPreferencesService service = new(Services.TokenServiceHelper.SessionToken))
        {
            // When the call fails or returns no data, both dictionaries keep the converted
            // built-in table.
            Models.StatusModel<Web.Models.Settings.GrowingDegreeDayWithDefaults> status = await service.GetGDD();
            if ((status.Success == true) && (status.Data != null)) {

                Web.Models.Settings.GrowingDegreeDayWithDefaults remote = status.Data;

                // Server defaults replace the built-in defaults that CreateListItem uses as each
                // bound's default and fallback; defaults and thresholds come from two separate
                // BuiltInThresholds calls, so updating one leaves the other untouched.
                SyncFromRemote(defaults.Crops, remote.Defaults);
                // Server values overlay the current thresholds, and crops only the server knows
                // about become extra rows.
                SyncFromRemote(thresholds, remote);
            }
        }

        // Sort data
        RangeInUnitModel[] arr = thresholds.Select(x => CreateListItem(defaults, (DalveTra.MeteoStation.Web.Models.Enum.CropType)x.Key, x.Value, unit, unitName)).ToArray();

        // All entries but the first built one are sorted by the minimum bound's display name,
        // which is the localized crop name; First throws if the table is empty.
        items = new(arr.Skip(1).OrderBy(x => x.Min.Name));
        // The first entry is put back at index 0 and both of its bound names get the
        // defaultItalicLabel style from the application resources.
        RangeInUnitModel head = arr.First();
        head.Min.NameStyle = (global::Microsoft.Maui.Controls.Style)global::Microsoft.Maui.Controls.Application.Current.Resources["defaultItalicLabel"];
        head.Max.NameStyle = (global::Microsoft.Maui.Controls.Style)global::Microsoft.Maui.Controls.Application.Current.Resources["defaultItalicLabel"];
        items.Insert(0, head);

        foreach (RangeInUnitModel item in items)
        {
            // Each row re-raises HasChanged from its bounds, letting the footer follow edits made
            // in the edit page and by reset.
            item.PropertyChanged += Item_PropertyChanged;
        }

        // Values loaded from the server may already differ from their defaults, so the footer is
        // set before the list is shown.
        RefreshResetButtonVisibility();

        listView.ItemsSource = items;

        sub.IsActivityRunning = false;
    }

    /// <summary>
    /// Synchronizes local data with remote data.
    /// </summary>
    /// <param name="local">The local dictionary to synchronize.</param>
    /// <param name="remote">The remote data to synchronize with.</param>
	private void SyncFromRemote(Dictionary<int, Web.Models.Settings.GrowingDegreeDay.Range> local, Web.Models.Settings.GrowingDegreeDay? remote)
    {
        // A null remote or null Crops leaves local untouched; a missing Unit is read as Celsius,
        // matching the built-in table.
        if (remote?.Crops != null)
        {
            Web.Models.Enum.TemperatureUnit remoteUnit = remote?.Unit ?? DalveTra.MeteoStation.Web.Models.Enum.TemperatureUnit.Celsius;
            // The convertor maps the remote unit to the page unit and is only applied when the two
            // differ.
            Func<decimal, decimal> convert = DalveTra.MeteoStation.Web.Models.ConvertDataService.GetTemperatureConvertor(remoteUnit, unit);

            foreach (KeyValuePair<int, Web.Models.Settings.GrowingDegreeDay.Range> item in remote.Crops)
            {
                if (unit != remoteUnit)
                {
                    // Null bounds stay null here; CreateListItem later shows the default for them.
                    if (item.Value.Min != null) item.Value.Min = convert((decimal)item.Value.Min);
                    if (item.Value.Max != null) item.Value.Max = convert((decimal)item.Value.Max);
                }

                // An existing key is replaced with the whole remote Range, including its null
                // bounds, and an unknown key is added.
                if (local.ContainsKey(item.Key))
                {
                    local[item.Key] = item.Value;
                }
                else
                {
                    local.Add(item.Key, item.Value);
                }

                // Rounding after the insert still reaches the stored entry because Range is a
                // reference type and the dictionary holds the same object; the remote objects are
                // changed in place, and they are rounded even when no conversion took place.
                if (item.Value.Min != null) item.Value.Min = Converters.DecimalConverter.Round((decimal)item.Value.Min, 1);
                if (item.Value.Max != null) item.Value.Max = Converters.DecimalConverter.Round((decimal)item.Value.Max, 1);
            }
        }
    }

    /// <summary>
    /// Each call returns a new dictionary keyed by the CropType value as int, holding new Range
    /// objects, so callers can change entries without touching the static Thresholds table. Bounds
    /// are converted and rounded only when the page unit is not Celsius; null ranges and null
    /// bounds stay null.
    /// </summary>
    private Dictionary<int, Web.Models.Settings.GrowingDegreeDay.Range> BuiltInThresholds()
    {
        // The built-in table is read as Celsius and copied into the page unit.
        Web.Models.Enum.TemperatureUnit builtInUnit = DalveTra.MeteoStation.Web.Models.Enum.TemperatureUnit.Celsius;
        Func<decimal, decimal> convert = DalveTra.MeteoStation.Web.Models.ConvertDataService.GetTemperatureConvertor(builtInUnit, unit);
        return Web.Models.Settings.GrowingDegreeDay.Thresholds.ToDictionary(x => (int)x.Key, x => x.Value == null ? null : new Web.Models.Settings.GrowingDegreeDay.Range
        {
            Min = (x.Value.Min == null || unit == builtInUnit) ? x.Value.Min : (decimal?)Converters.DecimalConverter.Round(convert((decimal)x.Value.Min), 1),
            Max = (x.Value.Max == null || unit == builtInUnit) ? x.Value.Max : (decimal?)Converters.DecimalConverter.Round(convert((decimal)x.Value.Max), 1),
        });
    }

    /// <summary>
    /// Header text is the localized label and the unit name joined by one space; it runs on load
    /// and on every unit switch.
    /// </summary>
    private void UseUnitName(string unitName)
    {
        ColumnMaximum = string.Join(" ", [global::DalveTra.MeteoStation.Localization.Text.Measurement.AirTemperatureMaximum, unitName]);
        ColumnMinimum = string.Join(" ", [global::DalveTra.MeteoStation.Localization.Text.Measurement.AirTemperatureMinimum, unitName]);
    }

    /// <summary>
    /// Passing the current unit is a no-op. Default, value and initial value of each bound go
    /// through the same convertor and rounding, so values that were equal stay equal and every
    /// bound keeps its IsDefault and HasChanged state across the switch.
    /// </summary>
    public void UseUnit(DalveTra.MeteoStation.Web.Models.Enum.TemperatureUnit unit)
    {
        if (this.unit != unit)
        {
            // Display name of the target unit, taken from the MeasureUnits temperature table.
            string unitName = Utility.MeasureUnits.Instance.TemperatureUnits[unit];
            Func<decimal, decimal> convertor = DalveTra.MeteoStation.Web.Models.ConvertDataService.GetTemperatureConvertor(this.unit, unit);

            if (items != null)
            {
                foreach (CropThresholdListPage.RangeInUnitModel item in items)
                {
                    item.Max?.ConvertValues(convertor, unitName);
                    item.Min?.ConvertValues(convertor, unitName);
                }
            }
            // Assigned only after converting, because the convertor was built from the old unit.
            this.unit = unit;

            UseUnitName(unitName);
        }
    }

    /// <summary>
    /// Create an item in the GDD list.
    /// </summary>
    /// <param name="defaults">The GDD default values.</param>
    /// <param name="crop">The crop to create an item for.</param>
    /// <param name="range">The range of GDD thresholds for the crop.</param>
    /// <returns>A RangeInUnitModel representing the item in the list.</returns>
	private static RangeInUnitModel CreateListItem(Web.Models.Settings.GrowingDegreeDay defaults, Web.Models.Enum.CropType crop, Web.Models.Settings.GrowingDegreeDay.Range range, Enum unit, string unitName)
    {
        // A missing crop default falls back to the CropType.None range, one bound at a time. If
        // both the crop and the Default range lack a bound, .Value throws.
        Web.Models.Settings.GrowingDegreeDay.Range local_defaults = defaults.Crop(Web.Models.Enum.CropType.None);
        Web.Models.Settings.GrowingDegreeDay.Range crop_local_defaults = defaults.Crop(crop) ?? local_defaults;
        decimal max = (crop_local_defaults.Max ?? local_defaults.Max).Value;
        decimal min = (crop_local_defaults.Min ?? local_defaults.Min).Value;

        // A null range or a missing bound shows the default; for example, a range with Max null
        // and a crop default max of 30 gives Value 30 and DefaultValue 30, so that bound starts as
        // default and unchanged.
        ValueInUnitModel maxItem = CreateValueItem(crop, range?.Max ?? max, max, unit, unitName);
        ValueInUnitModel minItem = CreateValueItem(crop, range?.Min ?? min, min, unit, unitName);

        // The CropType.None row is labelled with the localized Crop word, ": " and its name; every
        // other row uses the crop name alone.
        return new()
        {
            Max = maxItem,
            Min = minItem,
            Name = ((crop == Web.Models.Enum.CropType.None) ? string.Join(": ", [global::DalveTra.MeteoStation.Localization.Text.Common.Crop, minItem.Name]) : minItem.Name),
        };
    }

    /// <summary>
    /// Creates a value item for a given crop.
    /// </summary>
    /// <param name="crop">The crop type.</param>
    /// <param name="value">The value for the item.</param>
    /// <param name="defaultValue">The default value for the item.</param>
    /// <param name="unit">The measure unit.</param>
    /// <param name="unitName">The unit name.</param>
    /// <returns>A ValueInUnitModel representing the created value item.</returns>
	private static ValueInUnitModel CreateValueItem(Web.Models.Enum.CropType crop, decimal? value, decimal? defaultValue, Enum unit, string unitName)
    {
        // The display name is the resource named "Crop" plus the enum name, so CropType.None reads
        // CropNone, and ResourceManager.GetString returns null for a missing resource. The "-"
        // placeholder shows when the value is null, and value also becomes the initial value that
        // HasChanged compares against.
        return new((int)crop, global::DalveTra.MeteoStation.Localization.Text.Common.ResourceManager.GetString($"Crop{crop}")!, defaultValue, value, "-", unit, unitName);
    }

    /// <summary>
    /// Only HasChanged refreshes the footer; the Value setter raises it after storing the new
    /// value, so IsDefault is already current when RefreshResetButtonVisibility reads it.
    /// </summary>
    private void Item_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "HasChanged")
        {
            RefreshResetButtonVisibility();
        }
    }

    /// <summary>
    /// The previous edit page is cleaned up before a new one is made. The edit page takes its unit
    /// from the stored preferences rather than the page's unit field, and it binds straight to the
    /// tapped RangeInUnitModel, so its edits change the list's own objects and raise the
    /// notifications this page listens to.
    /// </summary>
    private async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        if (modal != null)
        {
            modal.CleanUp();
            modal = null;
        }
        modal = new();
        modal.UseUnit(userPreferences.MeasureUnitSettings.TemperatureUnit);
        modal.BindingContext = e.Item;
        await MainPage.CurrentMainPage.Navigation.PushModalAsync(modal);
    }

    /// <summary>
    /// Each bound is restored through its Value setter, whose notifications hide the footer once
    /// every row is back at its defaults.
    /// </summary>
    private void btnReset_Clicked(object sender, EventArgs e)
    {
        if (items!= null)
        {
            foreach (RangeInUnitModel item in items)
            {
                item.Restore();
            }
        }
    }

    /// <summary>
    /// Visible when any row has a bound off its default or a null bound, since a row's IsDefault
    /// needs both bounds present; with no rows it is hidden.
    /// </summary>
    private void RefreshResetButtonVisibility()
    {
        bool unhide = items?.Any(x => x.IsDefault == false) ?? false;

        listFooter.IsVisible = unhide;
    }

    /// <summary>
    /// One list row pairing a minimum and a maximum bound; it re-raises its bounds' HasChanged and
    /// IsDefault notifications under the same names, so a listener on the row sees edits to either
    /// bound.
    /// </summary>
    public class RangeInUnitModel : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


        public int ID { get; set; }

        private ValueInUnitModel? min;

        /// <summary>
        /// Replacing a bound moves the event hook from the old object to the new one, so a replaced
        /// bound stops raising this row's notifications; assigning the same instance does nothing.
        /// </summary>
        public ValueInUnitModel? Min
        {
            get { return min; }
            set
            {
                if (min == value) return;

                // unhook
                if (min != null)
                {
                    min.PropertyChanged -= RangeHasChanged;
                }

                min = value;

                // hook
                if (min != null)
                {
                    min.PropertyChanged += RangeHasChanged;
                }

                OnPropertyChanged();
            }
        }

        private ValueInUnitModel? max;

        /// <summary>
        /// Same hook handling as Min, for the upper bound.
        /// </summary>
        public ValueInUnitModel? Max
        {
            get { return max; }
            set
            {
                if (max == value) return;

                // unhook
                if (max != null)
                {
                    max.PropertyChanged -= RangeHasChanged;
                }

                max = value;

                // hook
                if (max != null)
                {
                    max.PropertyChanged += RangeHasChanged;
                }

                OnPropertyChanged();
            }
        }

        public string name;

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value) return;
                name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Forwarded notifications are answered by the row's own HasChanged and IsDefault, which
        /// combine both bounds; other names such as Value are not forwarded.
        /// </summary>
        private void RangeHasChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasChanged")
            {
                OnPropertyChanged(e.PropertyName);
            }
            if (e.PropertyName == "IsDefault")
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// True when either bound differs from the value it was created with.
        /// </summary>
        public bool HasChanged => (min?.HasChanged == true) || (max?.HasChanged == true);

        /// <summary>
        /// Needs both bounds present and at their defaults, so a null bound makes the row
        /// non-default.
        /// </summary>
        public bool IsDefault => (min?.IsDefault == true) && (max?.IsDefault == true);

        /// <summary>
        /// Null bounds are skipped, and each present bound restores through its own Value setter.
        /// </summary>
        public void Restore()
        {
            Min?.Restore();
            Max?.Restore();
        }
    }

    /// <summary>
    /// One editable bound holding a default, the value it was created with and a unit label;
    /// decimal? equality drives its state, so two nulls count as equal.
    /// </summary>
    public class ValueInUnitModel : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public ValueInUnitModel()
        {

        }

        /// <summary>
        /// Backing fields are written directly, so construction raises no notifications; value is
        /// copied into initialValue as the baseline for HasChanged.
        /// </summary>
        public ValueInUnitModel(int id, string name, decimal? defaultValue, decimal? value, string valuePlaceholder, Enum unit, string unitName)
        {
            ID = id;
            this.name = name;
            this.defaultValue = defaultValue;
            this.value = value;
            this.initialValue = value;
            this.valuePlaceholder = valuePlaceholder;
            this.unit = unit;
            this.unitName = unitName;
        }

		/// <summary>
		/// Converts the values of the value in unit model using the specified convertor.
		/// </summary>
		/// <param name="convertor">The function used to convert the values.</param>
		/// <param name="unitName">The name of the unit.</param>
		public void ConvertValues(Func<decimal, decimal> convertor, string unitName)
        {
            // Fields are written directly, so no Value, IsDefault or HasChanged notifications
            // fire; only the UnitName setter raises UnitName and ValueAndUnit. Null values stay
            // null.
            if (defaultValue != null) this.defaultValue = Converters.DecimalConverter.Round(convertor((decimal)this.defaultValue), 1);
            if (value != null) this.value = Converters.DecimalConverter.Round(convertor((decimal)this.value), 1);
            if (initialValue != null) this.initialValue = Converters.DecimalConverter.Round(convertor((decimal)this.initialValue), 1);

            UnitName = unitName;
        }

        public int ID { get; set; }
        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value) return;
                name = value;
                OnPropertyChanged();
            }
        }

        public global::Microsoft.Maui.Controls.Style nameStyle;

        public global::Microsoft.Maui.Controls.Style NameStyle
        {
            get { return nameStyle; }
            set
            {
                if (nameStyle == value) return;
                nameStyle = value;
                OnPropertyChanged();
            }
        }

        public global::Microsoft.Maui.Controls.Style valueStyle;

        /// <summary>
        /// Recomputed from IsDefault on every read, italic at the default and bold otherwise; its
        /// change notification is raised by OnHasChanged when Value is set.
        /// </summary>
        public global::Microsoft.Maui.Controls.Style ValueStyle
        {
            get
            {
                if (IsDefault)
                {
                    return (global::Microsoft.Maui.Controls.Style)global::Microsoft.Maui.Controls.Application.Current.Resources["defaultItalicLabel"];
                }
                else
                {
                    return (global::Microsoft.Maui.Controls.Style)global::Microsoft.Maui.Controls.Application.Current.Resources["defaultBoldLabel"];
                }
            }
        }

        private decimal? defaultValue;

        /// <summary>
        /// Changing the default raises only IsDefault and DefaultValue, not HasChanged or
        /// ValueStyle.
        /// </summary>
        public decimal? DefaultValue
        {
            get { return defaultValue; }
            set
            {
                if (defaultValue == value) return;
                defaultValue = value;
                OnIsDefaultChanged();
                OnPropertyChanged();
            }
        }

        private decimal? value;

        public decimal? Value
        {
            get
            {
                return value;
            }
            // After storing, raises HasChanged, ValueStyle, IsDefault, ValueAndUnit and Value in
            // that order, so every listener reads the new state.
            set
            {
                if (this.value == value) return;
                this.value = value;
                OnHasChanged();
                OnIsDefaultChanged();
                OnValueAndUnitChanged();
                OnPropertyChanged();
            }
        }

        private void OnValueAndUnitChanged()
        {
            OnPropertyChanged(nameof(ValueAndUnit));
        }


        private string valueAndUnitSeparator;

        /// <summary>
        /// The separator is never set by the constructor, and string.Join treats a null separator
        /// as empty, so a value runs straight into the unit name; a null value shows the
        /// placeholder and the unit name joined by a space, such as "-" followed by the unit.
        /// </summary>
        public string ValueAndUnit
        {
            get
            {
                if (value != null)
                {
                    return string.Join(valueAndUnitSeparator, [value, unitName]);
                }

                return string.Join(" ", [valuePlaceholder, unitName]);
            }
        }

        public string ValueAndUnitSeparator
        {
            get
            {
                return valueAndUnitSeparator;
            }
            set
            {
                if (valueAndUnitSeparator == value) return;
                valueAndUnitSeparator = value;
                OnValueAndUnitChanged();
                OnPropertyChanged();
            }
        }

        private string valuePlaceholder;

        public string ValuePlaceholder
        {
            get
            {
                return valuePlaceholder;
            }
            set
            {
                if (valuePlaceholder == value) return;
                valuePlaceholder = value;
                OnValueAndUnitChanged();
                OnPropertyChanged();
            }
        }

        private string unitName;

        public string UnitName
        {
            get
            {
                return unitName;
            }
            set
            {
                if (unitName == value) return;
                unitName = value;
                OnPropertyChanged();
                OnValueAndUnitChanged();
            }
        }

        private Enum unit;

        public Enum Unit
        {
            get
            {
                return unit;
            }
            set
            {
                if (unit == value) return;
                unit = value;
                OnPropertyChanged();
                OnValueAndUnitChanged();
            }
        }

        private void OnHasChanged()
        {
            OnPropertyChanged(nameof(HasChanged));
            OnPropertyChanged(nameof(ValueStyle));
        }


        private decimal? initialValue;

        /// <summary>
        /// Compares against the value at construction; ConvertValues converts both, so a unit
        /// switch alone does not count as a change.
        /// </summary>
        public bool HasChanged => (value != initialValue);

        private void OnIsDefaultChanged()
        {
            OnPropertyChanged(nameof(IsDefault));
        }
        /// <summary>
        /// Both values null counts as default.
        /// </summary>
        public bool IsDefault => (value == defaultValue);

        /// <summary>
        /// Goes through the Value setter so every dependent notification fires; nothing happens
        /// when the value is already the default.
        /// </summary>
        public void Restore()
        {
            if (IsDefault == false)
            {
                Value = DefaultValue;
            }
        }


    }
}
