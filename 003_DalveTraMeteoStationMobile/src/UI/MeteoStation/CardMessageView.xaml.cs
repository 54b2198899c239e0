/*
 * Shows a dismissible message card with a title and formatted text that fades in and out. A tap on
 * the card body raises Tapped. A tap on the cross fades the card out, hides it, then raises
 * Dismissed. Show and Hide switch IsVisible around the fade helpers.
 */
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CardMessageView
{
    public static BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(CardMessageView), default(string));
    public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(FormattedString), typeof(CardMessageView), default(FormattedString));

    public event EventHandler Dismissed;

    public event EventHandler Tapped;

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public FormattedString Text
    {
        get => (FormattedString)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public CardMessageView()
	{
		InitializeComponent();

        // The gestures attach to sink elements created by InitializeComponent, so these lines must
        // run after it.
        var cardTapGesture = new TapGestureRecognizer();
        cardTapGesture.Tapped += Card_Tap;
        cardTapSink.GestureRecognizers.Add(cardTapGesture);

        var crossTapGesture = new TapGestureRecognizer();
        crossTapGesture.Tapped += CardCross_Tap;
        crossTapSink.GestureRecognizers.Add(crossTapGesture);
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
        // The earlier visibility goes to FadeIn, which separates showing a hidden card from a
        // repeat call on a visible one.
        var wasVisible = IsVisible;
        IsVisible = true;
        this.FadeIn(false, 16u, 250u, !wasVisible);
    }

    public async Task Hide(bool dismissed = false)
    {
        var duration = 250u;
        this.FadeOut(false, 16u, duration, true);
        // Waiting the same 250 ms as the fade keeps the card visible until the animation finishes.
        await Task.Delay((int)duration);
        IsVisible = false;

        // The cross tap passes true, so calling Hide() with the default never raises Dismissed.
        if(dismissed)
            Dismissed?.Invoke(this, EventArgs.Empty);
    }
}
