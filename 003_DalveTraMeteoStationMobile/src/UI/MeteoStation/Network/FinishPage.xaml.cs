/*
 * Final network-setup step page whose two constructors share one initialization that loads the
 * XAML and shows the localized access-point-verified message.
 */
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Network
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishPage : StepView
    {
        public FinishPage()
        {
            InitializeComponentInternal();
        }

        /// <summary>
        /// Forwards the button flag to StepView together with true; the parameterless constructor
        /// uses StepView's default base constructor instead.
        /// </summary>
        public FinishPage(bool manuallyManageButtons) : base(manuallyManageButtons, true)
        {
            InitializeComponentInternal();
        }

        private void InitializeComponentInternal()
        {
            InitializeComponent();

            // Must run after InitializeComponent, which assigns lblFinish from the XAML.
            lblFinish.Text = Common.NetworkSetupAccessPointVerifyOk;
        }
    }
}
