/*
 * Switches a sensor data view between chart and table pages. A button click walks up the element
 * tree to the enclosing SensorDataPage, reads the mode from the button's CommandParameter and runs
 * the command mapped to that mode. That command builds a chart or table page from the found page's
 * DeviceModel and MeasureModel and hands it to ReplaceWith on MainPage.CurrentPage. Children added
 * to the header get the header's binding context.
 */
using CommonHelpers.EventBus;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorDataPageLayout : CondensedStackLayout
    {
        /// <summary>
        /// Maps each data mode to the command that opens its page; only Chart and Table have
        /// entries.
        /// </summary>
        readonly Dictionary<SensorDataPage.DataMode, Command> dataModeCommands;

        public void InitializeUI()
        {
        }

        public SensorDataPageLayout()
        {
            InitializeComponent();

            dataModeCommands = new Dictionary<SensorDataPage.DataMode, Command> {
                { SensorDataPage.DataMode.Chart, new Command<SensorDataPage>(NavigateToChart)} ,
                { SensorDataPage.DataMode.Table, new Command<SensorDataPage>(NavigateToTable)}
            };

            InitializeUI();
        }

        private async void NavigateToChart(SensorDataPage page)
        {
            var chartPage = new SensorDataChartPage(page.DeviceModel, page.MeasureModel);
            await MainPage.CurrentPage.ReplaceWith(chartPage);
        }


        private async void NavigateToTable(SensorDataPage page)
        {
            var tablePage = new SensorDataTablePage(page.DeviceModel, page.MeasureModel);
            await MainPage.CurrentPage.ReplaceWith(tablePage);
        }

        async void btnDataMode_Clicked(object sender, EventArgs e)
        {
            var page = GetParentSensorDataPage(sender as Element);
            // Unboxing throws if CommandParameter is null or not a DataMode.
            var dataMode = (SensorDataPage.DataMode)btnDataMode.CommandParameter;
            Command dataModeCommand = null;

            // A mode with no entry in the map does nothing.
            if (dataModeCommands.TryGetValue(dataMode, out dataModeCommand))
            {
                dataModeCommand.Execute(page);
            }
        }

        /// <summary>
        /// Checks the element itself first, then recurses through Parent links, returning the first
        /// SensorDataPage or null once the root is passed; for button, layout, page the third call
        /// returns the page.
        /// </summary>
        SensorDataPage GetParentSensorDataPage(Element element)
        {
            if (element == null) return null;
            var page = element as SensorDataPage;
            if (page != null) return page;
            return GetParentSensorDataPage(element.Parent);
        }

        void header_BindingContextChanged(object sender, EventArgs e)
        {
        }

        void header_ChildAdded(object sender, ElementEventArgs e)
        {
            // Copies the header's current context onto each child as it is added.
            e.Element.BindingContext = header.BindingContext;

        }
    }
}
