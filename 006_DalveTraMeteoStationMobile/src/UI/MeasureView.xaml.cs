/*
 * A reusable measurement card control that shows an image, a value text and a unit, each with its
 * own style or margin, as bindable properties. The XAML markup binds to these properties because
 * the constructor makes the control its own binding context. The default styles are looked up once
 * in the application-wide resources when the type is first used.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Internals;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeasureView: CondensedStackLayout
    {
        
        /// <summary>
        /// These run during static initialization, so the application's resource dictionary must
        /// already hold this key when MeasureView is first touched. A missing key makes the indexer
        /// throw, and the type then fails to initialize.
        /// </summary>
        public static readonly Style DefaultValueStyle = (Style)Application.Current.Resources["measureValueCardLabel"];
        public static readonly Style DefaultMeasureUnitStyle = (Style)Application.Current.Resources["measureUnitCardLabel"];
        /// <summary>
        /// Every property here defaults to TwoWay, so a binding on this view writes changes back to
        /// its source without an explicit mode.
        /// </summary>
        public static BindableProperty ImageMarginProperty = BindableProperty.Create(nameof(ImageMargin), typeof(Thickness), typeof(MeasureView), new Thickness(0), BindingMode.TwoWay);
        public static BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(MeasureView), string.Empty, BindingMode.TwoWay);
        public static BindableProperty ValueTextProperty = BindableProperty.Create(nameof(ValueText), typeof(string), typeof(MeasureView), string.Empty, BindingMode.TwoWay);
                   
        /// <summary>
        /// The style read from resources above also serves as the property default, so an unset
        /// ValueStyle still resolves to it.
        /// </summary>
        public static BindableProperty ValueStyleProperty = BindableProperty.Create(nameof(ValueStyle), typeof(Style), typeof(MeasureView), DefaultValueStyle, BindingMode.TwoWay);
        public static BindableProperty MeasureUnitProperty = BindableProperty.Create(nameof(MeasureUnit), typeof(string), typeof(MeasureView), string.Empty, BindingMode.TwoWay);
        public static BindableProperty MeasureUnitStyleProperty = BindableProperty.Create(nameof(MeasureUnitStyle), typeof(Style), typeof(MeasureView), DefaultMeasureUnitStyle, BindingMode.TwoWay);
              
        
        public MeasureView()
        {
            // These are assigned before InitializeComponent so they are stored as local values
            // before the markup loads.
            ValueStyle = DefaultValueStyle;
            MeasureUnitStyle = DefaultMeasureUnitStyle;
            ImageMargin = (Thickness)ImageMarginProperty.DefaultValue;

            InitializeComponent();

            // With the control as its own context, the markup binds directly to ValueText,
            // MeasureUnit and the other properties declared below.
            BindingContext = this;
        }

        public Thickness ImageMargin
        {
            get => (Thickness)GetValue(ImageMarginProperty);
            set => SetValue(ImageMarginProperty, value);
        }

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string ValueText
        {
            get => (string)GetValue(ValueTextProperty);
            set => SetValue(ValueTextProperty, value);
        }
        public Style ValueStyle
        {
            get => (Style)GetValue(ValueStyleProperty);
            set => SetValue(ValueStyleProperty, value);
        }
        public string MeasureUnit
        {
            get => (string)GetValue(MeasureUnitProperty);
            set => SetValue(MeasureUnitProperty, value);
        }
        public Style MeasureUnitStyle
        {
            get => (Style)GetValue(MeasureUnitStyleProperty);
            set => SetValue(MeasureUnitStyleProperty, value);
        }
        

    
    }
}
