/*
 * Two-way bindable flags for technical support and product information requests, with each child's
 * binding context pointed at the view itself so child controls in the markup bind straight to
 * these properties.
 */
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.UI.Settings;

public partial class CommunicationPreferenceView : Grid
{

    public bool IsTechnicalSupportRequested
    {
        get { return (bool)GetValue(IsTechnicalSupportRequestedProperty); }
        set { SetValue(IsTechnicalSupportRequestedProperty, value); }
    }
    /// <summary>
    /// The TwoWay default lets a child control's change flow back to a parent binding without the
    /// caller naming a mode.
    /// </summary>
    public static BindableProperty IsTechnicalSupportRequestedProperty = BindableProperty.Create(nameof(IsTechnicalSupportRequested), typeof(bool), typeof(CommunicationPreferenceView), defaultBindingMode: BindingMode.TwoWay);

    public bool IsProductInformationRequested
    {
        get { return (bool)GetValue(IsProductInformationRequestedProperty); }
        set { SetValue(IsProductInformationRequestedProperty, value); }
    }
    public static BindableProperty IsProductInformationRequestedProperty = BindableProperty.Create(nameof(IsProductInformationRequested), typeof(bool), typeof(CommunicationPreferenceView), defaultBindingMode: BindingMode.TwoWay);

    public CommunicationPreferenceView()
    {
        InitializeComponent();
        // This runs after InitializeComponent so the markup-created children exist; children added
        // later are not covered by this loop.
        foreach (var child in Children)
        {
            if (child is BindableObject bindable)
                bindable.BindingContext = this;
        }
    }
}
