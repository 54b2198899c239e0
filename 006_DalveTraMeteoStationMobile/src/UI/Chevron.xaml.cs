using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]       
    public partial class Chevron : Image
    {
        /// <summary>
        /// Size, alignment and image come from the XAML. This only loads it.
        /// </summary>
        public Chevron()
        {
            InitializeComponent();
        }
    }
}
