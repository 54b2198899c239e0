using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.Field
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListView : Microsoft.Maui.Controls.ListView
    {
        // For refreshing purpose
        private System.Collections.ObjectModel.ObservableCollection<FarmListGroup> grouped;

        public ListView()
        {
            InitializeComponent();
        }

        public void Populate(IEnumerable<global::DalveTra.MeteoStation.Web.Models.Field> fields)
        {
            // Units are read once per populate and copied into every item, so changing a
            // preference has no effect on rows until they are rebuilt.
            var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
            var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);

            // The whole collection is replaced rather than cleared, so any earlier reference to
            // the old groups no longer reflects what the list shows.
            this.grouped = new System.Collections.ObjectModel.ObservableCollection<FarmListGroup>(FarmListGroup.FromFields(fields, precipitationUnit, temperatureUnit));
            this.ItemsSource = grouped;
        }

        /// <summary>
        /// Updates field measures
        /// </summary>
        public void Update(global::DalveTra.MeteoStation.Web.Models.Field field)
        {
            var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
            var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);

            // FromFields returns exactly one item for a one-element input, so First cannot fail
            // here.
            var updatedItem = FieldListItem.FromFields(new[] { field }, precipitationUnit, temperatureUnit).First();
            // Items are matched by field ID and placed by farm name, so a field whose farm changed
            // can move to another group. The units are read again here, so a refreshed row shows
            // the current preference while untouched rows keep the units they were built with.
            grouped.UpdateItem(updatedItem, FarmListGroup.ItemKeySelector, FarmListGroup.ItemGroupSelector);
        }

        public void Remove(global::DalveTra.MeteoStation.Web.Models.Field field)
        {
            // Only the field ID is used, so a stale Field instance still removes the right row.
            // Update and Remove rely on Populate having been called first, because the group
            // collection is created only there.
            grouped.RemoveItem(field.ID, FarmListGroup.ItemKeySelector);
        }

        /// <summary>
        /// Represents a farm with a collection of fields in that farm
        /// </summary>
        public class FarmListGroup : ListGroup<FieldListItem>
        {
            /// <summary>
            /// Empty constructor
            /// </summary>
            public FarmListGroup()
            {
            }

            /// <summary>
            /// Constructor with group name and with list of items in the group
            /// </summary>
            /// <param name="groupName">Name of the group</param>
            /// <param name="items">Items that belong to group</param>
            public FarmListGroup(string groupName, IEnumerable<FieldListItem> items)
                : base(groupName, items)
            {
            }

            /// <summary>
            /// Returns collection of fields grouped by farm
            /// </summary>
            /// <param name="fields">List of fields to group</param>
            /// <returns>Collection of fields grouped by farm</returns>
            public static IEnumerable<FarmListGroup> FromFields(IEnumerable<global::DalveTra.MeteoStation.Web.Models.Field> fields, string precipitationUnit, string temperatureUnit)
            {
                // Groups appear in the order each farm name first occurs in the input, and fields
                // keep their input order within a farm. Fields whose FarmName is null form one
                // group with a null name.
                return new System.Collections.ObjectModel.ObservableCollection<FarmListGroup>(fields.GroupBy(x => x.FarmName)
                                .Select(g => new FarmListGroup(g.Key, FieldListItem.FromFields(g, precipitationUnit, temperatureUnit))));
            }

            /// <summary>
            /// Functions that gets item (field) id from field list item. Used in update.
            /// </summary>
            public static readonly Func<FieldListItem, int> ItemKeySelector = x => x.Field.ID;

            /// <summary>
            /// Functions that gets items group name (farm name) from item. Used in update.
            /// </summary>
            public static readonly Func<FieldListItem, string> ItemGroupSelector = x => x.Field.FarmName;
        }

        /// <summary>
        /// Represents a field item in a field list
        /// </summary>
        public class FieldListItem
        {
            #region Properties

            /// <summary>
            /// Field this field item represents
            /// </summary>
            public global::DalveTra.MeteoStation.Web.Models.Field Field { get; private set;}

            /// <summary>
            /// Field name
            /// </summary>
            public string Name => this.Field?.Name;

            /// <summary>
            /// Total precipitation since seeding
            /// </summary>
            public string PrecipitationSumValue => Convert.ToString(this.Field?.Statistics?.Precipitation?.SinceSeeding?.Value);

            /// <summary>
            /// Precipitation unit
            /// </summary>
            public string PrecipitationSumUnit { get; set; }

            /// <summary>
            /// Total temperature since vegetation
            /// </summary>
            public string TemperatureSumValue => Convert.ToString(this.Field?.Statistics?.Temperature?.SumSinceVegetation ?? 0);

            /// <summary>
            /// Temperature unit
            /// </summary>
            public string TemperatureSumUnit { get; set; }

            /// <summary>
            /// Last precipitation time
            /// </summary>
            public DateTime? LastPrecipitationTime => this.Field?.Statistics?.Precipitation?.Last?.Key;

            /// <summary>
            /// Last precipitation
            /// </summary>
            public string LastPrecipitationValue => $"{this.Field?.Statistics?.Precipitation?.Last?.Value} {PrecipitationSumUnit}";

            #endregion

            /// <summary>
            /// Returns collection of field list items from field list
            /// </summary>
            /// <param name="fields">List of fields to convert</param>
            public static FieldListItem[] FromFields(IEnumerable<global::DalveTra.MeteoStation.Web.Models.Field> fields, string precipitationUnit, string temperatureUnit)
            {
                // ToArray builds the items immediately, so a later change to the source sequence
                // is not picked up by these items.
                return fields.Select(
                            f => new FieldListItem
                            {
                                Field = f,
                                PrecipitationSumUnit = precipitationUnit,
                                TemperatureSumUnit = temperatureUnit
                            }).ToArray();
            }
        }
    }
}
