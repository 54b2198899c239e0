namespace DalveTra.MeteoStation.Mobile.UI;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("UI\\StepPageLayout.xaml")]
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class StepPageLayout : global::Microsoft.Maui.Controls.Grid
{
}
