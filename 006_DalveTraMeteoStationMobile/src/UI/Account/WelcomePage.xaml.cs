/*
 * Sets up a welcome step page: after loading its XAML, it sets the large icon and makes the terms
 * text tappable, handing the shared terms URL to the platform to open.
 */
using System;
using DalveTra.MeteoStation.Localization.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : StepPage
    {
        public WelcomePage()
        {
            // Must run first, since it creates the icon and txtTermsAndConditions fields used
            // below.
            InitializeComponent();

            icon.Source = "icon_large_nitro.png";

            txtTermsAndConditions.GestureRecognizers.Add(
                new TapGestureRecognizer { Command = new Command(OnTermsAndConditionsClick) });
        }

        void OnTermsAndConditionsClick()
        {
            Device.OpenUri(new Uri(Common.TermsAndConditionsUrl));
        }
    }
}
