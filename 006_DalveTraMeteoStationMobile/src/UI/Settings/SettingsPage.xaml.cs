/*
 * Shows the user's settings in three tabs (common, measure units, profile) and saves them
 * together. On its first appearance the page copies the stored preferences into its own working
 * copy, then the common and measure-unit views edit that copy. Each tab view and the crop
 * threshold list is created once and kept, so edits survive tab switches until Save. Save writes
 * the preferences first, then any changed thresholds, then the profile. A failed profile save
 * shows its message and keeps the page open; otherwise a toast appears and the page is popped.
 */
using System;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Settings;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : CommonContentPage
    {
        /// <summary>
        /// The working copy the common and measure-unit views edit. It stays null until the
        /// background copy finishes, and tabBar_Command ignores taps until then.
        /// </summary>
        private UserPreferences UserPreferences;
        CommonView commonView;
        MeasureUnitsView measureUnitsView;
        ProfileView profileView;
        CropThresholdListPage thresholdsPage;
        /// <summary>
        /// OnAppearing runs again whenever the page reappears, for example on returning from the
        /// thresholds list. Rebuilding the copy then would detach the cached views from the object
        /// that Save writes.
        /// </summary>
        bool isInitialized = false;

        public SettingsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (isInitialized == false)
            {
                isInitialized = true;
                // Only the listed fields are copied, so edits do not touch the service's
                // preferences object until Save passes this copy in.
                ETask.Run(delegate
                {
                    var preferences = UserPreferencesService.Instance.UserPreferences;
                    UserPreferences = new UserPreferences()
                    {
                        CommonSettings = new CommonSettingsModel()
                        {

                            EndOfLastGrowingSeasonDate = preferences.CommonSettings.EndOfLastGrowingSeasonDate,
                            SeedingDate = preferences.CommonSettings.SeedingDate,
                        },

                        MeasureUnitSettings = new MeasureUnitSettingsModel()
                        {
                            PrecipitationUnit = preferences.MeasureUnitSettings.PrecipitationUnit,
                            TemperatureUnit = preferences.MeasureUnitSettings.TemperatureUnit,
                            WindSpeedUnit = preferences.MeasureUnitSettings.WindSpeedUnit,
                            WindDirectionUnit = preferences.MeasureUnitSettings.WindDirectionUnit,
                            VolumetricContentUnit = preferences.MeasureUnitSettings.VolumetricContentUnit,
                            HydrostaticLevelUnit = preferences.MeasureUnitSettings.HydrostaticLevelUnit,
                            AreaUnit = preferences.MeasureUnitSettings.AreaUnit
                        },
                    };


                    // The common view is built and shown on the UI thread once the copy exists.
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        LoadCommonSettings();
                    });
                });
            }
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // The indicator is reset only on the failure path, because a successful save pops the
            // page.
            container.IsActivityRunning = true;
            await UserPreferencesService.Instance.Save(UserPreferences);

            // Changed crop thresholds (CommonView opens their list) are saved with the rest, in the
            // chosen temperature unit.
            if (thresholdsPage?.HasChanges == true)
            {
                // The thresholds are converted to the current temperature unit before they are
                // read, so the values match the Unit stored with them.
                thresholdsPage.UseUnit(UserPreferences.MeasureUnitSettings.TemperatureUnit);
                using var service = new UserRoamingPreferencesService(TokenServiceHelper.SessionToken);
                // The dictionary is keyed by each threshold's Min.ID, so ToDictionary throws if
                // two thresholds share an ID.
                await service.Save(new GrowingDegreeDay(thresholdsPage.Thresholds.ToDictionary(x => x.Min.ID, x => new GrowingDegreeDay.Range(x.Min.Value, x.Max.Value))) { Unit = UserPreferences.MeasureUnitSettings.TemperatureUnit });
            }

            // The profile view exists only if its tab was opened; otherwise the profile is not
            // saved.
            if (profileView != null)
            {
                var status = await profileView.Save();

                if (!status.Success)
                {
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        lblMessage.Text = status.Message;
                        lblMessage.IsError = true;
                        container.IsActivityRunning = false;
                    });
                    // By this point the preferences and any thresholds have already been saved;
                    // only the profile failed.
                    return;
                }
            }

            Device.BeginInvokeOnMainThread(delegate
            {
                DependencyService.Get<IToastMessage>()?.ShowToast(AppResources.ChangesAreSaved);
            });

            await this.Navigation.TPopAsync();
        }

        void tabBar_Command(object sender, CommandEventArgs e)
        {
            if (UserPreferences == null) return;

            // Parameters other than the three strings below are ignored.
            switch (e.CommandParameter)
            {
                case "CommonSettings":
                    LoadCommonSettings();
                    break;

                case "MeasureUnitSettings":
                    LoadMeasureUnitSettings();
                    break;

                case "ProfileSettings":
                    LoadProfileSettings();
                    break;
            }
        }

        private void LoadCommonSettings()
        {
            // The view is reused, so switching back shows the same edits.
            commonView = commonView ?? new CommonView(UserPreferences.CommonSettings) { EditThresholdsDelegate = EditThresholds };
            tabContent.Content = commonView;
        }

        /// <summary>
        /// Opens the crop thresholds (growing degree days); the list is kept, so its edits wait for
        /// Save as the tabs' do.
        /// </summary>
        private async void EditThresholds()
        {
            if (thresholdsPage != null)
            {
                // The unit is reapplied because it may have changed on the measure-units tab since
                // the list was last open.
                thresholdsPage.UseUnit(UserPreferences.MeasureUnitSettings.TemperatureUnit);
                await Navigation.TPushAsync(thresholdsPage);
                return;
            }
            thresholdsPage = new CropThresholdListPage();
            await Navigation.TPushAsync(thresholdsPage);
            // The list is pushed first and then loaded from the working copy.
            await thresholdsPage.InitializePreferences(UserPreferences);
        }

        private void LoadMeasureUnitSettings()
        {
            measureUnitsView = measureUnitsView ?? new MeasureUnitsView(UserPreferences.MeasureUnitSettings);
            tabContent.Content = measureUnitsView;
        }

        private void LoadProfileSettings()
        {
            profileView = profileView ?? new ProfileView();
            tabContent.Content = profileView;
        }

        private void LoadEmptySettings()
        {
            // Unlike the other loaders, this builds a new, uncached view with no model on every
            // call.
            tabContent.Content = new MeasureUnitsView(null);
        }
    }
}
