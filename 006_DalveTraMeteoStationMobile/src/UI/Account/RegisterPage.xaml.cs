/*
 * Registration step page exposing bindable strings for its label and entry placeholder, and
 * reading the typed contact info from a XAML-declared control.
 */
using DalveTra.MeteoStation.Mobile.UI.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : StepPage
    {
        /// <summary>
        /// Created with no default value, so LabelText reads null until set; being a
        /// BindableProperty lets XAML bind or style it.
        /// </summary>
        public static BindableProperty LabelTextProperty =
       BindableProperty.Create(nameof(LabelText), typeof(string), typeof(RegisterPage));
        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Same pattern as LabelTextProperty: null until a value is set or bound.
        /// </summary>
        public static BindableProperty TextEntryPlaceholderProperty =
           BindableProperty.Create(nameof(TextEntryPlaceholder), typeof(string), typeof(RegisterPage));
        public string TextEntryPlaceholder
        {
            get { return (string)GetValue(TextEntryPlaceholderProperty); }
            set { SetValue(TextEntryPlaceholderProperty, value); }
        }

        /// <summary>
        /// Read fresh on each access, not cached, so it reflects the control's current text.
        /// </summary>
        public string ContactInfo => txtContactInfo.Text;

        public RegisterPage()
        {
            // Must run before ContactInfo is read, because it creates txtContactInfo from the
            // XAML.
            InitializeComponent();
        }
    }
}
