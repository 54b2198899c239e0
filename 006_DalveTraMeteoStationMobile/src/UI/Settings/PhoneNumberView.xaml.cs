/*
 * A Grid control that edits a phone number as a country dial prefix plus a national number and
 * keeps a country label and region code in step with the prefix. Tapping the label opens a modal,
 * sorted list of supported regions, and picking one sets the prefix, label and region together.
 * When the control gets a parent, it works out a default country off the main thread and then
 * applies either a prefix bound earlier or that default. Until then, prefix changes are only
 * remembered; afterwards each outside prefix change triggers a lookup of its country. Three
 * private flags coordinate the property callbacks with this start-up step.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneNumberView : Xamarin.Forms.Grid
    {
        #region Bindable properties

        public static BindableProperty PhoneNumberProperty = BindableProperty.Create(
            propertyName: nameof(PhoneNumber),
            returnType: typeof(string),
            declaringType: typeof(PhoneNumberView),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay);

        public string PhoneNumber
        {
            get { return (string)GetValue(PhoneNumberProperty); }
            set { SetValue(PhoneNumberProperty, value); }
        }

        public static BindableProperty PhoneNumberPrefixProperty = BindableProperty.Create(
            propertyName: nameof(PhoneNumberPrefix),
            returnType: typeof(string),
            declaringType: typeof(PhoneNumberView),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanging: OnPhoneNumberPrefixChanging,
            propertyChanged: OnPhoneNumberPrefixChanged
        );

        public string PhoneNumberPrefix
        {
            get { return (string)GetValue(PhoneNumberPrefixProperty); }
            set { SetValue(PhoneNumberPrefixProperty, value); }
        }

        public static BindableProperty RegionCodeProperty = BindableProperty.Create(
            propertyName: nameof(RegionCode),
            returnType: typeof(string),
            declaringType: typeof(PhoneNumberView),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay
        );

        public string RegionCode
        {
            get { return (string)GetValue(RegionCodeProperty); }
            set { SetValue(RegionCodeProperty, value); }
        }

        #endregion //Bindable properties

        /// <summary>
        /// Loader handed to ModalListPage: for each supported region it builds an item whose Detail
        /// is "+" and the dial code, whose Text is the localized country name and whose Key is the
        /// region code. The item whose region equals the passed key is marked selected, and the
        /// list is sorted by country name.
        /// </summary>
        private Func<string, Task<System.Collections.Generic.IEnumerable<SelectableListItem>>> GetCountryCodes = async (selectedItemKey) =>
        {
            var localization = DependencyService.Get<ILocalizeService>();
            var currentCulture = localization.GetCurrentCultureInfo();

            System.Collections.Generic.IEnumerable<PhoneNumberRegion> countries;
            using (var service = new PhoneNumberService())
                countries = await service.GetSupportedRegions();

            return countries
                .Select(x => new SelectableListItem<ViewCellModel>()
                {
                    Data = new ViewCellModel()
                    {
                        Detail = "+" + x.DialCode.ToString(),
                        Text = localization.GetCountryName(x.RegionCode),
                        Key = x.RegionCode
                    },
                    IsSelected = x.RegionCode == selectedItemKey
                })
                .OrderBy(x => x.Data.Text).ToArray();
        };

        public PhoneNumberView()
        {
            BindingContext = this; //Necessary to bind control inside a binding

            InitializeComponent();

            // Only the country label is tappable; tapping it opens the country picker.
            var tap = new TapGestureRecognizer();
            tap.Tapped += Country_Tapped;

            lblCountry.GestureRecognizers.Add(tap);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // A null Parent means the control was removed, so no initialization starts.
            if (Parent == null)
                return;

            // The default country is looked up in the background, and the results are applied on
            // the main thread because they change bindable properties and the label.
            ETask.Run(async () =>
            {
                var defaultCountry = await GetDefaultCountry();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A prefix stored by the changed handler before initialization takes priority
                    // over the default. With no stored prefix, the default is applied only when
                    // the current prefix is blank.
                    if (string.IsNullOrEmpty(initializeWithPrefix))
                    {
                        if (string.IsNullOrWhiteSpace(this.PhoneNumberPrefix))
                            this.UpdateSelectedCountry(defaultCountry);
                    }
                    else
                    {
                        await UpdateSelectedCountry(initializeWithPrefix);
                    }

                    // Set last, so prefix changes made during initialization are not treated as
                    // user edits.
                    isInitialized = true;
                });
            });
        }

        async void Country_Tapped(object sender, EventArgs e)
        {
            lblCountry.Focus();
            await this.ShowCountryList();
        }


        private async Task ShowCountryList()
        {
            var page = new ModalListPage(GetCountryCodes, false);
            // Lets the list mark the current region as selected.
            page.SelectedItemKey = this.RegionCode;
            page.ItemSelected += Page_ItemSelected;

            await Navigation.PushModalAsync(page, true);
        }

        private async Task UpdateSelectedCountry(string prefix)
        {
            this.UpdateSelectedCountry(await this.GetCountryByPrefix(prefix));
        }

        private void UpdateSelectedCountry(Tuple<int, string, string> country)
        {
            // A dial code of 0, which GetCountryByPrefix yields when parsing fails, gives a bare
            // "+". For example, (44, name, "GB") gives "+44".
            string strCountryCode = "+" + (country.Item1 == 0 ? string.Empty : country.Item1.ToString());
            string strCountryName = country.Item2;
            string strRegionCode = country.Item3;

            this.UpdateSelectedCountry(strCountryCode, strCountryName, strRegionCode);
        }

        private void UpdateSelectedCountry(string code, string name, string regionCode)
        {
            // Tells OnPhoneNumberPrefixChanged to skip its lookup, so the name and region set just
            // below are not replaced. The finally block clears the flag even if setting the
            // property throws.
            isSettingCountry = true;
            try
            {
                this.PhoneNumberPrefix = code;
            }
            finally
            {
                isSettingCountry = false;
            }
            this.lblCountry.Text = name;
            this.RegionCode = regionCode;
        }


        private async void Page_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var page = sender as ModalListPage;
            // Handles only selections raised by a ModalListPage.
            if (page == null)
                return;

            //selecting country
            var selectedItem = e.SelectedItem as SelectableListItem<ViewCellModel>;

            // Items that are not SelectableListItem<ViewCellModel> are ignored, and the page stays
            // open.
            if (selectedItem != null)
            {
                // Detail already has its "+", so the changing handler leaves it as it is, and the
                // changed handler keeps the chosen country instead of looking it up again.
                this.UpdateSelectedCountry(selectedItem.Data.Detail, selectedItem.Data.Text, selectedItem.Data.Key);
                await page.Close();
            }
        }

        private async Task<Tuple<int, string, string>> GetCountryByPrefix(string prefix)
        {
            // The prefix normally starts with "+", which int.TryParse accepts as a sign, so "+44"
            // parses to 44. An unparsable prefix leaves countryCode at 0.
            int.TryParse(prefix, out int countryCode);
            string regionCode;
            using (var service = new PhoneNumberService())
                regionCode = await service.GetRegionCodeForCountryCode(countryCode);

            var name = DependencyService.Get<ILocalizeService>()
                .GetCountryName(regionCode);

            return new Tuple<int, string, string>(countryCode, name, regionCode);
        }

        private async Task<Tuple<int, string, string>> GetDefaultCountry()
        {
            var localization = DependencyService.Get<ILocalizeService>();

            var currentRegion = localization.GetCurrentRegionCode();
            var currentCulture = localization.GetCurrentCultureInfo();

            //Workaround for iOS 11 where the first part of [CultureInfo.CurrentCulture] was always "en" for non-US/UK users
            if (string.Compare(currentRegion, "us", StringComparison.OrdinalIgnoreCase) == 0 &&
                string.Compare(currentCulture.TwoLetterISOLanguageName, "en", StringComparison.OrdinalIgnoreCase) == 0)
            {
                currentRegion = "GB";
            }

            // Uses the current region, or "GB" after the adjustment above, to get the dial code
            // for the default country.
            int countryCode;
            using (var service = new PhoneNumberService())
                countryCode = (await service.GetCountryCodeForRegion(currentRegion)).Value;

            return new Tuple<int, string, string>(countryCode,
                                                  localization.GetCountryName(currentRegion),
                                                  currentRegion);
        }

        /// <summary>
        /// Ensures the stored prefix starts with "+". A value such as "44" is set again as "+44",
        /// which runs the callbacks for that new value. Old and new values are compared as object
        /// references.
        /// </summary>
        protected static void OnPhoneNumberPrefixChanging(BindableObject bindable, object oldValue, object newValue)
        {
            var strValue = System.Convert.ToString(newValue) ?? string.Empty;

            if (oldValue == newValue)
                return;

            var control = bindable as PhoneNumberView;

            if (!strValue.TrimStart().StartsWith("+"))
                control.PhoneNumberPrefix = "+" + strValue;
        }

        /// <summary>
        /// Before initialization the new prefix is only saved for OnParentSet to apply. Afterwards,
        /// unless the control itself is setting a country, the matching country is looked up on the
        /// main thread and the label and region are updated.
        /// </summary>
        protected static void OnPhoneNumberPrefixChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var strValue = System.Convert.ToString(newValue) ?? string.Empty;

            if (oldValue == newValue)
                return;

            var control = bindable as PhoneNumberView;

            if (control.isInitialized)
            {
                if (control.isSettingCountry)
                    return;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await control.UpdateSelectedCountry(strValue);
                });
            }
            else
            {
                control.initializeWithPrefix = strValue;
            }
        }

        /// <summary>
        /// Prefix received before initialization finished; read once by OnParentSet.
        /// </summary>
        private string initializeWithPrefix = null;
        /// <summary>
        /// False until OnParentSet has applied the starting country.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// True only while UpdateSelectedCountry assigns PhoneNumberPrefix.
        /// </summary>
        private bool isSettingCountry = false;

        /// <summary>
        /// Joins prefix and number with a single space, so "+44" and "1234" give "+44 1234". A null
        /// number gives "+44 " because string concatenation treats null as empty.
        /// </summary>
        public string GetFullPhoneNumber()
        {
            return this.PhoneNumberPrefix + " " + this.PhoneNumber;
        }

        public void SetFullPhoneNumber(ContactPreferenceModel model)
        {
            // Leaves the control unchanged when the model has no phone number. Otherwise the
            // prefix is set first, which runs the "+" check and either the country lookup or the
            // save for initialization.
            if (!string.IsNullOrEmpty(model.PhoneNumber))
            {
                this.PhoneNumberPrefix = model.PhoneNumberCountryCode;
                this.PhoneNumber = model.PhoneNumberNationalNumber;
            }
        }
    }
}
