using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionManualView : TaskProgressLayout
    {
        public CollectionManualView()
        {           
            this.InitializeComponent();
        }

        /// <summary>
        /// Lets the owning screen put keyboard focus on the reading box.
        /// </summary>
        public void FocusInput() => this.txtEntry.Focus();
    }
}
