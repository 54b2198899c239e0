/*
 * Label handler that lets users select label text. After the base hookup it makes the text view
 * selectable, focusable and long-clickable, so a long press can start a selection.
 */
using AndroidX.AppCompat.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.UI;

public class SelectableLabelHandler : LabelHandler
{
    public SelectableLabelHandler() : base(Mapper)
    {
    }

    public SelectableLabelHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
    {
    }

    protected override void ConnectHandler(AppCompatTextView platformView)
    {
        base.ConnectHandler(platformView);
        platformView.SetTextIsSelectable(true);
        platformView.Focusable = true;
        platformView.LongClickable = true;
    }
}
