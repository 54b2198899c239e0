/*
 * Edits an alarm's four threshold values through a slider and four text entries that share one
 * binding context. The constructor styles the slider from application resources. Each
 * binding-context change hands the context to the slider and entries and, on the first call only,
 * binds each entry two-way to its threshold property through the shared decimal converter. While
 * an entry has focus its binding is removed so outside updates cannot overwrite typing, and on
 * losing focus the stored binding is restored and the typed text is written back through it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorThresholdEditPage : CommonContentPage
    {
        /// <summary>
        /// Read once when the type is first used, so the converter must already be in the
        /// application resources under this key.
        /// </summary>
        private static readonly DecimalConverter DecimalConverter = (DecimalConverter)Application.Current.Resources["decimalConverter"];

        /// <summary>
        /// Holds each entry's binding, keyed by the entry's Id, so entry_Unfocused can reattach the
        /// same Binding object; it is null until the first binding-context change.
        /// </summary>
        private Dictionary<Guid, Binding> bindings;

        public SensorThresholdEditPage()
        {
            InitializeComponent();
            InitializeSlider();
        }

        private void btnDone_Clicked(object sender, EventArgs e)
        {
            SendBackButtonPressed();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The bindings created below name no Source, so each one reads from the context its
            // entry is given here.
            slider.BindingContext = BindingContext;
            txtCriticalHigh.BindingContext = BindingContext;
            txtWarningHigh.BindingContext = BindingContext;
            txtWarningLow.BindingContext = BindingContext;
            txtCriticalLow.BindingContext = BindingContext;

            InitializeBindings();
        }

        private void InitializeSlider()
        {
            slider.Density = (decimal)DependencyService.Get<IDeviceInfoService>().ScreenDensity;

            Color colorAttentionGood = (Color)Application.Current.Resources["colorAttentionGood"];
            Color colorAttentionWarning = (Color)Application.Current.Resources["colorAttentionWarning"];
            Color colorAttentionCritical = (Color)Application.Current.Resources["colorAttentionCritical"];
            Color colorBright = (Color)Application.Current.Resources["colorBright"];

            slider.RegularColor = colorAttentionGood.ToSkia();
            slider.WarningLowColor = colorAttentionWarning.ToSkia();
            slider.WarningHighColor = colorAttentionWarning.ToSkia();
            slider.CriticalLowColor = colorAttentionCritical.ToSkia();
            slider.CriticalHighColor = colorAttentionCritical.ToSkia();
            slider.StrokeColor = colorBright.ToSkia();
            slider.FontColor = colorBright.ToSkia();
            slider.Typeface = OverlayStyle.DefaultTypeface;
        }

        private void InitializeBindings()
        {
            // The bindings are built only once; on a later context change the same Binding objects
            // resolve against each entry's new context.
            if (bindings == null)
            {
                bindings = new Dictionary<Guid, Binding>
                {
                    { txtCriticalLow.Id, SetBinding(txtCriticalLow, nameof(Models.Alarm.ThresholdScale.CriticalLow)) },
                    { txtWarningLow.Id,  SetBinding(txtWarningLow,  nameof(Models.Alarm.ThresholdScale.WarningLow))  },
                    { txtWarningHigh.Id, SetBinding(txtWarningHigh, nameof(Models.Alarm.ThresholdScale.WarningHigh)) },
                    { txtCriticalHigh.Id, SetBinding(txtCriticalHigh, nameof(Models.Alarm.ThresholdScale.CriticalHigh)) }
                };
            }
        }

        private Binding SetBinding(Entry entry, string propertyName)
        {
            Binding binding = new Binding(propertyName, mode: BindingMode.TwoWay, converter: DecimalConverter);
            entry.SetBinding(Entry.TextProperty, binding);
            return binding;
        }

        private void entry_Focused(object sender, FocusEventArgs e)
        {
            if (sender is TextEntry entry)
            {
                // Remove binding when focused to stop updates
                entry.RemoveBinding(Entry.TextProperty);
            }
        }

        private void entry_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender is TextEntry entry)
            {
                // Get the entry value, restore binding and then set value to trigger update
                string text = entry.Text;
                // Only the four threshold entries have keys in this dictionary.
                entry.SetBinding(Entry.TextProperty, bindings[entry.Id]);
                // Setting the text while the TwoWay binding is attached converts it with
                // DecimalConverter and pushes it to the threshold property.
                entry.SetValue(Entry.TextProperty, text);
            }
        }
    }
}
