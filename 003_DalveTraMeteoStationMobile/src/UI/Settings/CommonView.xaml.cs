/*
 * Lets the user pick a seeding date and an end-of-last-growing-season date within a window around
 * today, and writes each picked date back into a CommonSettingsModel. A command forwards to an
 * assignable delegate for editing thresholds.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.UI.Settings;

public partial class CommonView : VerticalStackLayout
{
    private TextEntry dateEntry;
    CommonSettingsModel commonSettings;

    public Command EditThresholdsCommand { get; }
    public Action EditThresholdsDelegate { get; set; }

    private FieldDetailsModel model = new FieldDetailsModel();

    public CommonView()
    {
        // The delegate is read when the command runs, so it can be assigned after construction; if
        // it is null, the command does nothing.
        EditThresholdsCommand = new Command(() => {
            EditThresholdsDelegate?.Invoke();
        });
        InitializeComponent();

        // The pickers allow dates from one year back to eighteen months ahead, fixed when the view
        // is built.
        var minimum = DateTime.Now.AddYears(-1);
        var maximum = DateTime.Now.AddMonths(18);
        txtSeeding.MinimumDate = minimum;
        txtSeeding.MaximumDate = maximum;
        txtEndOfLastGrowingSeason.MinimumDate = minimum;
        txtEndOfLastGrowingSeason.MaximumDate = maximum;
    }

    public CommonView(CommonSettingsModel commonSettings) : this()
    {
        this.commonSettings = commonSettings;
        // .Date strips the time of day before the value is shown.
        txtSeeding.Date = commonSettings.SeedingDate.Date;
        txtEndOfLastGrowingSeason.Date = commonSettings.EndOfLastGrowingSeasonDate.Date;
    }

    protected void txtSeeding_DateSelected(System.Object sender, System.Nullable<DateTime> e)
    {
        // With the parameterless constructor, commonSettings stays null, so picked dates are
        // ignored.
        if (e != null && commonSettings != null)
            commonSettings.SeedingDate = e.Value;
    }

    protected void txtEndOfLastGrowingSeason_DateSelected(System.Object sender, System.Nullable<DateTime> e)
    {
        if (e != null && commonSettings != null)
            commonSettings.EndOfLastGrowingSeasonDate = e.Value;
    }
}
