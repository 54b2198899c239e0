/*
 * Shows a card that raises Tapped when its tap sink is tapped, and hides itself and raises
 * Dismissed when its cross sink is tapped. Show sets IsVisible before calling FadeIn; Hide calls
 * FadeOut, waits for its length, then clears IsVisible.
 */
using System;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

using System.Threading.Tasks;

using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardView : ContentView
    {
        public event EventHandler Dismissed;
        public event EventHandler Tapped;

        public CardView()
        {
            InitializeComponent();

            // Card tap
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += this.Card_Tap;
            // The sinks are the XAML-named elements, so InitializeComponent has to run before they
            // get recognizers.
            this.cardTapSink.GestureRecognizers.Add(tapGestureRecognizer);

            // Card cross tap
            var tapGestureRecognizerCross = new TapGestureRecognizer();
            tapGestureRecognizerCross.Tapped += this.CardCross_Tap;
            this.crossTapSink.GestureRecognizers.Add(tapGestureRecognizerCross);
        }

        private async void CardCross_Tap(object sender, EventArgs e)
        {
            await Hide(true);
        }

        private void Card_Tap(object sender, EventArgs e)
        {
            if (Tapped != null)
            {
                Tapped(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            // Slide is requested only when the card was hidden, so calling Show on a visible card
            // does not slide it in again.
            var wasHidden = !IsVisible;

            IsVisible = true;
            this.FadeIn(onlyBackground: false, rate: 16, length: 250, slide: wasHidden, targetVisibility: 1);
        }

        public async Task Hide(bool dismissed = false)
        {
            uint fadeTimeInMilliseconds = 250;

            this.FadeOut(onlyBackground: false, rate: 16, length: fadeTimeInMilliseconds, slide: true);

            // Waits the same 250 ms as the FadeOut length; clearing IsVisible earlier would cut
            // the animation short.
            await Task.Delay((int)fadeTimeInMilliseconds);
            IsVisible = false;

            // Only the cross tap passes true, so calling Hide() from code raises no Dismissed.
            if (dismissed)
            {
                if (Dismissed != null)
                {
                    Dismissed(this, EventArgs.Empty);
                }
            }
        }
    }
}
