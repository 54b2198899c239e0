/*
 * A XAML-compiled Grid whose only state of its own is a bindable Text string. Its layout is built
 * from XAML by InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI 
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Badge : Grid
    {
        #region Dependency Properties

        /// <summary>
        /// The default is null and the default mode is two-way, so a value the view changes can
        /// flow back to the bound source.
        /// </summary>
        public static BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(Badge),
                null,
                BindingMode.TwoWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        #endregion

        public Badge()
        {
            InitializeComponent();
        }
    }
}
