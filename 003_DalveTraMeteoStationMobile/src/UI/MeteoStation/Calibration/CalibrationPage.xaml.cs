/*
 * Shows a device's calibration data as rows of sensor cells and rebuilds a DeviceCalibration from
 * those rows. SetModel turns each measure type's per-port dictionary into item models with
 * CreateStaticDepthItem, CreateGroup or CreateVolumeGroup, wraps each in a MeasureCell or
 * VolumeEntryCell and adds it to `list`. GetModel reads those item models back through each cell's
 * BindingContext, so it only yields data after SetModel has filled the page. Hydrostatic offsets
 * are shown in millimetres and converted back to metres on the way out.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Calibration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CalibrationPage : StepView
{
    /// <summary>
    /// Keeps at most one decimal place and drops a trailing zero, so 30.00 shows as "30" and 12.34
    /// as "12.3".
    /// </summary>
    private const string decimalFormat = "0.#";

    private DeviceCalibration Model;

    public CalibrationPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Can be called again with another model; the page is rebuilt from scratch each time. A null
    /// model produces no rows, so the empty message and the Done button appear.
    /// </summary>
    public void SetModel(DeviceCalibration model)
    {
        Model = model;

        var group = new CustomObservableCollection<MeasureCell.ItemModel<SensorIdentifier>>();
        var volumeGroup = new CustomObservableCollection<VolumeEntryCell.VolumeModel<SensorIdentifier>>();

        if (model != null)
        {
            // With a Sentek depth, each measure type gets at most one summary row, covering 0 to
            // that depth, instead of one editable row per port. Water content is then shown by
            // depth rather than by tag, and salinity appears only in this branch.
            if (model.SentekDepth.HasValue)
            {
                group.AddRange(CreateStaticDepthItem(MeasureType.SoilWaterContent, model.SentekDepth, model?.SoilWaterContentDepths));
                group.AddRange(CreateStaticDepthItem(MeasureType.EarthTemperature, model.SentekDepth, model?.SoilTemperatureDepths));
                group.AddRange(CreateStaticDepthItem(MeasureType.SoilSalinity, model.SentekDepth, model?.SoilSalinityDepths));
            }
            else
            {
                group.AddRange(CreateGroup(MeasureType.SoilWaterContent, null, TagValueFormatter, model?.SoilWaterContentTags));
                group.AddRange(CreateGroup(MeasureType.EarthHumidity, Text.Common.DepthMeasureUnit, DepthValueFormatter, model?.SoilMoistureDepths));
                group.AddRange(CreateGroup(MeasureType.EarthTemperature, Text.Common.DepthMeasureUnit, DepthValueFormatter, model?.SoilTemperatureDepths));
            }
            // Hydrostatic levels and water temperature are built the same way in both branches.
            volumeGroup.AddRange(CreateVolumeGroup(MeasureType.HydrostaticLevel, model?.HydrostaticLevels));
            group.AddRange(CreateGroup(MeasureType.WaterTemperature, Text.Common.DepthMeasureUnit, DepthValueFormatter, model?.WaterTemperatureDepths));
        }

        var isAnyValue = group.Any() || volumeGroup.Any();
        // Read-only summary rows do not make the page editable, but any volume row does.
        var isAnyEditable = group.Any(x => !x.IsReadOnly) || volumeGroup.Any();

        // Clearing first keeps repeated SetModel calls from stacking duplicate cells.
        list.Children.Clear();

        if (isAnyValue)
        {
            var lableGroup = BuildGroupLabel(AppResources.SoilSensorsDepth);

            list.Children.Add(lableGroup);

            foreach (var item in group)
            {
                var itemCell = new MeasureCell()
                {
                    BindingContext = item,
                    HeightRequest = 45,
                    Margin = new Thickness(20, 0, 20, 0)
                };

                list.Children.Add(itemCell);
            }

            if (volumeGroup.Any())
            {
                var volGroup = BuildGroupLabel(AppResources.SensorGroupVolume);

                list.Children.Add(volGroup);

                foreach (var item in volumeGroup)
                {
                    var itemCell = new VolumeEntryCell()
                    {
                        BindingContext = item,
                        HeightRequest = 270,
                        Margin = new Thickness(20, 0, 20, 0)
                    };

                    list.Children.Add(itemCell);
                }
            }
        }

        // Offers Save only when something on the page can be edited; otherwise the button just
        // closes with Done.
        FinishButtonText = isAnyEditable ? AppResources.Save : Text.Common.DoneButton;
        // Null clears the empty-state message whenever at least one row is shown.
        lblEmpty.Text = isAnyValue ? null : AppResources.NoInformationAvailable;
    }

    private static Label BuildGroupLabel(string text)
    {
        return new Label
        {
            HeightRequest = 45,
            Margin = new Thickness(24, 0, 20, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.End,
            FontSize = 12,
            Text = text
        };
    }

    private static string DepthValueFormatter(decimal? value)
    {
        // A missing depth yields null, so the cell shows no value instead of "0".
        return !value.HasValue ? null : value.Value.ToString(decimalFormat);
    }

    private static string TagValueFormatter(string value)
    {
        return value;
    }

    /// <summary>
    /// Builds a single read-only row when the dictionary has any entry; the entries' values are
    /// never read. For example, a depth of 60.4 is formatted with "0" and gives "0-60". The key
    /// carries no port, so GetModel's MatchSensor never picks this row up.
    /// </summary>
    private IList<MeasureCell.ItemModel<SensorIdentifier>> CreateStaticDepthItem<T>(MeasureType measureType, decimal? depth, IDictionary<int, T> metadata)
    {
        return metadata?.Any() == true
            ? new[]
                {
                    new MeasureCell.ItemModel<SensorIdentifier>
                    {
                        Key = new SensorIdentifier(measureType),
                        Title = MeasureModel.TranslateMeasureTypeName(measureType),
                        Value = "0-" + (depth.HasValue ? depth.Value.ToString("0") : null),
                        Unit = Text.Common.DepthMeasureUnit,
                        IsReadOnly = true
                    }
                }
                .ToList()
            : (IList<MeasureCell.ItemModel<SensorIdentifier>>)[];
    }

    /// <summary>
    /// Builds one row per dictionary entry, keyed by measure type and port. Titles count from 1, so
    /// port 0 is titled "&lt;name&gt; 1.". A null dictionary gives an empty list.
    /// </summary>
    private IList<MeasureCell.ItemModel<SensorIdentifier>> CreateGroup<T>(MeasureType measureType, string unit, Func<T, string> valueFormatter, IDictionary<int, T> metadata)
    {
        return metadata == null
            ? []
            : [.. metadata.Select(x => new MeasureCell.ItemModel<SensorIdentifier>
            {
                Key = new SensorIdentifier(measureType, x.Key),
                Title = $"{MeasureModel.TranslateMeasureTypeName(measureType)} {x.Key + 1}.",
                Value = valueFormatter(x.Value),
                Unit = unit
            }
            )];
    }

    /// <summary>
    /// A null descriptor leaves every field of its row null. The offset is converted from metres to
    /// millimetres for editing, and GetModel converts it back.
    /// </summary>
    private IList<VolumeEntryCell.VolumeModel<SensorIdentifier>> CreateVolumeGroup(MeasureType measureType, IDictionary<int, DeviceCalibration.HydrostaticLevelDescriptor> descriptors)
    {
        return descriptors == null
            ? []
            : [.. descriptors.Select(x => new VolumeEntryCell.VolumeModel<SensorIdentifier>
            {
                Key = new SensorIdentifier(measureType, x.Key),
                Title = $"{MeasureModel.TranslateMeasureTypeName(measureType)} {x.Key + 1}.",
                Tag = x.Value?.Tag,
                TopArea = x.Value?.TopArea,
                BottomArea = x.Value?.BottomArea,
                Height = x.Value?.Height,
                Offset = ConvertDataService.GetLength(x.Value?.Offset, Length.Metre, Length.Millimetre)
            })];

    }

    /// <summary>
    /// Both sequences are lazy, so each query below walks list.Children again and sees the cells as
    /// they are at that moment.
    /// </summary>
    public DeviceCalibration GetModel()
    {
        var valueCells = list.Children
            .Where(x => x is MeasureCell)
            .Select(x => (x as BindableObject).BindingContext as MeasureCell.ItemModel<SensorIdentifier>);

        var volumeCells = list.Children
            .Where(x => x is VolumeEntryCell)
            .Select(x => (x as BindableObject).BindingContext as VolumeEntryCell.VolumeModel<SensorIdentifier>);

        // Read-only rows, such as the Sentek ones, are built without a port, so there is nothing to
        // gather when no editable row is shown. Null also comes back when the page holds no cells.
        if (!valueCells.Any(x => !x.IsReadOnly) && !volumeCells.Any())
        {
            return null;
        }

        // Only rows with a port are gathered, so the Sentek summary rows and any salinity data are
        // not carried into the result. Ports come from dictionary keys per measure type, so keys
        // within each dictionary stay distinct.
        return new DeviceCalibration
        {
            SoilWaterContentTags = valueCells
                .Where(x => MatchSensor(x.Key, MeasureType.SoilWaterContent))
                .ToDictionary(x => x.Key.Port.Value, x => x.Value),

            SoilMoistureDepths = valueCells
                .Where(x => MatchSensor(x.Key, MeasureType.EarthHumidity))
                .ToDictionary(x => x.Key.Port.Value, x => ParseValue(x.Value)),

            SoilTemperatureDepths = valueCells
                .Where(x => MatchSensor(x.Key, MeasureType.EarthTemperature))
                .ToDictionary(x => x.Key.Port.Value, x => ParseValue(x.Value)),

            WaterTemperatureDepths = valueCells
                .Where(x => MatchSensor(x.Key, MeasureType.WaterTemperature))
                .ToDictionary(x => x.Key.Port.Value, x => ParseValue(x.Value)),

            HydrostaticLevels = volumeCells
                .Where(x => MatchSensor(x.Key, MeasureType.HydrostaticLevel))
                .ToDictionary(
                    x => x.Key.Port.Value,
                    x => new DeviceCalibration.HydrostaticLevelDescriptor
                    {
                        Tag = x.Tag,
                        Offset = ConvertDataService.GetLength(x.Offset, Length.Millimetre, Length.Metre),
                        Height = x.Height,
                        TopArea = x.TopArea,
                        BottomArea = x.BottomArea
                    })
        };
    }

    /// <summary>
    /// A row built without a port never matches, whatever its measure type.
    /// </summary>
    private static bool MatchSensor(SensorIdentifier model, MeasureType measureType)
    {
        return model.Port.HasValue && model.MeasureType == measureType;
    }

    /// <summary>
    /// Parses with the current culture, so "12,5" reads as 12.5 where the comma is the decimal
    /// separator. Empty or unparsable text becomes null rather than an error.
    /// </summary>
    private decimal? ParseValue(string text)
    {
        decimal value;
        var ok = decimal.TryParse(text, out value);
        return ok ? value : null;
    }
}
