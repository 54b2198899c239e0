using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// A round label, e.g for chat
    /// </summary>
    public class RoundLabel : Label
    {
        /// <summary>
        /// Corner radus
        /// </summary>
        public static BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(RoundLabel));

        /// <summary>
        /// A padding option.
        /// </summary>
        public static BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(RoundLabel));

        /// <summary>
        /// The background color.
        /// </summary>
        public static BindableProperty RoundBackgroundColorProperty = BindableProperty.Create(nameof(RoundBackgroundColor), typeof(Color), typeof(RoundLabel));


        #region Public Properties
        /// <summary>
        /// Gets or sets corner radius
        /// </summary>
        public int CornerRadius
        {
            // Registered without a default, so an unset radius reads as 0.
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Gets or sets padding property
        /// </summary>
        public Thickness Padding
        {
            // Unset padding reads as a zero Thickness, since no default is registered.
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        /// <summary>
        /// Gets or sets round background color property.
        /// </summary>
        public Color RoundBackgroundColor
        {
            // Values live in the bindable-property store, so bindings, styles and this setter all
            // write the same slot.
            get => (Color)GetValue(RoundBackgroundColorProperty);
            set => SetValue(RoundBackgroundColorProperty, value);
        }

        #endregion
    }
}
