using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Field.Import
{
    /// <summary>
    /// Import File Input Page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileInputPage : StepPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileInputPage"/> class.
        /// </summary>
        public FileInputPage()
            : base(true, true)
        {
            // Loads the XAML, where AllowNext is false and the bound IsBusy shows the activity
            // indicator and disables input and the browse button.
            InitializeComponent();
        }
    }
}
