/*
 * Customizes the Material button behind a MAUI button: the base handler creates it, then the code
 * removes its press animation and centers its text.
 */
using Android.OS;
using Android.Views;
using DalveTra.MeteoStation.Mobile.UI;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Google.Android.Material.Button;

namespace DalveTra.MeteoStation.Mobile.Droid.UI;

public class CustomButtonHandler : ButtonHandler
{
    public CustomButtonHandler() : base(Mapper)
    {
    }

    public CustomButtonHandler(IPropertyMapper mapper, CommandMapper? commandMapper = null) : base(mapper, commandMapper)
    {
    }

    protected override MaterialButton CreatePlatformView()
    {
        var button = base.CreatePlatformView();

        // A null animator removes the elevation and shadow changes that run on press.
        button.StateListAnimator = null;
        button.Gravity = GravityFlags.Center;
        // Gravity alignment makes the text follow the centered Gravity set above, not a separate
        // view-level alignment.
        button.TextAlignment = Android.Views.TextAlignment.Gravity;
        return button;
    }
}
