/*
 * Message card with two tap areas: tapping the body raises Tapped, while tapping the cross first
 * hides the card and then raises Dismissed. Show and Hide switch IsVisible around the fade
 * helpers, and Hide waits before collapsing the view.
 */
using System;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardMessageView : Microsoft.Maui.Controls.ContentView
    {
        public event EventHandler Dismissed;
        public event EventHandler Tapped;

        public CardMessageView()
        {
            InitializeComponent();

            // InitializeComponent must run first so that cardTapSink and crossTapSink exist to
            // receive these recognizers.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Card_Tap;
            cardTapSink.GestureRecognizers.Add(tapGestureRecognizer);

            var tapGestureRecognizerCross = new TapGestureRecognizer();
            tapGestureRecognizerCross.Tapped += CardCross_Tap;
            crossTapSink.GestureRecognizers.Add(tapGestureRecognizerCross);
        }

        private async void CardCross_Tap(object sender, EventArgs e)
        {
            await Hide();
            // Raised only after Hide finishes, so listeners find the card already invisible.
            Dismissed?.Invoke(this, EventArgs.Empty);
        }

        private void Card_Tap(object sender, EventArgs e)
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            // Captured before IsVisible is set, so FadeIn is told whether the card was already
            // showing.
            bool wasVisible = this.IsVisible;

            this.IsVisible = true;
            this.FadeIn(false, 16, 250, !wasVisible, null, 1d);
        }

        public async Task Hide()
        {
            uint visibilityTimeout = 250;
            this.FadeOut(false, 16, visibilityTimeout, true, null);

            // FadeOut is not awaited, so this waits the same 250 ms handed to it before collapsing
            // the view.
            await Task.Delay((int)visibilityTimeout);

            this.IsVisible = false;
        }
    }
}
