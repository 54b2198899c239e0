/*
 * Code-behind for a list cell whose layout comes from compiled XAML.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EventItemTemplate : ViewCell
{
    public EventItemTemplate()
    {
        InitializeComponent();
    }
}
