/*
 * Fills seven unit drop-down lists and writes each choice the user makes back into a settings
 * model. The constructor keeps the model and calls LoadOptions once per list, passing a dictionary
 * of unit names and the unit currently in effect. LoadOptions stores each enum key as its integer
 * value in string form, preselects the current unit and attaches the shared change handler. That
 * handler turns the string back into the enum and sets the matching model property, but only when
 * a model was passed in.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MeasureUnitsView : StackLayout
    {
        /// <summary>
        /// May be null when the constructor gets no model; the lists then still show choices, but
        /// selections are not stored anywhere.
        /// </summary>
        MeasureUnitSettingsModel measureUnitSettings;

        /// <summary>
        /// Items are built in the dictionary's enumeration order, and each Value is the key's
        /// integer as text, e.g. a key equal to 2 becomes "2". If no key equals selectedValue,
        /// nothing is preselected.
        /// </summary>
        private void LoadOptions<T>(DropDownList dropDownList, Dictionary<T, string> units, T selectedValue) where T : Enum
        {
            ObservableCollection<DropDownListItem> items = new ObservableCollection<DropDownListItem>();
            DropDownListItem selectedUnitItem = null;
            foreach (KeyValuePair<T, string> item in units)
            {
                DropDownListItem dropDownListItem = new DropDownListItem { Name = item.Value, Value = Convert.ToInt32(item.Key).ToString() };
                items.Add(dropDownListItem);
                if (item.Key.Equals(selectedValue))
                    selectedUnitItem = dropDownListItem;
            }
            dropDownList.ItemsSource = items;
            dropDownList.SelectedItem = selectedUnitItem;
            // The handler is attached only after the initial selection is assigned, so that
            // assignment is not seen through this subscription.
            dropDownList.SelectedItemChanged += dropdownSelectedItemChanged;
        }

        public MeasureUnitsView(MeasureUnitSettingsModel measureUnitSettings = null)
		{
			InitializeComponent();

            this.measureUnitSettings = measureUnitSettings;

            // The first six lists take their current unit from MeasureUnits.GetMeasureUnitValue,
            // cast to each list's enum type.
            LoadOptions(ddlTemperatureUnit, MeasureUnits.Instance.TemperatureUnits, (TemperatureUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.AirTemperature, measureUnitSettings).Value);
            LoadOptions(ddlPrecipitationUnit, MeasureUnits.Instance.PrecipitationUnits, (PrecipitationUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.Precipitation, measureUnitSettings).Value);
            LoadOptions(ddlWindSpeedUnit, MeasureUnits.Instance.SpeedUnits, (SpeedUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.WindSpeed, measureUnitSettings).Value);
            LoadOptions(ddlWindDirectionUnit, MeasureUnits.Instance.WindDirectionUnitNames, (WindDirectionUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.WindDirection, measureUnitSettings).Value);
            LoadOptions(ddlVolumetricContentUnit, MeasureUnits.Instance.VolumetricContentUnits, (VolumetricContentUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.SoilWaterContent, measureUnitSettings).Value);
            LoadOptions(ddlHydrostaticLevelUnit, MeasureUnits.Instance.HydrostaticLevelUnits, (HydrostaticLevelUnit)MeasureUnits.GetMeasureUnitValue(MeasureType.HydrostaticLevel, measureUnitSettings).Value);
            // Area is read straight from the model, falling back to
            // UserPreferences.DefaultAreaUnit when no model was given.
            LoadOptions(ddlAreaUnit, MeasureUnits.Instance.AreaUnits, measureUnitSettings?.AreaUnit ?? UserPreferences.DefaultAreaUnit);
        }

        protected void dropdownSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // With no model there is nothing to update, so changes are ignored.
            if (e.SelectedItem is DropDownListItem && measureUnitSettings != null)
            {
                // The sender is compared with each list to pick the property. Int32.Parse reverses
                // the string form made in LoadOptions, e.g. "2" becomes 2 and is then cast to the
                // enum.
                if (sender as DropDownList == ddlPrecipitationUnit)
                    measureUnitSettings.PrecipitationUnit = (PrecipitationUnit)Int32.Parse(ddlPrecipitationUnit.SelectedItem.Value);
                else if (sender as DropDownList == ddlTemperatureUnit)
                    measureUnitSettings.TemperatureUnit = (TemperatureUnit)Int32.Parse(ddlTemperatureUnit.SelectedItem.Value);
                else if (sender as DropDownList == ddlWindSpeedUnit)
                    measureUnitSettings.WindSpeedUnit = (SpeedUnit)Int32.Parse(ddlWindSpeedUnit.SelectedItem.Value);
                else if (sender as DropDownList == ddlWindDirectionUnit)
                    measureUnitSettings.WindDirectionUnit = (WindDirectionUnit)Int32.Parse(ddlWindDirectionUnit.SelectedItem.Value);
                else if (sender as DropDownList == ddlVolumetricContentUnit)
                    measureUnitSettings.VolumetricContentUnit = (VolumetricContentUnit)Int32.Parse(ddlVolumetricContentUnit.SelectedItem.Value);
                else if (sender as DropDownList == ddlHydrostaticLevelUnit)
                    measureUnitSettings.HydrostaticLevelUnit = (HydrostaticLevelUnit)Int32.Parse(ddlHydrostaticLevelUnit.SelectedItem.Value);
                else if (sender as DropDownList == ddlAreaUnit)
                    measureUnitSettings.AreaUnit = (AreaUnit)Int32.Parse(ddlAreaUnit.SelectedItem.Value);
            }
        }
    }
}
