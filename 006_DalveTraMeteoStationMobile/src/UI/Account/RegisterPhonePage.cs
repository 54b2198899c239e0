/*
 * Registration step page that reports the user's entries from its XAML child views (phone number,
 * region, communication preferences, lead source) through read-only properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPhonePage : StepPage
    {
        /// <summary>
        /// Registered without a default value, so LabelText reads null until it is set or bound.
        /// </summary>
        public static BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(RegisterPhonePage));

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        /// <summary>
        /// Computed on every read, so it always reflects the phone view's current input.
        /// </summary>
        public string ContactInfo => phoneNumberView.GetFullPhoneNumber();

        public string RegionCode => phoneNumberView.RegionCode;

        public bool IsTechnicalSupportRequested => communicationPreferenceView.IsTechnicalSupportRequested;
        public bool IsProductInformationRequested => communicationPreferenceView.IsProductInformationRequested;

        public string LeadSource => txtLeadSource.Text;

        public RegisterPhonePage()
        {
            InitializeComponent();
        }
    }
}
