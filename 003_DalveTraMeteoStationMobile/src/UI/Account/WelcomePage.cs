/*
 * Shows the wizard's welcome step with a large icon, and makes the terms text open the localized
 * terms-and-conditions address when tapped.
 */
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.UI.Account;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

public partial class WelcomePage : StepView
{
    public WelcomePage()
    {
        InitializeComponent();

        icon.Source = "icon_large.png";

        txtTermsAndConditions.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(OnTermsAndConditionsClick) });
    }

    private void OnTermsAndConditionsClick()
    {
        // The launch task is not awaited, so the tap handler returns at once.
        Launcher.OpenAsync(new Uri(Common.TermsAndConditionsUrl));
    }
}
