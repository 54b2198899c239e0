/*
 * A card control that raises Tapped when its body sink is tapped, and fades out then raises
 * Dismissed when its cross sink is tapped; Show and Hide pair IsVisible with fade animations.
 */
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CardView
{
    public event EventHandler Dismissed;
    public event EventHandler Tapped;

    public CardView()
    {
        InitializeComponent();

        TapGestureRecognizer cardTapGesture = new TapGestureRecognizer();
        cardTapGesture.Tapped += Card_Tap;
        cardTapSink.GestureRecognizers.Add(cardTapGesture);

        TapGestureRecognizer crossTapGesture = new TapGestureRecognizer();
        crossTapGesture.Tapped += CardCross_Tap;
        crossTapSink.GestureRecognizers.Add(crossTapGesture);
    }

    /// <summary>
    /// Dismissed is raised only after Hide completes, so handlers see the card already invisible.
    /// </summary>
    async void CardCross_Tap(object sender, EventArgs e)
    {
        await Hide();

        Dismissed?.Invoke(this, EventArgs.Empty);
    }

    void Card_Tap(object sender, EventArgs e)
    {
        Tapped?.Invoke(this, EventArgs.Empty);
    }

    public void Show()
    {
        // The earlier visibility is read before IsVisible changes and is passed to FadeIn.
        var wasVisible = IsVisible;
        IsVisible = true;
        this.FadeIn(false, 16u, 250u, !wasVisible, null, 1d);
    }

    public async Task Hide()
    {
        var duration = 250u;
        this.FadeOut(false, 16u, duration, true, null, null);
        // FadeOut is not awaited, so this delay reuses the 250 ms duration before IsVisible turns
        // false.
        await Task.Delay((int)duration);
        IsVisible = false;
    }
}
