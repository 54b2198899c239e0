/*
 * Shows a page with OK and Cancel buttons that both close it. OK also raises the OK event once
 * closing has finished. Close picks between popping a modal page and the TPopAsync extension.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualEntryPage : CommonContentPage
    {
        public event EventHandler OK;

        public ManualEntryPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await Close();
        }

        private async void btnOk_Clicked(object sender, EventArgs e)
        {
            await Close();
            // Subscribers are notified only after the await, when the page has already been
            // removed.
            this.OK?.Invoke(this, EventArgs.Empty);
        }

        public async Task Close()
        {
            // Any page on the modal stack means this page was shown modally, so a modal pop is
            // used.
            if (this.Navigation.ModalStack.Any())
                await this.Navigation.PopModalAsync();
            else
                await this.Navigation.TPopAsync();
        }
    }
}
