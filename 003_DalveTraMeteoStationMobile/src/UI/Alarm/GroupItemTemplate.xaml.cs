/*
 * Compiled XAML list cell whose mute button toggles IsMuted on the GroupItemModel it is bound to.
 */
#region

using DalveTra.MeteoStation.Mobile.Models.Alarm;

#endregion

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

[XamlCompilation( XamlCompilationOptions.Compile )]
public partial class GroupItemTemplate : ViewCell
{
    public GroupItemTemplate()
    {
        InitializeComponent();
    }

    #region Metodos

    #region Controls events

    private void btnMute_Clicked( object sender, EventArgs e )
    {
        var groupItemModel = BindingContext as GroupItemModel;
        // The "as" cast gives null when the cell is bound to any other type, so the click then
        // does nothing.
        if( groupItemModel != null )
            groupItemModel.IsMuted = !groupItemModel.IsMuted;
    }

    #endregion

    #endregion
}
