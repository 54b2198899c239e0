/*
 * Confirmation step page that exposes two bindable properties, a label text and grouped event
 * hints, and reads a security code from its text box, whose paste filter is set once the page is
 * built.
 */
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace DalveTra.MeteoStation.Mobile.UI.Account;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConfirmPage : StepView
{
    /// <summary>
    /// Defaults to null, so the label has no text until a binding or caller sets it.
    /// </summary>
    public static BindableProperty LabelTextProperty = BindableProperty.Create(
        propertyName: "LabelText",
        returnType: typeof(string),
        declaringType: typeof(ConfirmPage),
        defaultValue: default(string));
    public string? LabelText
    {
        get
        {
            return (string?)(base.GetValue(LabelTextProperty));
        }
        set
        {
            base.SetValue(LabelTextProperty, value);
        }
    }

    /// <summary>
    /// Defaults to null rather than an empty collection, so readers of Hints must allow for null.
    /// </summary>
    public static BindableProperty HintsProperty = BindableProperty.Create(
    propertyName: "Hints",
    returnType: typeof(ObservableCollection<Grouping<string, BasicEvent>>),
    declaringType: typeof(ConfirmPage),
    defaultValue: default(ObservableCollection<Grouping<string, BasicEvent>>));
    public ObservableCollection<Grouping<string, BasicEvent>>? Hints
    {
        get
        {
            return (ObservableCollection<Grouping<string, BasicEvent>>?)(base.GetValue(HintsProperty));
        }
        set
        {
            base.SetValue(HintsProperty, value);
        }
    }

    /// <summary>
    /// Unanchored and case-sensitive, so any run of 6 to 8 lowercase letters or digits matches,
    /// such as "ab12cd" inside "code: ab12cd".
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex pasteFilter = new System.Text.RegularExpressions.Regex("[0-9a-z]{6,8}");
    /// <summary>
    /// Read from the text box on each access, not stored.
    /// </summary>
    public string? SecurityCode => this.txtSecurityCode.Text;
    public ConfirmPage()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which creates txtSecurityCode.
        this.txtSecurityCode.FilterPasteRegex = pasteFilter;
    }
}
