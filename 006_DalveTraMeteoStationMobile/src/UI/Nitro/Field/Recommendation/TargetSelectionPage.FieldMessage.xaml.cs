/*
 * Builds a nitrogen recommendation step page whose message names the session's current field, and
 * handles selection changes.
 */
using DalveTra.MeteoStation.Mobile.UI.Nitro;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Field.Recommendation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetSelectionPage : StepPage
    {
        public TargetSelectionPage()
        {
            InitializeComponent();
            // The field is read once at construction, so the session must already hold a current
            // field; a null CurrentField throws here, and a later change does not update the
            // message.
            Message = "Nitrogen Need for Field " + CurrentSessionContext.CurrentField.Name;
        }
        private void ddlFertilizer_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            var t = e.SelectedItem;
        }
    }
}
