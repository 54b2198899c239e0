/*
 * Fills seven drop-down lists with measurement unit choices and writes each pick back into a
 * settings model. The constructor stores the model, then calls the generic loader once per measure
 * type. Each load subscribes the same change handler. That handler works out which list raised the
 * event and parses the chosen item's number back into the matching enum property. When no model is
 * supplied, picks change nothing.
 */
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MeasureUnitsView : StackLayout
	{
		/// <summary>
		/// Shared between the constructor and the change handler; may be null.
		/// </summary>
		MeasureUnitSettingsModel measureUnitSettings;

		/// <summary>
		/// Each item's Value is the enum key's integer as a string, so a key with underlying value
		/// 2 becomes "2", which the handler later turns back into the enum with int.Parse. If no
		/// key equals selectedValue, the list ends with no selection.
		/// </summary>
		void LoadOptions<T> (DropDownList dropDownList, Dictionary<T, string> units, T selectedValue) where T : System.Enum
		{
			var options = new ObservableCollection<DropDownListItem>();
			DropDownListItem selectedItem = null;

			foreach (var unit in units)
			{
				var item = new DropDownListItem
				{
					Name = unit.Value,
					Value = System.Convert.ToInt32(unit.Key).ToString()
				};
				options.Add(item);

				if (unit.Key.Equals(selectedValue))
					selectedItem = item;
			}

			dropDownList.ItemsSource = options;
			dropDownList.SelectedItem = selectedItem;
			// Subscribed only after ItemsSource and SelectedItem are set, so the initial selection
			// does not run this handler.
			dropDownList.SelectedItemChanged += dropdownSelectedItemChanged;
		}

		public MeasureUnitsView(MeasureUnitSettingsModel measureUnitSettings = null)
		{
			InitializeComponent();

			this.measureUnitSettings = measureUnitSettings;

			// The initial pick comes from GetMeasureUnitValue for this measure type, its Value
			// cast to the list's enum.
			LoadOptions(ddlTemperatureUnit, MeasureUnits.Instance.TemperatureUnits, (TemperatureUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.Temperature, measureUnitSettings).Value);
			LoadOptions(ddlPrecipitationUnit, MeasureUnits.Instance.PrecipitationUnits, (PrecipitationUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.Precipitation, measureUnitSettings).Value);
			LoadOptions(ddlWindSpeedUnit, MeasureUnits.Instance.SpeedUnits, (SpeedUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.WindSpeed, measureUnitSettings).Value);
			LoadOptions(ddlWindDirectionUnit, MeasureUnits.Instance.WindDirectionUnitNames, (WindDirectionUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.WindDirection, measureUnitSettings).Value);
			LoadOptions(ddlVolumetricContentUnit, MeasureUnits.Instance.VolumetricContentUnits, (VolumetricContentUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.VolumetricContent, measureUnitSettings).Value);
			LoadOptions(ddlHydrostaticLevelUnit, MeasureUnits.Instance.HydrostaticLevelUnits, (HydrostaticLevelUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.HydrostaticLevel, measureUnitSettings).Value);
			// Area reads the model's AreaUnit directly, falling back to
			// UserPreferences.DefaultAreaUnit when the model is null.
			LoadOptions(ddlAreaUnit, MeasureUnits.Instance.AreaUnits, measureUnitSettings?.AreaUnit ?? UserPreferences.DefaultAreaUnit);
		}

		protected void dropdownSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
		{
			// Ignores selections that are not DropDownListItem and does nothing without a model.
			if (e.SelectedItem is DropDownListItem selectedItem && measureUnitSettings != null)
			{
				// The sender is compared by reference against each list, and the value parsed is
				// read from that list's SelectedItem rather than from e.
				if(sender as DropDownList == ddlPrecipitationUnit)
					measureUnitSettings.PrecipitationUnit = (PrecipitationUnit)int.Parse(ddlPrecipitationUnit.SelectedItem.Value);
				else if(sender as DropDownList == ddlTemperatureUnit)
					measureUnitSettings.TemperatureUnit = (TemperatureUnit)int.Parse(ddlTemperatureUnit.SelectedItem.Value);
				else if(sender as DropDownList == ddlWindSpeedUnit)
					measureUnitSettings.WindSpeedUnit = (SpeedUnit)int.Parse(ddlWindSpeedUnit.SelectedItem.Value);
				else if(sender as DropDownList == ddlWindDirectionUnit)
					measureUnitSettings.WindDirectionUnit = (WindDirectionUnit)int.Parse(ddlWindDirectionUnit.SelectedItem.Value);
				else if(sender as DropDownList == ddlVolumetricContentUnit)
					measureUnitSettings.VolumetricContentUnit = (VolumetricContentUnit)int.Parse(ddlVolumetricContentUnit.SelectedItem.Value);
				else if(sender as DropDownList == ddlHydrostaticLevelUnit)
					measureUnitSettings.HydrostaticLevelUnit = (HydrostaticLevelUnit)int.Parse(ddlHydrostaticLevelUnit.SelectedItem.Value);
				else if(sender as DropDownList == ddlAreaUnit)
					measureUnitSettings.AreaUnit = (AreaUnit)int.Parse(ddlAreaUnit.SelectedItem.Value);
			}
		}
	}
}
