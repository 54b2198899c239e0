/*
 * Shows a seeding date and an end-of-last-growing-season date in two date controls and writes each
 * newly selected date back into the settings model given to the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Globalization;
using System;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommonView : StackLayout
	{
		private TextEntry dateEntry;
		FieldDetailsModel model = new FieldDetailsModel ();
        private MeteoStation.Web.Models.Settings.CommonSettingsModel commonSettings;

		public CommonView ()
		{
			InitializeComponent ();

			// The bounds come from the device clock when the view is built, so a view built today
			// allows dates from one year ago to eighteen months ahead.
			var minDate = DateTime.Now.AddYears (-1);
			var maxDate = DateTime.Now.AddMonths (18);

			txtSeeding.MinimumDate = minDate;
			txtSeeding.MaximumDate = maxDate;

			txtEndOfLastGrowingSeason.MinimumDate = minDate;
			txtEndOfLastGrowingSeason.MaximumDate = maxDate;
		}

		public CommonView (CommonSettingsModel commonSettings) : this ()
		{
			this.commonSettings = commonSettings;

			// Date drops the time of day, so the controls show only the stored day.
			var seedingDate = this.commonSettings.SeedingDate.Date;
			var commonSettingsDate = this.commonSettings.EndOfLastGrowingSeasonDate.Date;

			txtSeeding.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			txtSeeding.Date = seedingDate;

			txtEndOfLastGrowingSeason.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			txtEndOfLastGrowingSeason.Date = commonSettingsDate;
		}

		protected void txtSeeding_DateSelected(object sender, DateTime? e)
		{
			// Selections are ignored when the parameterless constructor was used, because the
			// settings model is then null.
			if (e.HasValue && commonSettings != null)
			{
				// The stored settings model is updated as soon as a date is picked.
				commonSettings.SeedingDate = e.Value;
			}
		}

		protected void txtEndOfLastGrowingSeason_DateSelected(object sender, DateTime? e)
		{
			if (e.HasValue && commonSettings != null)
			{
				commonSettings.EndOfLastGrowingSeasonDate = e.Value;
			}
		}
	}
}
