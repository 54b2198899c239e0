/*
 * Login step page with no code-behind logic; construction only loads its compiled XAML through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using System.Reactive.Linq;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class LoginPage : StepPage
  {
    public LoginPage()
    {
      InitializeComponent();
    }

  }
}
