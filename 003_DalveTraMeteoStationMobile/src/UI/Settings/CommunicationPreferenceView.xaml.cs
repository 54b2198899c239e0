using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.UI.Settings;

public partial class CommunicationPreferenceView : Grid
{

    public bool IsTechnicalSupportRequested
    {
        get { return (bool)GetValue(IsTechnicalSupportRequestedProperty); }
        set { SetValue(IsTechnicalSupportRequestedProperty, value); }
    }
    public static BindableProperty IsTechnicalSupportRequestedProperty = BindableProperty.Create(nameof(IsTechnicalSupportRequested), typeof(bool), typeof(CommunicationPreferenceView), defaultBindingMode: BindingMode.OneWay);

    public bool IsProductInformationRequested
    {
        get { return (bool)GetValue(IsProductInformationRequestedProperty); }
        set { SetValue(IsProductInformationRequestedProperty, value); }
    }
    public static BindableProperty IsProductInformationRequestedProperty = BindableProperty.Create(nameof(IsProductInformationRequested), typeof(bool), typeof(CommunicationPreferenceView), defaultBindingMode: BindingMode.OneWay);

    public CommunicationPreferenceView()
    {
        BindingContext = this;
        InitializeComponent();
    }
}
