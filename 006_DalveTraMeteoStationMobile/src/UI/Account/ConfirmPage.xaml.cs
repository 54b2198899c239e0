/*
 * Confirmation step page that exposes a bindable label text and reads the security code from the
 * txtSecurityCode entry, whose paste filter is set at construction.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ConfirmPage : StepPage
  {
    public static BindableProperty LabelTextProperty = BindableProperty.Create("LabelText", typeof(string), typeof(RegisterPage), default(string), BindingMode.OneWay, null, null, null, null, null);
    public string LabelText
    {
      get { return (string)GetValue(LabelTextProperty); }
      set { SetValue(LabelTextProperty, value); }
    }

    public string SecurityCode
    {
      // Not cached; each read returns the entry's current text.
      get { return txtSecurityCode.Text; }    
    }

    public ConfirmPage()
    {
      InitializeComponent();
      txtSecurityCode.FilterPasteRegex = pasteFilter;
    }

    /// <summary>
    /// Unanchored, so any text containing six or more consecutive digits matches, e.g. "code
    /// 1234567" matches on "1234567".
    /// </summary>
    static readonly Regex pasteFilter = new Regex("[0-9]{6,8}");
  }
}
