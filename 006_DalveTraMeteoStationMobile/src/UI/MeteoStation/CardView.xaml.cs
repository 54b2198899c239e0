/*
 * Shows a tappable card: a tap on the card area raises Tapped, while a tap on the cross runs the
 * fade-out in Hide and then raises Dismissed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardView : ContentView
    {
        public CardView()
        {
            InitializeComponent();

            var cardTap = new TapGestureRecognizer();
            cardTap.Tapped += Card_Tap;
            this.cardTapSink.GestureRecognizers.Add(cardTap);

            var crossTap = new TapGestureRecognizer();
            crossTap.Tapped += CardCross_Tap;
            this.crossTapSink.GestureRecognizers.Add(crossTap);
        }

        private async void CardCross_Tap(object sender, EventArgs e)
        {
            // Dismissed follows the awaited Hide, so handlers see the card already hidden.
            await Hide();
            Dismissed?.Invoke(this, EventArgs.Empty);
        }

        private void Card_Tap(object sender, EventArgs e)
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Dismissed;

        public event EventHandler Tapped;

        public void Show()
        {
            // Captured before IsVisible is set, so restoreOpacity is true only when the card
            // started hidden.
            var wasVisible = IsVisible;
            IsVisible = true;
            this.FadeIn(fade: false, delayMs: 16, toOpacity: 1, durationMs: 250, restoreOpacity: !wasVisible);
        }

        public async Task Hide()
        {
            uint fadeMs = 250;
            this.FadeOut(fade: false, delayMs: 16, durationMs: fadeMs, restoreOpacity: true);
            // FadeOut is not awaited, so this equal 250 ms delay lets the fade play before the
            // card is hidden.
            await Task.Delay((int)fadeMs);
            IsVisible = false;
        }
    }
}
