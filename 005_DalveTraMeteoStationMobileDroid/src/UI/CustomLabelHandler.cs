/*
 * Creates the text view behind MAUI labels through the base handler. On API 23 and newer it then
 * switches line breaking to the simple strategy with normal hyphenation, so long words can split
 * at line ends.
 */
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using DalveTra.MeteoStation.Mobile.UI;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using WebView = Android.Webkit.WebView;

namespace DalveTra.MeteoStation.Mobile.Droid.UI;

public class CustomLabelHandler : LabelHandler
{
    public CustomLabelHandler() : base(Mapper)
    {
    }

    public CustomLabelHandler(IPropertyMapper mapper, CommandMapper? commandMapper = null) : base(mapper, commandMapper)
    {
    }

    protected override AppCompatTextView CreatePlatformView()
    {
        var labelHyphenation = base.CreatePlatformView();
        // BreakStrategy and HyphenationFrequency exist only from API 23, so older devices keep
        // their default wrapping.
        if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
        {
            labelHyphenation.BreakStrategy = BreakStrategy.Simple;
            labelHyphenation.HyphenationFrequency = HyphenationFrequency.Normal;
        }

        return labelHyphenation;
    }
}
