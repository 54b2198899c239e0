/*
 * Footer for an alarm group that turns its three button clicks into Activate, Deactivate and Reset
 * events, passing itself as sender. A click does nothing when no handler is attached.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

public partial class GroupItemFooter : VerticalStackLayout
{
    public GroupItemFooter()
	{
		InitializeComponent();
	}
	public event EventHandler Activate;
    public event EventHandler Deactivate;
    public event EventHandler Reset;
    private void btnActivate_Clicked(object sender, EventArgs e)
	{
		Activate?.Invoke(this, EventArgs.Empty);
	}
    private void btnDeactivate_Clicked(object sender, EventArgs e)
    {
        Deactivate?.Invoke(this, EventArgs.Empty);
    }
    private void btnReset_Clicked(object sender, EventArgs e)
    {
        Reset?.Invoke(this, EventArgs.Empty);
    }
}
