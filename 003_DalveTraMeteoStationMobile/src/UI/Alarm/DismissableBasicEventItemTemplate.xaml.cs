/*
 * Supplies the code-behind for a MAUI ViewCell whose content is declared in XAML, which the
 * attribute has compiled at build time.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{

    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class DismissableBasicEventItemTemplate : global::Microsoft.Maui.Controls.ViewCell
    {

        public DismissableBasicEventItemTemplate()
        {
            // Builds the XAML-declared view tree for this cell; without this call the cell would
            // have no content.
            InitializeComponent();
        }
    }
}
