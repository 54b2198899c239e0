/*
 * Lets the user choose a label colour for the bound OutputModel from a fixed swatch palette. The
 * constructor adds one tappable ColorItem per theme colour. A binding-context change selects the
 * swatch matching the model's LabelColor, and a tap writes that swatch's colour back and moves the
 * selection to it.
 */
using DalveTra.MeteoStation.Mobile.Models.Remote;

namespace DalveTra.MeteoStation.Mobile.UI.Remote;

public partial class EditItemPage : CommonContentPage
{
    /// <summary>
    /// Resolved from application resources on first use of the class, so each key must exist and
    /// hold a Color or the cast throws.
    /// </summary>
    private static readonly Color[] Colors =
    [
        (Color)Application.Current!.Resources["colorBright"],
        (Color)Application.Current!.Resources["colorAttentionCritical"],
        (Color)Application.Current!.Resources["colorAir"],
        (Color)Application.Current!.Resources["colorAttentionWarning"],
        (Color)Application.Current!.Resources["colorRain"],
        (Color)Application.Current!.Resources["colorViolet"],
        (Color)Application.Current!.Resources["colorSoil"],
        (Color)Application.Current!.Resources["colorMedium"]
    ];

    public EditItemPage()
    {
        InitializeComponent();

        foreach (var c in Colors)
        {
            ColorItem box = new ColorItem
            {
                HeightRequest = 32, WidthRequest = 32, Color = c
            };
            box.Tapped += Box_Tapped;

            palette.Add(box);
        }
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        var itemModel = BindingContext as OutputModel;
        // Matches by RGBA hex, so a colour equal in value to a swatch selects it.
        foreach (ColorItem box in palette)
            box.IsSelected = box.Color?.ToRgbaHex() == itemModel!.LabelColor?.ToRgbaHex();
    }

    private void Box_Tapped(object? sender, EventArgs e)
    {
        var itemModel = BindingContext as OutputModel;
        var box = sender as ColorItem;
        if (box != null)
            itemModel!.LabelColor = box.Color;
        // Deselects every other swatch, leaving at most one selected.
        foreach (ColorItem cBox in palette) cBox.IsSelected = cBox == box;
    }

    private void btnDone_Clicked(object? sender, EventArgs e) => SendBackButtonPressed();
}
