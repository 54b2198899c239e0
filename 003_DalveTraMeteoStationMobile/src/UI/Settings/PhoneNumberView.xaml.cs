/*
 * A settings control for choosing a phone country dial code, with the country name shown in a
 * label. When it is attached to a parent, it looks up a default country in the background. Back on
 * the main thread, it applies either a prefix that arrived before initialization or, if no prefix
 * is set, that default. Tapping the label opens a modal list of supported regions, and the chosen
 * item sets the prefix, label text and region code. Prefixes set from outside get a leading "+"
 * and, once initialized, are resolved back to a country.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Settings;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneNumberView : Grid
    {
        /// <summary>
        /// Holds a prefix that arrived through the bindable property before initialization
        /// finished; OnParentSet applies it once in its main-thread callback.
        /// </summary>
        private string initializeWithPrefix;
        /// <summary>
        /// Set only after the first country is applied in OnParentSet; until then prefix changes
        /// are stored instead of looked up.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// True only while UpdateSelectedCountry writes PhoneNumberPrefix, so
        /// OnPhoneNumberPrefixChanged skips its lookup for the control's own writes.
        /// </summary>
        private bool isUpdatingCountry;

        public static BindableProperty PhoneNumberProperty = BindableProperty.Create(nameof(PhoneNumber), typeof(string), typeof(PhoneNumberView), null, BindingMode.OneWay, null, null, null, null);
        /// <summary>
        /// The changing callback adds a missing "+", and the changed callback maps the new prefix
        /// to a country.
        /// </summary>
        public static BindableProperty PhoneNumberPrefixProperty = BindableProperty.Create(nameof(PhoneNumberPrefix), typeof(string), typeof(PhoneNumberView), null, BindingMode.OneWay, null, OnPhoneNumberPrefixChanged, OnPhoneNumberPrefixChanging, null);
        public static BindableProperty RegionCodeProperty = BindableProperty.Create(nameof(RegionCode), typeof(string), typeof(PhoneNumberView), null, BindingMode.OneWay, null, null);

        public string PhoneNumber
        {
            get { return (string)GetValue(PhoneNumberProperty); }
            set { SetValue(PhoneNumberProperty, value); }
        }

        public string PhoneNumberPrefix
        {
            get { return (string)GetValue(PhoneNumberPrefixProperty); }
            set { SetValue(PhoneNumberPrefixProperty, value); }
        }

        public string RegionCode
        {
            get { return (string)GetValue(RegionCodeProperty); }
            set { SetValue(RegionCodeProperty, value); }
        }

        /// <summary>
        /// Loader handed to ModalListPage: each supported region becomes an item with "+" and the
        /// dial code as Detail, the localized country name as Text and the region code as Key.
        /// Items are sorted by name, and the item whose key equals the passed key is marked
        /// selected.
        /// </summary>
        Func<string, Task<IEnumerable<SelectableListItem>>> GetCountryCodes = async (selectedItemKey) =>
        {
            var localization = DependencyService.Get<ILocalizeService>();
            var culture = localization.GetCurrentCultureInfo();
            IEnumerable<PhoneNumberRegion> regions;
            using (var service = new PhoneNumberService())
            {
                regions = await service.GetSupportedRegions();
            }

            return regions.Select(x => new SelectableListItem<ViewCellModel>
            {
                Data = new ViewCellModel
                {
                    Detail = "+" + x.DialCode.ToString(),
                    Text = localization.GetCountryName(x.RegionCode),
                    Key = x.RegionCode
                },
                IsSelected = x.RegionCode == selectedItemKey,
            }).OrderBy(x => x.Data.Text)
              .ToArray();
        };

        public PhoneNumberView()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this control's
            // own properties.
            BindingContext = this;
            InitializeComponent();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Country_Tapped;
            lblCountry.GestureRecognizers.Add(tapGestureRecognizer);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // A null Parent means the control was detached, so no initialization runs.
            if (Parent is null)
            {
                return;
            }

            // The default-country lookup runs inside ETask.Run, and label and property updates are
            // posted back to the main thread.
            ETask.Run(async () =>
            {
                var defaultCountry = await GetDefaultCountry();
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // A stored early prefix wins; the default is used only when PhoneNumberPrefix
                    // is blank, so an existing value is not overwritten.
                    if(string.IsNullOrEmpty(initializeWithPrefix))
                    {
                        if(string.IsNullOrWhiteSpace(PhoneNumberPrefix))
                        {
                            UpdateSelectedCountry(defaultCountry);
                        }
                    }
                    else
                    {
                        await UpdateSelectedCountry(initializeWithPrefix);
                    }

                    // From here on, prefix changes are resolved immediately instead of being
                    // stored.
                    isInitialized = true;
                });
            });
        }

        async void Country_Tapped(object sender, EventArgs e)
        {
            lblCountry.Focus();
            await ShowCountryList();
        }

        private async Task ShowCountryList()
        {
            // The current RegionCode is passed as the selected key so the current country appears
            // preselected.
            var page = new ModalListPage(GetCountryCodes, ListViewSelectionMode.Single)
            {
                SelectedItemKey = this.RegionCode
            };
            page.ItemSelected += Page_ItemSelected;
            await Navigation.PushModalAsync(page);
        }

        private async Task UpdateSelectedCountry(string prefix)
        {
            UpdateSelectedCountry(await GetCountryByPrefix(prefix));
        }

        private void UpdateSelectedCountry(Tuple<int, string, string> country)
        {
            // For example, Item1 44 gives "+44", while 0 (from a failed parse) gives just "+".
            string code = "+" + (country.Item1 == 0 ? string.Empty : country.Item1.ToString());
            string name = country.Item2;
            string regionCode = country.Item3;
            UpdateSelectedCountry(code, name, regionCode);
        }

        private void UpdateSelectedCountry(string code, string name, string regionCode)
        {
            // The finally block clears the flag even if setting the property throws. As a result,
            // only this write is hidden from the changed callback.
            isUpdatingCountry = true;
            try
            {
                PhoneNumberPrefix = code;
            }
            finally
            {
                isUpdatingCountry = false;
            }
            lblCountry.Text = name;
            RegionCode = regionCode;
        }

        private async void Page_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender is ModalListPage page)
            {
                if (e.SelectedItem is SelectableListItem<ViewCellModel> selectedItem)
                {
                    // Detail already starts with "+", so the changing callback leaves it as it is.
                    UpdateSelectedCountry(selectedItem.Data.Detail, selectedItem.Data.Text, selectedItem.Data.Key);
                    await page.Close();
                }
            }
        }

        private async Task<Tuple<int, string, string>> GetCountryByPrefix(string prefix)
        {
            // A failed parse leaves code at 0; "+44" parses to 44 because a leading sign is
            // allowed.
            int.TryParse(prefix, out int code);
            string regionCode;
            using (var service = new PhoneNumberService())
            {
                regionCode = await service.GetRegionCodeForCountryCode(code);
            }
            string countryName = DependencyService.Get<ILocalizeService>().GetCountryName(regionCode);
            return new Tuple<int, string, string>(code, countryName, regionCode);
        }

        private async Task<Tuple<int, string, string>> GetDefaultCountry()
        {
            var localization = DependencyService.Get<ILocalizeService>();
            string currentRegion = localization.GetCurrentRegionCode();
            var culture = localization.GetCurrentCultureInfo();
            // A US region combined with English as the language is replaced by GB before the dial
            // code is looked up.
            if (string.Compare(currentRegion, "us", StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(culture.TwoLetterISOLanguageName, "en", StringComparison.OrdinalIgnoreCase) == 0)
            {
                currentRegion = "GB";
            }

            int? code;
            using (var service = new PhoneNumberService())
            {
                code = await service.GetCountryCodeForRegion(currentRegion);
            }
            return new Tuple<int, string, string>(code.Value, localization.GetCountryName(currentRegion), currentRegion);
        }

        protected static void OnPhoneNumberPrefixChanging(BindableObject bindable, object oldValue, object newValue)
        {
            // If the new value is non-blank and, after trimming leading whitespace, lacks a "+",
            // the property is set again with "+" in front, so "44" becomes "+44".
            var value = Convert.ToString(newValue) ?? string.Empty;
            if (oldValue != newValue)
            {
                if (bindable is PhoneNumberView view)
                {
                    if (!value.TrimStart().StartsWith("+") && !string.IsNullOrWhiteSpace(value))
                    {
                        view.PhoneNumberPrefix = "+" + value;
                    }
                }
            }
        }

        protected static void OnPhoneNumberPrefixChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var value = Convert.ToString(newValue) ?? string.Empty;
            if (oldValue != newValue)
            {
                // Own writes are ignored. Before initialization the value is only remembered;
                // after it, the country lookup is posted to the main thread.
                if (bindable is PhoneNumberView view && !view.isUpdatingCountry)
                {
                    if(view.isInitialized)
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await view.UpdateSelectedCountry(value);
                        });
                    }
                    else
                    {
                        view.initializeWithPrefix = value;
                    }
                }
            }
        }

        public string GetFullPhoneNumber()
        {
            // Joins prefix and national number with one space, so "+44" and "123456" give "+44
            // 123456".
            return PhoneNumberPrefix + " " + PhoneNumber;
        }

        public void SetFullPhoneNumber(ContactPreferenceModel model)
        {
            // Only a model with a phone number changes the control; otherwise the current prefix
            // and number stay. A prefix set here before initialization is stored by the changed
            // callback and applied later.
            if (!string.IsNullOrEmpty(model.PhoneNumber))
            {
                PhoneNumberPrefix = model.PhoneNumberCountryCode;
                PhoneNumber = model.PhoneNumberNationalNumber;
            }
        }
    }
}
