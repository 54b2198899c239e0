/*
 * Lets the user edit a daily schedule of times on a circular marker slider and writes the result
 * back to the bound model. When the binding context is a ScheduleListModel<TimeSpan>, its entries
 * are loaded into the slider as markers. Tapping Done or pressing back reads the markers back and
 * replaces the model's Items. Size changes switch the flex layout between portrait and landscape
 * and rescale the slider and its day and night labels.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.UI.Map;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Color = Microsoft.Maui.Graphics.Color;
using static System.Math;
using static Microsoft.Maui.Controls.FlexLayout;
using static DalveTra.MeteoStation.Mobile.Models.Alarm.ScheduleListModelHelper;
using static DalveTra.MeteoStation.Mobile.Extensions.EColor;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DailyScheduleEditPage : CommonContentPage
{
    public DailyScheduleEditPage()
    {
        InitializeComponent();
        // Runs after InitializeComponent because it sets properties on the slider that
        // InitializeComponent creates.
        InitializeSlider();
    }

    private void btnDone_Clicked(object sender, EventArgs e)
    {
        // Done goes through the back-button path so that the save in OnBackButtonPressed runs for
        // both.
        SendBackButtonPressed();
    }

    protected override bool OnBackButtonPressed()
    {
        if (BindingContext is ScheduleListModel<TimeSpan> timespanModel)
        {
            // Markers are sorted by key before CreateDaily, so Items are rebuilt in key order
            // whatever order the slider returns them in; any other binding context type saves
            // nothing.
            timespanModel.Items = CreateDaily(slider.GetMarkers().OrderBy(x => x.Key)).Items;
        }
        return base.OnBackButtonPressed();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (BindingContext is ScheduleListModel<TimeSpan> timespanModel)
        {
            slider.SetMarkers(timespanModel.ToDictionary());
        }
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        // Non-positive sizes are skipped because they give no room to size the slider against.
        if (width > 0 && height > 0)
        {
            double sliderRequest;
            // Portrait example: 400x800 with a title 100 high and a button 60 high gives Min(400,
            // 640) = 400. Landscape example: 800x400 gives Min(400, 400) = 400.
            if (width < height)
            {
                flex.Wrap = FlexWrap.NoWrap;
                SetGrow(gridSlider, 1f);
                SetOrder(gridTitle, 0);
                SetOrder(gridSlider, 1);
                SetOrder(containerButton, 2);
                sliderRequest = Min(width, height - gridTitle.Height - btnDone.Height);
            }
            else
            {
                flex.Wrap = FlexWrap.Wrap;
                SetGrow(gridSlider, 0f);
                SetOrder(gridTitle, 1);
                SetOrder(gridSlider, 0);
                SetOrder(containerButton, 2);
                sliderRequest = Min(width / 2, height);
            }
            slider.HeightRequest = sliderRequest;
            slider.WidthRequest = sliderRequest;

            // Splits the slider grid into two equal rows, each half the slider's side.
            gridSlider.RowDefinitions[0].Height = slider.HeightRequest / 2;
            gridSlider.RowDefinitions[1].Height = slider.HeightRequest / 2;

            SizeTexts(slider.GetInnerDiameter(sliderRequest, sliderRequest));
        }
    }

    private void SizeTexts(double containerLesserSize)
    {
        // Example: "Day" and "Night" give Floor(8/2)+2 = 6; an inner diameter of 240 gives a font
        // of Floor(240/7.98) = 30, a spacing of 36 and a margin of Floor(180/6) = 30.
        double textMul = Floor((labelDayText.Text.Length + labelNightText.Text.Length) / 2d) + 2;
        double fontSize = Floor(containerLesserSize / (textMul * 1.33));

        labelDayIcon.FontSize = fontSize;
        labelDayText.FontSize = fontSize;
        labelNightIcon.FontSize = fontSize;
        labelNightText.FontSize = fontSize;

        double stackSpacing = Floor(fontSize * 1.2);
        double stackMargin = Floor((containerLesserSize - 2 * fontSize) / 6);

        stackDay.Spacing = stackSpacing;
        // The day stack takes the margin below it and the night stack takes it above, so the
        // margins mirror each other.
        stackDay.Margin = new Thickness(0, 0, 0, stackMargin);

        stackNight.Spacing = stackSpacing;
        stackNight.Margin = new Thickness(0, stackMargin, 0, 0);
    }

    private void InitializeSlider()
    {
        slider.Density = DependencyService.Get<IDeviceInfoService>().ScreenDensity;
        Color goodColor = (Color)Application.Current!.Resources["colorAttentionGood"];
        Color warningColor = (Color)Application.Current!.Resources["colorAttentionWarning"];
        Color criticalColor = (Color)Application.Current!.Resources["colorAttentionCritical"];
        Color strokeAndTextColor = (Color)Application.Current.Resources["colorBright"];

        slider.RegularColor = goodColor.ToSkia();
        slider.WarningColor = warningColor.ToSkia();
        slider.CriticalColor = criticalColor.ToSkia();

        slider.StrokeColor = strokeAndTextColor.ToSkia();
        slider.FontColor = strokeAndTextColor.ToSkia();
        slider.Typeface = OverlayStyle.DefaultTypeface;
        slider.TypefaceBold = OverlayStyle.DefaultTypefaceBold;
    }

    private void btnTimeEdit_Clicked(object sender, EventArgs e)
    {
        timePicker.InvokePicker();
    }
}
