/*
 * Holds the field wizard's form state and writes it back onto a server field. The constructor
 * fills the outer model from a field. A nested VarietyModel keeps the chosen variety and the area,
 * which is converted to the user's area unit. Changing the variety raises the outer model's
 * calibration flags. Changing the crop drops a variety of another crop. The variety command opens
 * a modal list. The list's loader fetches catalogue varieties, merges them with the defaults and
 * keeps those of the crop in a dictionary, and the selection handler then looks the picked key up
 * there. CopyTo turns the state back into the field's area, crop and variety.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// The editable details of a field in the field wizard: names, crop, crop variety, area and the
    /// growing season dates. <see cref="CopyTo"/> writes them back onto the field sent to the server.
    /// </summary>
    public class FieldDetailsModel : INotifyPropertyChanged
    {
        string farmName;
        string fieldName;
        /// <summary>
        /// Starts as the number of CropType.None, so CropType reads None and no variety can be
        /// picked until a crop is chosen.
        /// </summary>
        string crop = ((int)CropType.None).ToString();
        DateTime? seedingDate;
        DateTime? endOfLastGrowingSeasonDate;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The field has not been saved yet.
        /// </summary>
        public bool IsNew { get; }

        public int ID { get; }

        public string FarmName { get => farmName; set { farmName = value; OnPropertyChanged(); } }

        public string FieldName { get => fieldName; set { fieldName = value; OnPropertyChanged(); } }

        /// <summary>
        /// The crop type as the crop drop-down keeps it: the number of the <see cref="CropType"/>.
        /// </summary>
        public string Crop
        {
            get => crop;
            set
            {
                crop = value;
                OnPropertyChanged();
                // CropType and CanSelectVariety are computed from the crop text, so bindings to
                // them are told as well.
                OnPropertyChanged(nameof(CropType));
                OnPropertyChanged(nameof(CanSelectVariety));
                // A variety of another crop no longer applies.
                if (Variety.Variety != null && Variety.Variety.Type != CropType)
                {
                    // Clearing it through the property also raises the calibration flags on this
                    // model.
                    Variety.Variety = null;
                }
            }
        }

        /// <summary>
        /// Null or non-numeric text gives None; any integer text is cast to CropType as it is, with
        /// no check that it is defined.
        /// </summary>
        public CropType CropType => int.TryParse(crop, out var value) ? (CropType)value : CropType.None;

        /// <summary>
        /// Varieties exist only for a chosen crop.
        /// </summary>
        public bool CanSelectVariety => CropType != CropType.None;

        public bool VarietyCalibrationIsMissing => Variety.Variety != null && !Variety.Variety.IsCalibrated;

        public bool VarietyCalibrationIsNew => Variety.Variety != null && Variety.Variety.IsNew;

        public DateTime? SeedingDate { get => seedingDate; set { seedingDate = value; OnPropertyChanged(); } }

        public DateTime? EndOfLastGrowingSeasonDate { get => endOfLastGrowingSeasonDate; set { endOfLastGrowingSeasonDate = value; OnPropertyChanged(); } }

        public VarietyModel Variety { get; }

        /// <summary>
        /// Used without a field. The area unit comes from the user's preferences, or is AreaUnit's
        /// default when any link of that chain is null.
        /// </summary>
        public FieldDetailsModel() : this(null, UserPreferencesService.Instance?.UserPreferences?.MeasureUnitSettings?.AreaUnit ?? default)
        {
        }

        public FieldDetailsModel(Field field, AreaUnit areaUnit)
        {
            // A field with ID 0 is treated as not saved yet, just like a missing field.
            IsNew = field == null || field.ID == 0;
            // Created before the field's values are read, because the variety assignment below
            // notifies through it. A missing field or area gives a null area value.
            Variety = new VarietyModel(this, AreaModel.FromSquareMeters((double?)field?.Area, areaUnit));
            if (field != null)
            {
                ID = field.ID;
                farmName = field.FarmName;
                fieldName = field.Name;
                if (field.Crop != null)
                {
                    // Stored as number text, the same form the crop drop-down keeps.
                    crop = ((int)field.Crop.ID).ToString();
                    seedingDate = field.Crop.StartDate;
                    endOfLastGrowingSeasonDate = field.Crop.EndDate;
                }
                Variety.Variety = field.CropVariety;
                // Only a new variety carries a user-typed name, so only its name is offered for
                // editing.
                Variety.CustomVarietyName = field.CropVariety?.IsNew == true ? field.CropVariety.LocalizedName : null;
            }
        }

        /// <summary>
        /// Writes the details onto <paramref name="field"/>; a new variety gets the name the user typed.
        /// </summary>
        public void CopyTo(Field field)
        {
            field.FarmName = FarmName;
            field.Name = FieldName;
            // Converted back to square meters; no area gives null.
            field.Area = (decimal?)Variety.Area?.ToSquareMeters();
            // The crop is always replaced, even with CropType.None; its variety ID is null when no
            // variety is chosen.
            field.Crop = new Crop
            {
                ID = CropType,
                Variety = Variety.Variety?.ID,
                StartDate = SeedingDate,
                EndDate = EndOfLastGrowingSeasonDate,
            };
            if (Variety.Variety != null)
            {
                var variety = new CropVarietyDefinition(Variety.Variety);
                // The typed name is used only for a new variety with a non-blank name; otherwise
                // the definition keeps the names it was built with.
                if (variety.IsNew && !string.IsNullOrWhiteSpace(Variety.CustomVarietyName))
                {
                    variety.LocalizedName = Variety.CustomVarietyName;
                    variety.InternationalName = Variety.CustomVarietyName;
                }
                field.CropVariety = variety;
            }
            else
            {
                field.CropVariety = null;
            }
        }

        /// <summary>
        /// The field's name, or its crop variety's name when it has none.
        /// </summary>
        public static string GetFieldTitle(Field field)
        {
            // A name of only spaces counts as missing. Example: Name "  " with variety name "X"
            // gives "X"; a null field gives an empty string.
            if (!string.IsNullOrWhiteSpace(field?.Name))
            {
                return field.Name;
            }

            return field?.CropVariety?.LocalizedName ?? string.Empty;
        }

        /// <summary>
        /// Internal so the nested VarietyModel can raise this model's events for properties that
        /// depend on its variety.
        /// </summary>
        internal void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// The crop variety of the field and its area; the variety is chosen from a list opened over
        /// <see cref="ContainerPage"/>.
        /// </summary>
        public class VarietyModel : INotifyPropertyChanged
        {
            readonly FieldDetailsModel owner;
            CropVarietyDefinition variety;
            string customVarietyName;

            public event PropertyChangedEventHandler PropertyChanged;

            public AreaModel Area { get; }

            public CropVarietyDefinition Variety
            {
                get => variety;
                set
                {
                    variety = value;
                    OnPropertyChanged();
                    // Both flags belong to the owner but are computed from this variety, so the
                    // owner raises them.
                    owner.OnPropertyChanged(nameof(VarietyCalibrationIsMissing));
                    owner.OnPropertyChanged(nameof(VarietyCalibrationIsNew));
                }
            }

            public string CustomVarietyName { get => customVarietyName; set { customVarietyName = value; OnPropertyChanged(); } }

            /// <summary>
            /// The page the variety list opens over.
            /// </summary>
            public Page ContainerPage { get; set; }

            /// <summary>
            /// Lists the varieties of the chosen crop (the catalogue's merged with the default ones)
            /// and takes the one the user picks.
            /// </summary>
            public Command VarietySelectionCommand { get; }

            public VarietyModel(FieldDetailsModel owner, AreaModel area)
            {
                this.owner = owner;
                Area = area;
                // The command's delegate awaits the selection, so failures inside it surface
                // through the command rather than from its caller.
                VarietySelectionCommand = new Command(async () => await SelectVariety());
            }

            async Task SelectVariety()
            {
                // Without a page to open over, the command does nothing.
                var navigation = ContainerPage?.Navigation;
                if (navigation == null)
                {
                    return;
                }
                // Read once when the list opens; changing the crop later does not change this
                // list.
                var cropType = owner.CropType;
                // Shared by the loader and the selection handler, so a pick can only resolve to a
                // variety from the latest load.
                var listed = new Dictionary<string, CropVarietyDefinition>();
                var page = new ModalListPage(async (selectedKey) =>
                {
                    IEnumerable<CropVarietyDefinition> custom = Enumerable.Empty<CropVarietyDefinition>();
                    // When the request fails or returns no data, only the default varieties are
                    // listed.
                    using (var service = new NitroCatalogService(TokenServiceHelper.SessionToken))
                    {
                        var result = await service.GetVarieties();
                        if (result?.Success == true && result.Data != null)
                        {
                            custom = result.Data;
                        }
                    }
                    var varieties = DalveTra.MeteoStation.Web.Models.CropVarietyUtility.Merge(
                        DalveTra.MeteoStation.Web.Models.CropVarietyUtility.GetDefaultVarieties(), custom, System.Globalization.CultureInfo.CurrentUICulture);
                    // Emptied first so a reload does not keep entries from an earlier load.
                    listed.Clear();
                    // Entries without an ID are skipped because they cannot be keys; a repeated ID
                    // keeps the last entry.
                    foreach (var item in varieties.Where(x => x.Type == cropType && x.ID != null))
                    {
                        listed[item.ID] = item;
                    }
                    return listed.Values
                        .Select(x => (SelectableListItem)new SelectableListItem<ViewCellModel>
                        {
                            // Marks the variety chosen now as selected in the list.
                            Data = new ViewCellModel { Key = x.ID, Text = x.LocalizedTitle },
                            IsSelected = x.ID == variety?.ID,
                        })
                        .ToArray();
                }, ListViewSelectionMode.Single);
                page.ItemSelected += async (s, e) =>
                {
                    // A key that is not among the loaded varieties is ignored and the page stays
                    // open.
                    if (e.SelectedItem is SelectableListItem<ViewCellModel> item && item.Data?.Key != null && listed.TryGetValue(item.Data.Key, out var selected))
                    {
                        // Set through the property so the owner's calibration flags update before
                        // the page closes.
                        Variety = selected;
                        await page.Close();
                    }
                };
                await navigation.PushModalAsync(page);
            }

            void OnPropertyChanged([CallerMemberName] string propertyName = null)
                => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
