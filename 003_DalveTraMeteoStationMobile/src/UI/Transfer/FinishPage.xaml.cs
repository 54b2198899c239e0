/*
 * Shows the closing step of the ownership transfer wizard by filling a label with the completion
 * text and a formatted line naming the finish button. Both constructors run the same initializer,
 * so the label is set however the page is built.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.UI.Transfer
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishPage : StepView
    {
        public FinishPage()
        {
            InitializeComponentInternal();
        }

        public FinishPage(bool manuallyManageButtons) : base(manuallyManageButtons, true)
        {
            InitializeComponentInternal();
        }

        private void InitializeComponentInternal()
        {
            InitializeComponent();
            // The appended format string receives the localized caption of the finish button.
            lblFinish.Text = Common.OwnershipTransferComplete + Environment.NewLine +
                             string.Format(AppResources.OwnershipTransferCompleteAppend, Common.FinishButton);
        }
    }
}
