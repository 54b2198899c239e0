using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Web.Models.StaticResources;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StepPageLayout : Grid
{
}
