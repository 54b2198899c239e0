/*
 * Code-behind for a list cell whose XAML layout is compiled at build time.
 */
#nullable disable
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class AlarmStateItemTemplate : ViewCell
  {
    public AlarmStateItemTemplate()
    {
      // Builds the views declared in the paired XAML, so they exist only after this call.
      InitializeComponent();
    }
  }
}
