/*
 * Shows a device's list of remote-control outputs, lets each be edited in a modal page, and on
 * save sends the whole list through RemoteControlService and reloads it from the reply.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.RemoteControl;
using System.Collections;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.UI.Remote;

public partial class EditListPage : CommonContentPage
{

    public int DeviceID { get; set; }
    private IEnumerable items;
    public IEnumerable Items
    {
        get => items;
        set
        {
            items = value;
            // Every assignment rebinds the list view, so replacing Items after a save refreshes
            // the display.
            listView.ItemsSource = items;
        }
    }

    public event EventHandler Saved;

    public EditListPage()
    {
        InitializeComponent();
    }

    private async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        EditItemPage page = new();
        // The editor is bound to the tapped object itself, not a copy.
        page.BindingContext = e.Item;
        await Navigation.PushModalAsync(page);
    }

    private async void btnSave_Clicked(object sender, EventArgs e)
    {
        container.IsActivityRunning = true;
        try
        {

            using (RemoteControlService service = new(TokenServiceHelper.SessionToken))
            {
                // Items must hold Models.Remote.OutputModel instances, and conversion is deferred
                // until Edit enumerates the sequence.
                IEnumerable<OutputModel> model = (items as IEnumerable<Models.Remote.OutputModel>).Select(x => x.ToModel());
                var output = await service.Edit(DeviceID, model);
                // A null reply keeps the old list and skips Saved, yet the page still closes.
                if (output != null)
                {
                    Items = output.Select(x => new Models.Remote.OutputModel(x));

                    Saved?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        finally
        {
            // Clearing the indicator here also covers a throwing Edit, which then skips the
            // navigation below.
            container.IsActivityRunning = false;
        }
        await Navigation.TPopAsync();
    }
}
