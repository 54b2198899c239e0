/*
 * A Xamarin.Forms page that shows one sensor measure of a device. It exposes header values as
 * bindable properties and makes itself its own BindingContext, so the SensorDataPageLayout control
 * template can bind to them. The constructors chain: the parameterless one sets the binding
 * context and template. The two-argument one stores the device and measure, sets the super title
 * and, for a MeasureModel, fills description, image and soil-water notes through ReadMeasureModel.
 * The three-argument one then also sets the header template.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    public class SensorDataPage : BaseContentPage
    {
        /// <summary>
        /// DataModeButtonCommand holds one of these values and starts as Unspecified until a caller
        /// picks a mode.
        /// </summary>
        public enum DataMode
        {
            Unspecified, Chart, Table, Export
        }

        /// <summary>
        /// Every property here is registered TwoWay, so bound controls can write values back.
        /// Defaults are null for the template, true for ShowHeader, 100.0 for HeaderHeight and an
        /// empty string for the texts.
        /// </summary>
        public static readonly BindableProperty HeaderControlTemplateProperty =
            BindableProperty.Create(nameof(HeaderControlTemplate), typeof(ControlTemplate), typeof(SensorDataPage), default(ControlTemplate), BindingMode.TwoWay);

        public static readonly BindableProperty ShowHeaderProperty =
            BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(SensorDataPage), true, BindingMode.TwoWay);

        public static readonly BindableProperty HeaderHeightProperty =
            BindableProperty.Create(nameof(HeaderHeight), typeof(double), typeof(SensorDataPage), 100.0, BindingMode.TwoWay);

        /// <summary>
        /// The property is typed as the DataMode enum, so it carries a mode value, not an ICommand.
        /// </summary>
        public static readonly BindableProperty DataModeButtonCommandProperty =
            BindableProperty.Create(nameof(DataModeButtonCommand), typeof(DataMode), typeof(SensorDataPage), DataMode.Unspecified, BindingMode.TwoWay);

        public static readonly BindableProperty DataModeButtonTextProperty =
            BindableProperty.Create(nameof(DataModeButtonText), typeof(string), typeof(SensorDataPage), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(SensorDataPage), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty SuperTitleProperty =
            BindableProperty.Create(nameof(SuperTitle), typeof(string), typeof(SensorDataPage), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(SensorDataPage), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty MarkProperty =
            BindableProperty.Create(nameof(Mark), typeof(string), typeof(SensorDataPage), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty NotesProperty =
            BindableProperty.Create(nameof(Notes), typeof(string), typeof(SensorDataPage), string.Empty, BindingMode.TwoWay);

        public ControlTemplate HeaderControlTemplate
        {
            get { return (ControlTemplate)GetValue(HeaderControlTemplateProperty); }
            set { SetValue(HeaderControlTemplateProperty, value); }
        }

        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }

        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        public DataMode DataModeButtonCommand
        {
            get { return (DataMode)GetValue(DataModeButtonCommandProperty); }
            set { SetValue(DataModeButtonCommandProperty, value); }
        }

        public string DataModeButtonText
        {
            get { return (string)GetValue(DataModeButtonTextProperty); }
            set { SetValue(DataModeButtonTextProperty, value); }
        }

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public string SuperTitle
        {
            get { return (string)GetValue(SuperTitleProperty); }
            set { SetValue(SuperTitleProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public string Mark
        {
            get { return (string)GetValue(MarkProperty); }
            set { SetValue(MarkProperty, value); }
        }

        public string Notes
        {
            get { return (string)GetValue(NotesProperty); }
            set { SetValue(NotesProperty, value); }
        }

        public DeviceModel DeviceModel { get; protected set; }

        public IMeasureModel MeasureModel { get; protected set; }

        /// <summary>
        /// This chains to the two-argument constructor first, so the header template is assigned
        /// only after the device and measure have been read.
        /// </summary>
        public SensorDataPage(DeviceModel device, IMeasureModel measure, ControlTemplate headerTemplate)
            : this(device, measure)
        {
            HeaderControlTemplate = headerTemplate;
        }

        public SensorDataPage(DeviceModel device, IMeasureModel measure)
            : this()
        {
            // This writes the 100.0 default declared on HeaderHeightProperty back as an explicitly
            // set value.
            HeaderHeight = (double)HeaderHeightProperty.DefaultValue;

            // handling measure
            DeviceModel = device;
            MeasureModel = measure;
            // device is dereferenced here, so it must not be null. A device without a LastPosition
            // leaves SuperTitle null.
            SuperTitle = DeviceModel.LastPosition?.Name;

            // handling measure by type
            if (measure != null && measure is MeasureModel)
            {
                // Only MeasureModel instances are read. Null or other IMeasureModel
                // implementations keep the empty-string defaults for description, image, mark and
                // notes.
                ReadMeasureModel(device, measure as MeasureModel);
            }
        }

        public SensorDataPage()
        {
            BindingContext = this;
            ControlTemplate = new ControlTemplate(typeof(SensorDataPageLayout));
        }

        /// <summary>
        /// Fills description, image and the optional soil-water mark and notes from a concrete
        /// measure. An aggregated measure whose type is Unknown keeps its empty description.
        /// </summary>
        private void ReadMeasureModel(DeviceModel device, MeasureModel measure)
        {
            // description
            if (measure.AggregationMethod == AggregationMethod.Unspecified || measure.MeasureType != MeasurementUnit.Unknown)
                Description = measure.MeasureTypeTextWithUnit;

            // image
            ImageSource = measure.ImageSource;
            // Mark and Notes are reset to null here and are set again only by the soil branch
            // below, so they appear together or not at all.
            Mark = null;
            Notes = null;

            // specific handling of soil sensors
            if (measure.MeasureType == MeasurementUnit.Unknown && measure.MeasureUnit != Common.MeasureUnitPercents && device.LastCalibration != null)
            {
                // The soil notes are built only when the calibration has no SentekDepth value.
                if (!device.LastCalibration.SentekDepth.HasValue)
                {
                    var areas = device.LastCalibration.SoilAreas;
                    var non_numeric_items = device.LastCalibration.SoilWaterContentTags;

                    // Notes are needed only when both collections have items and there are more
                    // tags than areas. For example, with 3 areas and 5 tags, the tags whose keys
                    // are not area keys are listed.
                    if (areas?.Any() == true && non_numeric_items?.Any() == true && areas.Count < non_numeric_items.Count)
                    {
                        var notes = new StringBuilder();
                        notes.AppendLine(Common.SoilWaterContentNoticeNonNumericValue);
                        // Each tag whose key is absent from the areas dictionary adds its value as
                        // one bulleted line.
                        foreach (var item in non_numeric_items.Where(x => !areas.ContainsKey(x.Key)).Select(x => x.Value))
                        {
                            notes.AppendLine("• " + item);
                        }
                        // The blank line separates the list of tags from the closing notice about
                        // layer height estimation.
                        notes.AppendLine();
                        notes.Append(Common.SoilWaterContentNoticeLayerHeightEstimation);

                        // Mark is set to a fixed single character together with Notes, so the two
                        // are shown as a pair.
                        Mark = "\uF06A";
                        Notes = notes.ToString();
                    }
                }
            }
        }
    }
}
