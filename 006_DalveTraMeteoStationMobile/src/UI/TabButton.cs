using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// A plain text tab of a TabBar: its CommandParameter names the tab that the bar's Command
    /// receives when it is tapped, and the selected tab shows its text in the Accent colour.
    /// </summary>
    public class TabButton : Button, ISelectableTabButton
    {
        public static readonly BindableProperty AccentProperty = BindableProperty.Create(nameof(Accent), typeof(Color), typeof(TabButton), null,
            propertyChanged: (b, o, n) => ((TabButton)b).UpdateSelection());
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabButton), false,
            propertyChanged: (b, o, n) => ((TabButton)b).UpdateSelection());

        public Color Accent { get => (Color)GetValue(AccentProperty); set => SetValue(AccentProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

        void UpdateSelection()
        {
            var accent = IsSelected ? Accent : null;
            if (accent != null)
            {
                TextColor = accent;
            }
            else
            {
                ClearValue(TextColorProperty);
            }
        }
    }
}
