/*
 * A reusable MAUI grid that shows a title and up to three sensor measurements, each exposed as a
 * bindable property so a page can bind them in XAML. The constructor loads the paired markup,
 * which reads these values.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation
{
    public partial class ListItem : Grid
    {
        /// <summary>
        /// Title falls back to null when no value is set or bound.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(ListItem), null);

        /// <summary>
        /// Item1 to Item3 share one shape: they start at default(SensorMeasureModel), and the
        /// OneWay mode means updates flow from the bound source into the control, never back.
        /// </summary>
        public static readonly BindableProperty Item1Property =
            BindableProperty.Create(nameof(Item1), typeof(SensorMeasureModel), typeof(ListItem), default(SensorMeasureModel), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty Item2Property =
            BindableProperty.Create(nameof(Item2), typeof(SensorMeasureModel), typeof(ListItem), default(SensorMeasureModel), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty Item3Property =
            BindableProperty.Create(nameof(Item3), typeof(SensorMeasureModel), typeof(ListItem), default(SensorMeasureModel), defaultBindingMode: BindingMode.OneWay);

        public string Title
        {
            // Reads and writes go through the bindable-property store, so bound and directly
            // assigned values share one slot.
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public SensorMeasureModel Item1
        {
            get => (SensorMeasureModel)GetValue(Item1Property);
            set => SetValue(Item1Property, value);
        }

        public SensorMeasureModel Item2
        {
            get => (SensorMeasureModel)GetValue(Item2Property);
            set => SetValue(Item2Property, value);
        }

        public SensorMeasureModel Item3
        {
            get => (SensorMeasureModel)GetValue(Item3Property);
            set => SetValue(Item3Property, value);
        }

        public ListItem()
        {
            // Builds the child elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
