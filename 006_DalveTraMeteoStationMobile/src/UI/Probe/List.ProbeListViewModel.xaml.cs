/*
 * Shows a list of probes and passes the user's search text, date range and filter taps to the view
 * model, which does the searching and filtering. Tapping a row opens that probe's page, and the
 * map button opens a map for the status the page was built with. ProbeItemBinding adds display
 * values to each probe row: battery symbol widths chosen from the battery status, and a
 * placeholder label when the probe status is Unknown.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Localization;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.ViewModels.Probe;
using DalveTra.MeteoStation.Web.Models.Enums;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class List : CommonContentPage
    {
        private readonly ProbeListViewModel _viewModel;

        public ObservableCollection<ProbeItemBinding> Probes { get; private set; }

        public ProbeStatus Status { get; private set; }

        public List(ProbeListViewModel viewModel, ProbeStatus status)
        {
            InitializeComponent();
            _viewModel = viewModel;
            // The end date can't be later than now, and the start date can't be later than the end
            // date as it stands when the page is built.
            txtDateUntil.MaximumDate = DateTime.Now;
            txtDateSince.MaximumDate = txtDateUntil.Date;
            Status = status;
        }

        /// <summary>
        /// The map uses the Status passed to the constructor, while row taps use the view model's
        /// Status.
        /// </summary>
        public async void btnMap_Clicked(object sender, EventArgs e)
        {
            await App.NavToMap(Status, isDescending: true);
        }

        public async void list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var model = e.Item as ProbeItemBinding;
            try
            {
                // A tapped item that isn't a ProbeItemBinding leads to no navigation.
                if (model != null)
                {
                    // Clears the row highlight before leaving the page.
                    list.SelectedItem = null;
                    await App.NavToProbe(model.Key, _viewModel.Status);
                }
            }
            catch (Exception ex)
            {
                // Writes the exception to the console and then throws it again, so a navigation
                // failure still reaches the caller.
                Console.WriteLine(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Each text change starts a new search on the view model with the bar's whole current
        /// text.
        /// </summary>
        private async void txtSearchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = ((SearchBar)sender).Text;
            await _viewModel.Search(text);
        }

        /// <summary>
        /// Both date pickers share this handler, and the sender tells them apart.
        /// </summary>
        private void txtDate_DateSelected(object sender, DateTime? e)
        {
            var txt = (DateEntry)sender;
            // Keeps only the date part, so 14:30 on a given day becomes midnight of that day.
            var date = e.Value.Date;
            if (txt == txtDateSince)
                _viewModel.DateSince = date;
            else
                _viewModel.DateUntil = date;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await _viewModel.OpenFilter();
        }
    }

    public class ProbeItemBinding : ProbeItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Hides the base event, and the empty delegate means raising it needs no null check.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged = delegate { };

        public string SymbolMeasurementStatus { get; set; }

        public string SymbolGatewayBatteryLevel { get; set; }

        /// <summary>
        /// Low and Ok map to their own widths, and Unknown or any other value maps to the zero
        /// width.
        /// </summary>
        public int SymbolGatewayBatteryLevelPosition
        {
            get
            {
                switch (this.GateWayBatteryLevel)
                {
                    case BatteryStatus.Ok:
                        return Resource.GatewayBatteryLevelWidthOk;
                    case BatteryStatus.Low:
                        return Resource.GatewayBatteryLevelWidthLow;
                    case BatteryStatus.Unknown:
                        return Resource.GatewayBatteryLevelWidthZero;
                    default:
                        return Resource.GatewayBatteryLevelWidthZero;
                }
            }
        }

        public string SymbolProbeBatteryLevel { get; set; }

        public int SymbolProbeBatteryLevelPosition
        {
            get
            {
                switch (this.BatteryStatus)
                {
                    case BatteryStatus.Ok:
                        return Resource.ProbeBatteryLevelWidthOk;
                    case BatteryStatus.Low:
                        return Resource.ProbeBatteryLevelWidthLow;
                    case BatteryStatus.Unknown:
                        return Resource.ProbeBatteryLevelWidthZero;
                    default:
                        return Resource.ProbeBatteryLevelWidthZero;
                }
            }
        }

        /// <summary>
        /// An Unknown status shows the localized no-measurements text in place of the base value.
        /// </summary>
        public string ProbeValue
        {
            get
            {
                if (this.ProbeStatus == ProbeStatus.Unknown)
                    return Texts.NoMeasurementsLabel;
                else
                    return base.ProbeValue;
            }
        }

        public string ProbeValueFont { get { return Resource.ListIconFont; } }
        public double ProbeValueSize { get { return Resource.ListIconSize; } }
        public SKColor ProbeValueColor { get; set; }

        public string LastMeasurementDate { get; set; }
        public string SecondColumn { get; set; }
    }
}
