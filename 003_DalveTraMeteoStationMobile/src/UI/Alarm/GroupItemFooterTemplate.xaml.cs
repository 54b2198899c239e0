/*
 * List cell for a group footer whose integer DeviceID is a bindable property that a template
 * binding can set.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

public partial class GroupItemFooterTemplate : ViewCell
{
    public static BindableProperty DeviceIDProperty =
        BindableProperty.Create(nameof(DeviceID), typeof(int), typeof(GroupItemFooterTemplate));

    public GroupItemFooterTemplate()
    {
        InitializeComponent();
    }

    private async void btnReset_Clicked(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Reads 0 until a value is set.
    /// </summary>
    public int DeviceID
    {
        get => (int)GetValue(DeviceIDProperty);
        set => SetValue(DeviceIDProperty, value);
    }
}
