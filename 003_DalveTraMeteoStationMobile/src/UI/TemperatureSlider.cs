/*
 * Keeps a temperature slider on whole numbers within its bounds and tints both track colors by
 * shifting the app accent color's hue by how far the value is from 10.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class TemperatureSlider : SliderView
    {
        private static readonly Color accentColor = (Color)Application.Current.Resources["colorAccent"];
        private static readonly double defaultHue = accentColor.GetHue();
        private static readonly decimal defaultTemperature = 10;

        public TemperatureSlider()
        {
        }

        /// <summary>
        /// Clamps the new value into Minimum..Maximum, then rounds it to a whole number with halves
        /// going away from zero, so 12.5 becomes 13.
        /// </summary>
        protected override void OnValueChanging(decimal oldValue, decimal newValue)
        {
            if (oldValue != newValue)
            {
                var changedValue = Math.Min(Maximum, Math.Max(newValue, Minimum));
                Value = Math.Round(changedValue, 0, MidpointRounding.AwayFromZero);
            }
        }

        protected override void OnValueChanged(decimal oldValue, decimal newValue)
        {
            // Doubling the span halves the shift. With Minimum 0 and Maximum 40, a value of 30
            // lowers the accent hue by 20 / 80 = 0.25, and values below 10 raise it instead.
            var range = (Maximum - Minimum) * 2;

            if (newValue < defaultTemperature)
                SetHue(accentColor.GetHue() + (float)((defaultTemperature - newValue) / range));
            else
                SetHue(accentColor.GetHue() - (float)((newValue - defaultTemperature) / range));
        }

        /// <summary>
        /// Both tracks get the same tint.
        /// </summary>
        private void SetHue(float hue)
        {
            var changedAccent = accentColor.WithHue(hue);
            Slider.MaximumTrackColor = changedAccent;
            Slider.MinimumTrackColor = changedAccent;
        }
    }
}
