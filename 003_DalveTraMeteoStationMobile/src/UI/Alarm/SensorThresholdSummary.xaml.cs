/*
 * Code-behind for a compiled XAML view deriving from SummaryList.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorThresholdSummary : SummaryList
    {
        public SensorThresholdSummary()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
