/*
 * Sets up the import wizard by sharing one default import model as the binding context of this
 * page and its file-input and list pages, then leaves the page when finishing is requested.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using System;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Field.Import
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportWizardPage : WizardPage
    {
        ImportShapeModel model = ImportShapeModel.CreateDefault();

        public ImportWizardPage()
        {
            InitializeComponent();

            FinishRequested += ImportWizardPage_FinishRequested;

            model.Parent = this;
            BindingContext = model;
            // Both step pages are given the same model instance, so each step binds to the data
            // this page holds.
            fileInputPage.BindingContext = BindingContext;
            listPage.BindingContext = BindingContext;
        }

        private async void ImportWizardPage_FinishRequested(object sender, CancelEventArgs e)
            => await Navigation.TPopAsync();
    }
}
