/*
 * A step page whose constructor passes two true flags to the StepPage base, then loads its
 * compiled XAML layout.
 */
using DalveTra.MeteoStation.Web.Models;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Field.Recommendation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetYieldPage : StepPage
    {
        public TargetYieldPage() : base(true, true)
        {
            // Builds the controls declared in the page's XAML; named elements stay unset until
            // this call runs.
            InitializeComponent();
        }
    }
}
