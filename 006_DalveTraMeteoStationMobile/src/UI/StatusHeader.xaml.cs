/*
 * Shows a status message in a header overlay, driven by a bound StatusModel. When the binding
 * context changes, it chooses a title and subtitle from the model's success and expiry flags and
 * the network state, then calls Blink. Blink fades the background and label in, and after five
 * seconds fades them out on the main thread. BlinkTemporary shows other text for seven seconds,
 * then restores the text that was there before the first of any overlapping temporary calls.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StatusHeader : AbsoluteLayout
	{
		#region Properties

		/// <summary>
		/// Null when the binding context is not a StatusModel; OnBindingContextChanged then leaves
		/// the text as it is.
		/// </summary>
		public StatusModel Model => BindingContext as StatusModel;

		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(StatusHeader), null, BindingMode.OneWay);
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(StatusHeader), null, BindingMode.OneWay);
		public string SubTitle
		{
			get { return (string)GetValue(SubTitleProperty); }
			set { SetValue(SubTitleProperty, value); }
		}

		public Command TapCommand { get; }

		#endregion


		#region Constructors

		public StatusHeader()
		{
			TapCommand = new Command(Blink);

			InitializeComponent();
		}

		#endregion

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if(Model != null)
			{
				if(Model.Success)
				{
					if(Model.IsExpired)
					{
						// For example, "A" and "B" joined by a newline give Title "A" plus a
						// newline and SubTitle "B"; text with no newline leaves SubTitle null.
						var split = Model.LastUpdateText.Split(Environment.NewLine);

						Title = split.FirstOrDefault() + Environment.NewLine;
						SubTitle = split.Skip(1).FirstOrDefault();

						Blink();
					}
					else
					{
						// Fresh data clears both texts, and no blink is started.
						Title = SubTitle = null;
					}
				}
				else
				{
					//Quiet message...
					if(Connectivity.NetworkAccess == NetworkAccess.Internet)
					{
						Title = AppResources.UnexpectedErrorAPI_GiveUp;
						SubTitle = null;
					}
					else
					{
						Title = null;
						SubTitle = AppResources.CommunicationErrorAPI;
					}

					Blink();
				}
			}
		}

		#region Features

		bool isShown;
		int pendingTemporaryCount;
		string originalTitle, originalSubTitle;

		private void Blink()
        {
			// Does nothing while a message is shown or when both texts are blank, so repeated
			// calls never restart the five-second timer.
			if(!isShown)
			{
				if(!string.IsNullOrWhiteSpace(Title) || !string.IsNullOrWhiteSpace(SubTitle))
				{
					isShown = true;
					background.FadeIn(duration: 250);
					label.FadeIn(duration: 500);

					ETask.Run(async () =>
					{
						await Task.Delay(5000);

						// Posted to the main thread so the view changes happen there.
						Device.BeginInvokeOnMainThread(() =>
						{
							isShown = false;
							label.FadeOut();
							background.FadeOut(duration: 750);
						});
					});
				}
			}
		}

		public void BlinkTemporary(string title, string subTitle = null)
        {
			// Only the first of overlapping calls saves the text, so every call restores the text
			// from before any temporary message.
			if(pendingTemporaryCount++ == 0)
			{
				originalTitle = Title;
				originalSubTitle = SubTitle;
			}

			var previousTitle = originalTitle;
			var previousSubTitle = originalSubTitle;

			Title = title;
			SubTitle = subTitle;

			Blink();

			ETask.Run(async () =>
			{
				await Task.Delay(7000);

				Device.BeginInvokeOnMainThread(() =>
				{
					pendingTemporaryCount--;

					// Restores only if nothing newer replaced this call's text: after "A" then
					// "B", A's timer leaves "B" showing, and B's timer restores the saved text.
					if(Title == title)
						Title = previousTitle;
					if(SubTitle == subTitle)
						SubTitle = previousSubTitle;
				});
			});
		}

		#endregion
	}
}
