/*
 * A registration step page that reads the phone number, region, communication preferences and lead
 * source from its child views, and adds a bindable label text.
 */
using Microsoft.Maui.Layouts;

using DalveTra.MeteoStation.Mobile.UI.Settings;

namespace DalveTra.MeteoStation.Mobile.UI.Account;

public partial class RegisterPhonePage : StepView
{

    /// <summary>
    /// Registered with this page as owner, so LabelText can be set or bound from XAML.
    /// </summary>
    public static BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string),
    typeof(RegisterPhonePage));

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    /// <summary>
    /// Calls the phone view on every read, so it reflects current input.
    /// </summary>
    public string ContactInfo => phoneNumberView.GetFullPhoneNumber();

    public string RegionCode => phoneNumberView.RegionCode;

    public bool IsTechnicalSupportRequested => communicationPreferenceView.IsTechnicalSupportRequested;

    public bool IsProductInformationRequested => communicationPreferenceView.IsProductInformationRequested;

    public string LeadSource => this.txtLeadSource.Text;

    public RegisterPhonePage()
    {
        InitializeComponent();
    }
}
