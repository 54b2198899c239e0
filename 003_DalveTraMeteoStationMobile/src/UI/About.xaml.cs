/*
 * Shows the About page: the constructor fills the build version label and icon, the two button
 * handlers open the terms and privacy addresses through the platform launcher, and the properties
 * read product details from this assembly's metadata for the page to bind.
 */
using Microsoft.Maui.ApplicationModel;
using DalveTra.MeteoStation.Localization.Text;
using System.Reflection;

namespace DalveTra.MeteoStation.Mobile.UI
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    public partial class About : CommonContentPage
    {
        public string ProductName => Common.ProductName;

        public About()
		{
			InitializeComponent();
            // Set in code after InitializeComponent, since the named label exists only once the
            // XAML has been loaded.
            lblBuildVersion.Text = this.AppBuildVersion;
            this.image.Source = "icon_large.png";
		}

        int secretCount = 0;
        protected async void Secret_Clicked(object sender, EventArgs e)
        {

        }

        protected void btnTerms_Clicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri(Common.TermsAndConditionsUrl));
        }
        protected void btnPrivacy_Clicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri(Common.PrivacyPolicyUrl));
        }

        public string AppCopyright
        {
            get
            {
                var attributes = typeof(About).GetTypeInfo().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute));
                var copyright = (AssemblyCopyrightAttribute)attributes.ToArray()[0];
                return copyright.Copyright;
            }
        }

        public string AppCompany
        {
            get
            {
                var attributes = typeof(About).GetTypeInfo().Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute));
                var company = (AssemblyCompanyAttribute)attributes.ToArray()[0];
                return company.Company;
            }
        }

        public string AppName
        {
            get
            {
                var attributes = typeof(About).GetTypeInfo().Assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute));
                var title = (AssemblyTitleAttribute)attributes.ToArray()[0];
                return title.Title;
            }
        }

        public string AppBuildVersion
        {
            get
            {
                return typeof(About).GetTypeInfo().Assembly.FullName.Split(',')[1].Split('=')[1];
            }
        }
    }
}
