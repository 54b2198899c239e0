using System;
using System.Reflection;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
	[XamlFilePath("UI\\About.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class About : CommonContentPage
	{
	    public About()
		{
			// Must run before the lines below, since it creates lblBuildVersion and image.
			InitializeComponent();

			this.Secret += this.Secret_Clicked;

		    lblBuildVersion.Text = AppBuildVersion;
		    this.image.Source = "icon_large_nitro.png";
		}

        int secretCount;
        protected async void Secret_Clicked(Object sender, EventArgs e)
        {
            
        }

        public string ProductName
        {
            get { return Common.ProductNameNitro; }
        }

        protected void btnTerms_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Common.TermsAndConditionsUrl));
        }
        protected void btnPrivacy_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Common.PrivacyPolicyUrl));
        }

        public string AppCopyright
        {

            // Indexing [0] requires the assembly to carry this attribute; the company and title
            // properties rely on the same.
            get { return ((AssemblyCopyrightAttribute)typeof(About).GetTypeInfo().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright; }
        }

        public string AppCompany
        {

            get { return ((AssemblyCompanyAttribute)typeof(About).GetTypeInfo().Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0]).Company; }
        }

        public string AppName
        {
            get { return ((AssemblyTitleAttribute)typeof(About).GetTypeInfo().Assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0]).Title; }
        }

        public string AppBuildVersion
        {
            get { return typeof(About).GetTypeInfo().Assembly.FullName.Split(',')[1].Split('=')[1]; }
        }
    }
}
