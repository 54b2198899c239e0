/*
 * A dismissible card view showing a title and text: tapping the card raises Tapped, tapping the
 * cross fades it out and then raises Dismissed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DalveTra.MeteoStation.Mobile.Extensions;

namespace  DalveTra.MeteoStation.Mobile.UI.MeteoStation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardMessageView : ContentView
    {
		public event EventHandler Dismissed;
		public event EventHandler Tapped;

		public static BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CardMessageView));
		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CardMessageView));
		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		public CardMessageView()
        {
			InitializeComponent();

			// Each sink element from the XAML gets its own recognizer, so card and cross taps are
			// handled separately.
			var cardTap = new TapGestureRecognizer();
			cardTap.Tapped += Card_Tap;
			cardTapSink.GestureRecognizers.Add(cardTap);

			var crossTap = new TapGestureRecognizer();
			crossTap.Tapped += CardCross_Tap;
			crossTapSink.GestureRecognizers.Add(crossTap);
		}

        private async void CardCross_Tap(object sender, EventArgs e)
        {
			await Hide(true);
        }

        private void Card_Tap(object sender, EventArgs e)
        {
			Tapped?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
		{
			// Captured before IsVisible changes, so FadeIn's last argument is true only when the
			// card was hidden.
			var preAppear = this.IsVisible;

			IsVisible = true;
			this.FadeIn(false, 16, 250, !preAppear);
		}

		public async Task Hide(bool dismissed = false)
		{
			var t = 250u;
			// One value sets both the fade and the delay, so IsVisible is cleared only after that
			// wait.
			this.FadeOut(false, 16, t, true);

			await Task.Delay((int)t);

			IsVisible = false;
			// Only the cross tap passes true; other callers hide without raising Dismissed.
			if (dismissed)
			{
				Dismissed?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
