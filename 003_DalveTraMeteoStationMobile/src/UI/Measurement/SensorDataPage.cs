/*
 * Builds a page for one sensor measurement of a device, showing the station position, a measure
 * description, an image and an optional soil notice. A corner button shows DataModeButtonText, and
 * on click the DataModeButtonCommand value picks a command from a map. That command opens a chart
 * page, a table page or an export request page for the same device. The constructors chain down to
 * the parameterless one, which builds the button and the map before the two-argument constructor
 * fills the properties from the models.
 */
using Microsoft.Maui.Controls;

using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.UI.Export;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

public class SensorDataPage : CommonContentPage
{
    /// <summary>
    /// Maps each selectable mode to the command run on click. Chart and Table are added in the
    /// constructor and Export in InitializeUI, so Unspecified never has an entry.
    /// </summary>
    private readonly Dictionary<DataMode, Command> dataModeCommands;

    #region Bindable properties

    /// <summary>
    /// Holds a DataMode value rather than a command. The click handler uses it as the key into
    /// dataModeCommands, so with the default Unspecified a click does nothing.
    /// </summary>
    public static readonly BindableProperty DataModeButtonCommandProperty = BindableProperty.Create(
        nameof(DataModeButtonCommand),
        typeof(DataMode),
        typeof(SensorDataPage),
        defaultValue: DataMode.Unspecified,
        propertyChanged: default,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty DataModeButtonTextProperty = BindableProperty.Create(
        nameof(DataModeButtonText),
        typeof(string),
        typeof(SensorDataPage),
        defaultValue: string.Empty,
        propertyChanged: default,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
        nameof(ImageSource),
        typeof(string),
        typeof(SensorDataPage),
        defaultValue: string.Empty,
        propertyChanged: default,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty SuperTitleProperty = BindableProperty.Create(
        nameof(SuperTitle),
        typeof(string),
        typeof(SensorDataPage),
        defaultValue: string.Empty,
        propertyChanged: default,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(
        nameof(Description),
        typeof(string),
        typeof(SensorDataPage),
        defaultValue: string.Empty,
        propertyChanged: default,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty MarkProperty = BindableProperty.Create(
        nameof(Mark),
        typeof(string),
        typeof(SensorDataPage),
        defaultValue: string.Empty,
        propertyChanged: default,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty NotesProperty = BindableProperty.Create(
        nameof(Notes),
        typeof(string),
        typeof(SensorDataPage),
        defaultValue: string.Empty,
        propertyChanged: default,
        defaultBindingMode: BindingMode.OneWay
    );

    #endregion

    #region Properties

    public DataMode DataModeButtonCommand
    {
        get => (DataMode)GetValue(DataModeButtonCommandProperty);
        set => SetValue(DataModeButtonCommandProperty, value);
    }

    public string DataModeButtonText
    {
        get => (string)GetValue(DataModeButtonTextProperty);
        set => SetValue(DataModeButtonTextProperty, value);
    }

    public string ImageSource
    {
        get => (string)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public string SuperTitle
    {
        get => (string)GetValue(SuperTitleProperty);
        set => SetValue(SuperTitleProperty, value);
    }

    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public string Mark
    {
        get => (string)GetValue(MarkProperty);
        set => SetValue(MarkProperty, value);
    }

    public string Notes
    {
        get => (string)GetValue(NotesProperty);
        set => SetValue(NotesProperty, value);
    }

    #endregion

    public enum DataMode
    {
        Unspecified,

        Chart,
        Table,
        Export
    }

    /// <summary>
    /// Set by the two-argument constructor and read by the navigation handlers, which pass them to
    /// the next page.
    /// </summary>
    public DeviceModel DeviceModel { get; protected set; }
    public IMeasureModel MeasureModel { get; protected set; }

    /// <summary>
    /// Chains through the two-argument constructor, so the header template is assigned only after
    /// all other setup has run.
    /// </summary>
    public SensorDataPage(
        DeviceModel device,
        IMeasureModel measure,
        ControlTemplate? headerTemplate
    ) : this(device, measure)
    {
        HeaderControlTemplate = headerTemplate;
    }

    public SensorDataPage(DeviceModel device, IMeasureModel measure) : this()
    {
        HeaderHeight = (double)HeaderHeightProperty.DefaultValue;

        DeviceModel = device;
        MeasureModel = measure;

        SuperTitle = DeviceModel?.LastPosition?.Name;

        // Only the concrete MeasureModel is read. Other IMeasureModel implementations leave
        // Description, ImageSource, Mark and Notes at their defaults.
        if (measure != null && measure is MeasureModel)
        {
            ReadMeasureModel(device, measure as MeasureModel);
        }
    }

    public SensorDataPage()
    {
        ShowHeader = true;
        // The page is its own binding context, so its content can bind directly to properties such
        // as SuperTitle and Notes.
        BindingContext = this;
        this.SetBinding(
            TitleBarIsVisibleProperty,
            new Binding(ShowHeaderProperty.PropertyName, mode: BindingMode.Default, source: this)
        );

        var button = new NavigationButton
        {
            HorizontalOptions = LayoutOptions.End
        };

        button.Clicked += BtnDataMode_Clicked;
        button.SetBinding(
            Button.TextProperty,
            new Binding(
                DataModeButtonTextProperty.PropertyName,
                mode: BindingMode.Default,
                source: this
            )
        );

        EndCornerView = button;

        // Must exist before InitializeUI runs, because that method adds the Export entry to this
        // same dictionary.
        dataModeCommands = new Dictionary<DataMode, Command>
        {
            { DataMode.Chart, new Command<SensorDataPage>(NavigateToChart) },
            { DataMode.Table, new Command<SensorDataPage>(NavigateToTable) },
        };

        InitializeUI();
    }

    private void BtnDataMode_Clicked(object sender, EventArgs e)
    {
        // Each command receives this page as its parameter and reads DeviceModel and MeasureModel
        // from it.
        if (dataModeCommands.TryGetValue(DataModeButtonCommand, out var button))
        {
            button.Execute(this);
        }
    }

    private async void NavigateToChart(SensorDataPage page)
    {
        // Builds a fresh chart page for the same device and measure and hands it to
        // MainPage.CurrentPage.ReplaceWith.
        var chartPage = new SensorDataChartPage(page.DeviceModel, page.MeasureModel);
        await MainPage.CurrentPage.ReplaceWith(chartPage);
    }

    private async void NavigateToTable(SensorDataPage page)
    {
        var tablePage = new SensorDataTablePage(page.DeviceModel, page.MeasureModel);
        await MainPage.CurrentPage.ReplaceWith(tablePage);
    }

    /// <summary>
    /// Fills Description, ImageSource, Mark and Notes from the measure. Mark and Notes are cleared
    /// first, so they stay null unless the soil notice applies.
    /// </summary>
    private void ReadMeasureModel(DeviceModel device, MeasureModel measure)
    {
        // Description is left unchanged only for individual measures with last-value aggregation.
        // MinMaxMean uses the text without unit, and every other type uses the text with unit.
        if(
            measure.AggregationMethod != AggregationMethod.LastValue
            || measure.MeasureType != SensorMeasureType.IndividualMeasures
        )
        {
            Description = measure.MeasureType == SensorMeasureType.MinMaxMean
                ? measure.MeasureTypeTextWithoutUnit
                : measure.MeasureTypeTextWithUnit;
        }

        ImageSource = measure.ImageSource;

        Mark = null;
        Notes = null;

        // The soil notice needs an individual measure not in percents, a calibration without a
        // SentekDepth value, and non-empty soil areas and tags with fewer areas than tags.
        if(measure.MeasureType == SensorMeasureType.IndividualMeasures)
        {
            if(measure.MeasureUnit != Common.MeasureUnitPercents)
            {
                if(device?.LastCalibration != null)
                {
                    if(!device.LastCalibration.SentekDepth.HasValue)
                    {
                        var areas = device.LastCalibration.SoilAreas;
                        var tags = device.LastCalibration.SoilWaterContentTags;

                        if(areas?.Any() == true && tags?.Any() == true && areas.Count < tags.Count)
                        {
                            var builder = new System.Text.StringBuilder();
                            builder.AppendLine(Common.SoilWaterContentNoticeNonNumericValue);
                            // Lists the value of each tag whose key has no soil area. For tag keys
                            // 1, 2, 3 and area keys 1, 2, the count check passes (2 < 3) and only
                            // tag 3's value gets a bullet.
                            foreach(var tag in tags.Where(x =>  !areas.ContainsKey(x.Key)).Select(x => x.Value))
                            {
                                builder.AppendLine($"• {tag}");
                            }
                            builder.AppendLine();
                            builder.Append(Common.SoilWaterContentNoticeLayerHeightEstimation);

                            Mark = "\uF06A";
                            Notes = builder.ToString();
                        }
                    }
                }
            }
        }
    }

    private void InitializeUI()
    {
        // Called once from the parameterless constructor. A second call would throw, since
        // Dictionary.Add rejects a duplicate Export key.
        dataModeCommands.Add(DataMode.Export, new Command<SensorDataPage>(NavigateToExport));
    }

    private async void NavigateToExport(SensorDataPage page)
    {
        // Unlike chart and table, export passes only the device into the request model and pushes
        // the request page with Navigation.TPushAsync.
        var requestPage = new RequestPage(new DeviceMeasurementExportModel(page.DeviceModel));
        await Navigation.TPushAsync(requestPage);
    }
}
