/*
 * Wraps a recipient form of two text fields and three switches as plain properties, so callers
 * read and set the controls' state directly, and Rights turns the switch positions into one
 * combined GrantRight flag value.
 */
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.Grant;

public partial class RecipientInputPage : StepView
{
    /// <summary>
    /// Every property here reads and writes its XAML control directly, so values exist only once
    /// InitializeComponent has built the controls.
    /// </summary>
    public bool IsNameReadOnly
    {
        get => txtName.IsReadOnly;
        set => txtName.IsReadOnly = value;
    }

    public string Name
    {
        get => txtName.Text;
        set => txtName.Text = value;
    }

    public string Notes
    {
        get => txtNotes.Text;
        set => txtNotes.Text = value;
    }

    public bool Alarms
    {
        get => switchAlarms.IsToggled;
        set => switchAlarms.IsToggled = value;
    }

    public bool Export
    {
        get => switchExport.IsToggled;
        set => switchExport.IsToggled = value;
    }

    public bool ExactLocation
    {
        get => switchExactLocation.IsToggled;
        set => switchExactLocation.IsToggled = value;
    }

    /// <summary>
    /// If we know a recipient, this does not contain the ViewAllStations flag at all!
    /// </summary>
    public GrantRight Rights
    {
        get
        {
            // List is always added, so Rights is never None: all switches off gives List alone,
            // while Alarms and Export on gives List|Alarm|Export.
            var rights = GrantRight.None;
            rights |= GrantRight.List;
            if (Alarms) rights |= GrantRight.Alarm;
            if (Export) rights |= GrantRight.Export;
            if (ExactLocation) rights |= GrantRight.ExactLocation;
            return rights;
        }
    }

    public RecipientInputPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Passes the caller's flag and a fixed true to StepView, then builds the same controls as the
    /// parameterless constructor.
    /// </summary>
    public RecipientInputPage(bool manuallyManageButtons) : base(manuallyManageButtons, true)
    {
        InitializeComponent();
    }
}
