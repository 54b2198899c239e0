/*
 * Builds a step page in code that shows one centered label, with its text taken from a
 * TranslateExtension key.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Grant
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class FinishPage : StepView
    {
        public FinishPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the flag and true to StepView; the content is the same as the default
        /// constructor's.
        /// </summary>
        public FinishPage(bool manuallyManageButtons): base(manuallyManageButtons, true)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var vsl = new VerticalStackLayout();
            var labelText = new TranslateExtension() { Text = "DeviceAccessGrantFinishPrompt" };
            var label = new Label
            {
                Text = (string)labelText.ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            vsl.Children.Add(label);
            Content = vsl;
        }
    }

}
