/*
 * A toggleable hint overlay: tapping the button flips the bindable IsOpen flag, and the
 * property-changed callback swaps the button icon and fades the label and background box in or
 * out. Text and BoxBackgroundColor are bindable so the XAML can show them, and IsOpen binds
 * two-way so a parent can open or close the hint and also see taps.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HintView : GridView
    {
        /// <summary>
        /// Starts false, so the hint is closed, and every change runs isOpenPropertyChanged.
        /// </summary>
        public static BindableProperty IsOpenProperty =
            BindableProperty.Create(
                nameof(IsOpen),
                typeof(bool),
                typeof(HintView),
                default(bool),
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: null,
                propertyChanged: isOpenPropertyChanged
            );
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public static BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(HintView),
                string.Empty,
                defaultBindingMode: BindingMode.TwoWay
            );
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The default is read from application resources when the static fields initialize, so
        /// that key must already exist when HintView is first used.
        /// </summary>
        public static BindableProperty BoxBackgroundColorProperty =
            BindableProperty.Create(
                nameof(BoxBackgroundColor),
                typeof(Color),
                typeof(HintView),
                defaultValue: (Color)Application.Current.Resources["colorDarkSemiTransparentContainer"],
                defaultBindingMode: BindingMode.TwoWay
            );
        public Color BoxBackgroundColor
        {
            get { return (Color)GetValue(BoxBackgroundColorProperty); }
            set { SetValue(BoxBackgroundColorProperty, value); }
        }

        public HintView()
        {
            InitializeComponent();
            // The XAML binds to this view's own properties, so bindings set on a HintView from
            // outside also resolve against the view unless they name a source.
            BindingContext = this;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // Going through the setter runs the callback and pushes the new state out through
            // two-way bindings.
            IsOpen = !IsOpen;
        }

        static void isOpenPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var hintView = (bindable as HintView);
            // True shows the cross icon and fades in; false restores the question icon and fades
            // out.
            if ((bool)newValue == true)
            {
                hintView.button.Image = "cross.png";
                hintView.label.FadeIn();
                hintView.boxBackground.FadeIn();
            }
            else
            {
                hintView.button.Image = "question.png";
                hintView.label.FadeOut();
                hintView.boxBackground.FadeOut();
            }
        }
    }
}
