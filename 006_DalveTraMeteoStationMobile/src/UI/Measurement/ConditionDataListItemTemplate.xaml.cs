/*
 * Code-behind for a list cell whose layout comes from its XAML, which is compiled at build time.
 */
using DalveTra.MeteoStation.Web.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConditionDataListItemTemplate : Xamarin.Forms.ViewCell
    {
        public ConditionDataListItemTemplate()
        {
            // Builds the cell's views from the XAML markup; without this call the cell shows no
            // content.
            InitializeComponent();
        }
    }
}
