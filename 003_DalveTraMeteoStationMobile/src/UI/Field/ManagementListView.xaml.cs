/*
 * A MAUI ListView that exposes settable delete, show-item and show-group commands and loads its
 * XAML-defined content when constructed.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Field;

public partial class ManagementListView : Microsoft.Maui.Controls.ListView
{
    public Command DeleteItemCommand { get; set; }
    public Command ShowItemCommand { get; set; }
    public Command ShowGroupCommand { get; set; }

    /// <summary>
    /// The caching strategy goes to the base ListView constructor, so it is set before
    /// InitializeComponent applies the XAML.
    /// </summary>
    public ManagementListView() : base(App.ListViewElementCachingStrategy)
    {
        InitializeComponent();  
    }
}
