/*
 * Runs a two-step stepper for designing a field: a map step where the user draws the field
 * outline, and a details step that saves the field through FieldService. Setting Model copies it
 * into a private working copy, and both step pages are filled from that copy. Each forward request
 * is checked or saved by the handler for the current step, and setting the event's Cancel flag
 * keeps the stepper where it is. After a successful save the page pops itself, raises Created or
 * Updated, and then runs SaveCompleteCommand with the service result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Field;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DesignWizardPage : CommonContentPage
{
    /// <summary>
    /// Makes stepper.InitializeOnAppearing run only on the first appearance, not each time the page
    /// is shown again.
    /// </summary>
    bool isInitialized;

    /// <summary>
    /// The working copy that both steps write into, kept apart from model so edits do not change it
    /// until a save succeeds.
    /// </summary>
    Web.Models.Field editedModel;
    Web.Models.Field model;

    public static readonly BindableProperty AllowCurrentLocationProperty = BindableProperty.Create(
        nameof(AllowCurrentLocation),
        typeof(bool),
        typeof(DesignWizardPage), true, BindingMode.OneWay, null, null, null, null, null);

    public event EventHandler Created;
    public static readonly BindableProperty CameraViewProperty = BindableProperty.Create(nameof(CameraView), typeof(Web.Models.CameraView), typeof(DesignWizardPage), null);

    public static readonly BindableProperty SaveCompleteCommandProperty = BindableProperty.Create(
        nameof(SaveCompleteCommand),
        typeof(Command<StatusModel>),
        typeof(DesignWizardPage));

    public event EventHandler Updated;

    public bool AllowCurrentLocation
    {
        get => (bool)GetValue(AllowCurrentLocationProperty);
        set => SetValue(AllowCurrentLocationProperty, value);
    }

    public Web.Models.CameraView CameraView
    {
        get => (Web.Models.CameraView)GetValue(CameraViewProperty);
        set => SetValue(CameraViewProperty, value);
    }

    public Command<StatusModel> SaveCompleteCommand
    {
        get => (Command<StatusModel>)GetValue(SaveCompleteCommandProperty);
        set => SetValue(SaveCompleteCommandProperty, value);
    }

    public Web.Models.Field EditedModel
    {
        // Returns a new copy on every read, so callers cannot change the working copy.
        get => new Web.Models.Field(editedModel);
    }

    public Web.Models.Field Model
    {
        get => model;
        set
        {
            model = value;
            if (value != null)
            {
                editedModel = new Web.Models.Field(value);
            }

            // Fills both steps from the working copy.
            SetDetailsModel(editedModel);
            SetBoundsModel(editedModel);
        }
    }


    public void SetTrackPoints(IEnumerable<Web.Models.Location> trackPoints)
    {
        if (mapPage != null)
        {
            mapPage.SetTrackPoints(trackPoints);
        }
    }
    void SetBoundsModel(Web.Models.Field value)
    {
        // The map is only given design points when the field already has bounds, so a new field
        // leaves the map empty.
        if (mapPage != null && value?.Bounds != null)
        {
            mapPage.SetDesignPoints(value.Bounds);
        }
    }

    void SetDetailsModel(Web.Models.Field value)
    {
        if (detailsPage != null)
        {
            // Details are shown in the user's preferred area unit.
            detailsPage.Model = new FieldDetailsModel(value,
                UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);
            detailsPage.Model.Variety.ContainerPage = this;
        }
    }


    public DesignWizardPage()
    {
        InitializeComponent();

        // The stepper reports navigation requests through these events, and the handlers decide
        // whether the move goes ahead.
        stepper.PreviousPageRequested += DesignWizardPage_PreviousPageRequested;
        stepper.NextPageRequested += DesignWizardPage_NextPageRequested;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isInitialized)
        {
            isInitialized = true;

            stepper.InitializeOnAppearing();
        }
    }

    protected override void CleanUp()
    {
        base.CleanUp();

        mapPage.CleanUp();
    }

    void DesignWizardPage_PreviousPageRequested(object sender, CancelEventArgs e)
    {
        stepper.TransitionBackwards();
    }

    /// <summary>
    /// Each branch can set e.Cancel to keep the stepper on the current step, and only when it stays
    /// false does the stepper move forward.
    /// </summary>
    async void DesignWizardPage_NextPageRequested(object sender, CancelEventArgs e)
    {
        var stepPage = stepper.CurrentStep;

        if (stepPage == mapPage)
        {
            if (mapPage.HasPolygon)
            {
                // With no Model set there is no working copy yet, so one is built from the drawn
                // polygon and handed to the details page, which the details step reads next.
                if (editedModel == null)
                {
                    editedModel = new Web.Models.Field()
                    {
                        Bounds = mapPage.DesignPoints.ToArray()
                    };
                    SetDetailsModel(editedModel);
                }
                else
                {
                    editedModel.Bounds = mapPage.DesignPoints.ToArray();
                }

                stepPage.Message = string.Empty;
            }
            else
            {
                e.Cancel = true;
                // Without a polygon the step stays put and shows a warning.
                stepPage.Message = AppResources.FieldDrawWarning;
            }
        }

        if (stepPage == detailsPage)
        {
            // The details entered by the user are written back into the working copy before it is
            // sent.
            detailsPage.Model.CopyTo(editedModel);

            using (var service = new FieldService(TokenServiceHelper.SessionToken))
            {
                // IsNew decides whether the field is created or edited.
                var result = detailsPage.Model.IsNew ?
                    await service.Create(editedModel) :
                    await service.Edit(editedModel);

                if (result.Success)
                {
                    bool updated = !detailsPage.Model.IsNew;

                    model = new Web.Models.Field(result.Data);

                    // The page is popped before Created or Updated is raised and before
                    // SaveCompleteCommand runs.
                    await Navigation.TPopAsync();

                    if (updated)
                    {
                        Updated?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        Created?.Invoke(this, EventArgs.Empty);
                    }

                    SaveCompleteCommand?.ExecuteIfCan(result);
                }
                else
                {
                    // On failure the service's last message is shown and the step is kept.
                    stepPage.Message = service.LastMessage;
                }

                e.Cancel = !result.Success;
            }
        }

        if (!e.Cancel)
        {
            stepper.TransitionForwards();
        }

        // Runs on every path, whether or not the step moved.
        stepPage.StopActivity();
    }
}
