using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.MeteoStation.Sensor;
using DalveTra.MeteoStation.Localization;
using LocKeys = DalveTra.MeteoStation.Localization.LocalizationKeys.Pages.ProbesCommon;
using DalveTra.MeteoStation.Localization.LocalizationKeys.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using DalveTra.MeteoStation.Mobile.Controls;
using DalveTra.MeteoStation.Mobile.UI.Report;
using DalveTra.MeteoStation.Web.Models.MeteoStation.Report;
using DalveTra.MeteoStation.Mobile.Stores;
using DalveTra.MeteoStation.Mobile.UI.AddNewOrEdit;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class List : CommonContentPage
    {
    }
}
