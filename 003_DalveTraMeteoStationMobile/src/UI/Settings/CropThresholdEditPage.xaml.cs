/*
 * Edits a crop's temperature range through a multi-slider and two text entries, both kept in step
 * with a RangeInUnitModel that must be the page's BindingContext. UseUnit sets the column headings
 * and the slider's outer bounds in the chosen unit. Moving the slider writes its critical low or
 * high value into the matching entry. Typing in an entry writes the parsed value into the model
 * only when minimum stays at or below maximum, and leaving the entry undoes a value that would
 * invert the range.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CropThresholdEditPage : CommonContentPage
    {
        private bool isInitialized = false;

        public string ColumnMaximum
        {
            get => (string)GetValue(ColumnMaximumProperty);
            set => SetValue(ColumnMaximumProperty, value);
        }
        public string ColumnMinimum
        {
            get => (string)GetValue(ColumnMinimumProperty);
            set => SetValue(ColumnMinimumProperty, value);
        }
        /// <summary>
        /// Holds the unit last passed to UseUnit; the private setter means nothing else can change
        /// it.
        /// </summary>
        public Web.Models.Enum.TemperatureUnit Unit { get; private set; }

        public BindableProperty ColumnMaximumProperty = BindableProperty.Create(nameof(ColumnMaximum), typeof(string), typeof(CropThresholdListPage));
        public BindableProperty ColumnMinimumProperty = BindableProperty.Create(nameof(ColumnMinimum), typeof(string), typeof(CropThresholdListPage));
        /// <summary>
        /// One converter serves both parsing entry text into decimal? and formatting values back,
        /// always with CurrentUICulture.
        /// </summary>
        private Converters.DecimalConverter decimalConverter = new Converters.DecimalConverter();

        public CropThresholdEditPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which is where the slider field named in XAML gets
            // assigned.
            InitializeSlider();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(!this.isInitialized)
            {
                this.isInitialized = true;
            }
        }

        public void UseUnit(Web.Models.Enum.TemperatureUnit unit)
        {
            var unitName = Utility.MeasureUnits.Instance.TemperatureUnits[unit];
            this.ColumnMaximum = Localization.Text.Measurement.AirTemperatureMaximum + " (" + unitName + ")";
            this.ColumnMaximum = string.Join(" ", Localization.Text.Measurement.AirTemperatureMaximum, unitName);
            this.ColumnMinimum = Localization.Text.Measurement.AirTemperatureMinimum + " (" + unitName + ")";
            this.ColumnMinimum = string.Join(" ", Localization.Text.Measurement.AirTemperatureMinimum, unitName);
            // Builds a Celsius-to-unit function so the slider's fixed span of 0 to 50 degrees
            // Celsius is given in the unit on display.
            var convertFunc = Web.Models.ConvertDataService.GetTemperatureConvertor(Web.Models.Enum.TemperatureUnit.Celsius, unit);

            slider.AbsoluteHigh = convertFunc(50);
            slider.AbsoluteLow = convertFunc(0);

            this.Unit = unit;
        }

        private async void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Nothing is saved here, because edits reach the model as they are typed.
            await this.Navigation.PopModalAsync();
        }

        private void ResetButton_Clicked(object sender, EventArgs e)
        {
            // If the BindingContext is not a RangeInUnitModel, the reset does nothing.
            if(this.BindingContext is CropThresholdListPage.RangeInUnitModel model)
            {
                model.Restore();
            }
        }

        private void Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(this.BindingContext is CropThresholdListPage.RangeInUnitModel model)
            {
                // NeedsFix checks the text against the slider's outer bounds and, when it returns
                // true, supplies a corrected string that replaces the entry text.
                if(SliderView.NeedsFix(sender, e, this.slider.AbsoluteLow, this.slider.AbsoluteHigh, out var fixedString))
                {
                    (sender as TextEntry).Text = fixedString;
                }
                else
                {
                    // A null result fails both comparisons below, so the model is left unchanged.
                    var value = (decimal?)this.decimalConverter.ConvertBack(fixedString, typeof(decimal?), null, System.Globalization.CultureInfo.CurrentUICulture);

                    if(sender == this.txtMax)
                    {
                        // With Min 10, typing 5 into the maximum gives 5 >= 10, which is false, so
                        // Max keeps its old value.
                        if(value >= model.Min.Value)
                        {
                            model.Max.Value = value;
                        }
                    }
                    if(sender == this.txtMin)
                    {
                        if(value <= model.Max.Value)
                        {
                            model.Min.Value = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Repairs an entry that was left holding a value the TextChanged handler refused, so the
        /// text again matches the model.
        /// </summary>
        private void Text_Unfocused(object sender, FocusEventArgs e)
        {
            if(this.BindingContext is CropThresholdListPage.RangeInUnitModel model)
            {
                var textEntry = sender as TextEntry;
                var value = (decimal?)this.decimalConverter.ConvertBack(textEntry?.Text, typeof(decimal?), null, System.Globalization.CultureInfo.CurrentUICulture);

                if(sender == this.txtMax)
                {
                    if(value < model.Min.Value)
                    {
                        // With Min 10 and Max 20, leaving "5" in the maximum entry puts the text
                        // back to 20.
                        textEntry.Text = (string)this.decimalConverter.Convert(model.Max.Value, typeof(decimal), null, System.Globalization.CultureInfo.CurrentUICulture);
                    }
                }
                if(sender == this.txtMin)
                {
                    if(value > model.Max.Value)
                    {
                        textEntry.Text = (string)this.decimalConverter.Convert(model.Min.Value, typeof(decimal), null, System.Globalization.CultureInfo.CurrentUICulture);
                    }
                }
            }
        }

        /// <summary>
        /// Because this is declared with new, it runs only when called through a
        /// CropThresholdEditPage reference. It clears the children's contexts before the page's
        /// own, so the entries and slider let go of the model.
        /// </summary>
        public new void CleanUp()
        {
            this.txtMax.BindingContext = null;
            this.txtMin.BindingContext = null;
            this.slider.BindingContext = null;
            this.BindingContext = null;

            base.CleanUp();
        }

        private void InitializeSlider()
        {
            // The density comes from the platform's device-info service.
            this.slider.Density = (decimal)DependencyService.Get<Platform.IDeviceInfoService>().ScreenDensity;

            // Each key must exist in the application resources and hold a Color, or the indexer or
            // the cast throws. One warning colour serves both the low and the high warning bands.
            var colorRegular = (Color)Application.Current.Resources["colorAttentionGood"];
            var colorWarning = (Color)Application.Current.Resources["colorAttentionWarning"];
            var colorLowCritical = (Color)Application.Current.Resources["colorRain"];
            var colorHighCritical = (Color)Application.Current.Resources["colorAttentionCritical"];
            var colorStroke = (Color)Application.Current.Resources["colorBright"];

            this.slider.RegularColor = colorRegular.ToSkia();
            this.slider.WarningLowColor = colorWarning.ToSkia();
            this.slider.WarningHighColor = colorWarning.ToSkia();
            this.slider.CriticalLowColor = colorLowCritical.ToSkia();
            this.slider.CriticalHighColor = colorHighCritical.ToSkia();
            this.slider.StrokeColor = colorStroke.ToSkia();
            this.slider.FontColor = colorStroke.ToSkia();

            this.slider.Typeface = Map.OverlayStyle.DefaultTypeface;
        }

        private void slider_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Dragging the slider sets the entry text, which fires Text_TextChanged, and that
            // handler then writes the value into the model.
            if(e.PropertyName == MultiSliderView.CriticalHighProperty.PropertyName)
            {
                this.txtMax.Text = (string)this.decimalConverter.Convert(this.slider.CriticalHigh, typeof(decimal?), null, System.Globalization.CultureInfo.CurrentUICulture);
            }
            if(e.PropertyName == MultiSliderView.CriticalLowProperty.PropertyName)
            {
                this.txtMin.Text = (string)this.decimalConverter.Convert(this.slider.CriticalLow, typeof(decimal?), null, System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
    }
}
