/*
 * Fetches daily and hourly forecasts for one device, identified by its serial hex, and converts
 * each returned measurement into the user's chosen units. Both methods build a query URL, request
 * it through the base service with bypassCache set, then run every item through a
 * ConvertDataService built from the stored unit settings.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using Xamarin.Essentials;

namespace DalveTra.MeteoStation.Mobile.Services
{
    class ForecastService : BaseService
    {
        /// <summary>
        /// Read once in the constructor, so if the singleton later holds a different
        /// UserPreferences object, this instance keeps using the old one.
        /// </summary>
        private UserPreferences prefs;

        public ForecastService(string token)
            : base(token)
        {
            prefs = UserPreferencesService.Instance.UserPreferences;
        }

        public async Task<ObservableCollection<MeasureInfoModel>> GetDaily(string serialHex)
        {
            var url = Urls.Forecast_Daily;
            url += $"?serialHex={serialHex}";
            
            var data = await GetAsync<ObservableCollection<MeasureInfoModel>>(url, bypassCache: true);
            var list = new ObservableCollection<MeasureInfoModel>();
            
            // A new converter is built on each call, so unit settings changed on the captured
            // preferences object apply to the next fetch.
            var convertorService = new ConvertDataService(prefs.MeasureUnitSettings);
            
            foreach (var item in data.Data)
            {
                list.Add(convertorService.ConvertMeasureInfoModel(item));
            }

            return list;
        }

        public async Task<ObservableCollection<MeasureInfoModel>> GetHourly(string serialHex)
        {
            var url = Urls.Forecast_Hourly;
            url += $"?serialHex={serialHex}";
            
            var data = await GetAsync<ObservableCollection<MeasureInfoModel>>(url, bypassCache: true);
            var list = new ObservableCollection<MeasureInfoModel>();
            
            // Same conversion as GetDaily; only the endpoint differs.
            var convertorService = new ConvertDataService(prefs.MeasureUnitSettings);
            
            foreach (var item in data.Data)
            {
                list.Add(convertorService.ConvertMeasureInfoModel(item));
            }
            
            return list;
        }
    }
}
