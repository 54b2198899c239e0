/*
 * Code-behind for a Grid banner with a bindable Text property; the banner binds its XAML markup to
 * itself.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageBanner : Grid
    {
        public static BindableProperty TextProperty = BindableProperty.Create("Text",
            typeof(string),
            typeof(PageBanner),
            string.Empty,
            BindingMode.TwoWay);

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public PageBanner()
        {
            InitializeComponent();
            // Because BindingContext is the banner itself, any binding a parent sets on this
            // banner resolves against the banner unless that binding names its own Source.
            BindingContext = this;
        }
    }
}
