/*
 * Shows one field's statistics as a single grouped list and lets the user delete, edit, hide or
 * show the field, or open a chart for a condition measure. On appearing, the page either reloads
 * the field from the server or builds the list from the statistics it already holds, depending on
 * RequestRemote. A successful remote load replaces Model, sets RequestRemote to false and then
 * runs the same local build. The local build also shows a help hint until the attendance service
 * reports its key as attended. GroupedModel wraps the field so the list can bind it as one group
 * whose children are its Items.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Field;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SummaryPage : CommonContentPage
{
    /// <summary>
    /// Key under which the attendance service records that the list help hint was shown.
    /// </summary>
    private const string attendanceKey = "FieldSummaryHelpHint";

    private MessageAttendanceService service = new();

    private GroupedModel? model;

    private Command<object?>? listItemTapCommand;

    private Command<object?>? listItemHelpCommand;

    private ModalViewLayout modalHelp;

    /// <summary>
    /// Used as the list's items source only in the constructor; LoadLocalData later hands the list
    /// a separate one-element array.
    /// </summary>
    private ObservableCollection<GroupedModel> items = [];

    public new GroupedModel Model
    {
        get => model!;
        set
        {
            model = value;
            // Rebinding here makes the list's bindings follow each new GroupedModel, including the
            // one built after a remote reload.
            list.BindingContext = value;
        }
    }

    public ObservableCollection<GroupedModel> Items
    {
        get => items;
        set => items = value;
    }

    public Command DeleteCommand { get; }

    public Command EditCommand { get; }

    public Command ViewCommand { get; }

    /// <summary>
    /// Null means undecided, so OnAppearing computes it through ShouldRequestRemote. True means
    /// fetch the field from the server, and false means build from local statistics.
    /// </summary>
    public bool? RequestRemote { get; set; }

    public event EventHandler? Updated;

    public event EventHandler? Deleted;

    public SummaryPage(Web.Models.Field? field = null)
    {
        InitializeComponent();

        DeleteCommand = new Command(async () => await DeleteItemAsync());
        EditCommand = new Command(async () => await EditItemAsync());
        ViewCommand = new Command(async () => await ViewItemAsync());

        // Tapping an item only selects it; AssignContextHelp receives this command together with
        // the help command.
        listItemTapCommand = new Command<object?>(async x =>
        {
            this.list.SelectedItem = x;
        });

        listItemHelpCommand = new Command<object?>(ShowModalHelp);

        this.list.ItemTemplate = new StatisticItemTemplateSelector();
        this.list.ItemsSource = this.items;

        // The page's commands are copied onto the model so the bound group can trigger delete,
        // edit and view.
        this.Model = new GroupedModel(field!) { DeleteCommand = DeleteCommand, EditCommand = EditCommand, ViewCommand = ViewCommand };
    }

    protected override void CleanUp()
    {
        base.CleanUp();

        this.list.CleanUp(null, list_ItemTapped);
    }

    protected void ShowModalHelp(object? bindingContext)
    {
        // The help modal is created once and reused on later requests.
        modalHelp = modalHelp ?? ModalViewLayout.CreateModalHelp(true);

        Grid.SetRow(modalHelp, 0);
        Grid.SetColumn(modalHelp, 0);
        grid.Add(modalHelp);

        modalHelp.Show(bindingContext);
    }

    protected override bool OnBackButtonPressed()
    {
        // While the help modal is open, Back closes it and consumes the press instead of leaving
        // the page.
        if (modalHelp?.IsVisible ?? false)
        {
            modalHelp.Dismiss();
            return true;
        }

        return base.OnBackButtonPressed();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        MainThread.BeginInvokeOnMainThread(async () =>
        {
            if (RequestRemote is { } remote)
            {
                Reload(remote);
            }
            else
            {
                await TriggerReload();
            }
        });
    }

    private void Reload(bool isRemote)
    {
        if (isRemote)
        {
            if (Model is not null)
                LoadRemoteData();
        }
        else
        {
            RunOnFirstNavigationTo(async () => await LoadLocalData());
        }
    }

    private async Task TriggerReload()
    {
        RequestRemote = await ShouldRequestRemote();
        Reload(RequestRemote.Value);
    }

    private async Task<bool> ShouldRequestRemote()
    {
        // If Model already has nitrogen statistics, this returns false without asking the profile
        // service, so the page loads locally. If they are null, it loads remotely only when the
        // profile allows the nitrogen uptake feature.
        var isNitrogenUptakeAllowed = false;

        if (Model?.Statistics?.Nitrogen is null)
        {
            using var service = new ProfileService(TokenServiceHelper.SessionToken);
            isNitrogenUptakeAllowed = await service.IsNitrogenUptakeAllowedFeatureAllowed();
        }

        return isNitrogenUptakeAllowed;
    }

    private void LoadRemoteData(bool triggerUpdateEvent = false)
    {
        // The indicator stays on until LoadModel runs, and LoadModel turns it off whether or not
        // the fetch succeeded.
        this.container.IsActivityRunning = true;

        // The fetch runs off the UI thread, and its result is posted back to the main thread
        // before the model is touched.
        ETask.Run(async () =>
        {
            using var service = new FieldService(TokenServiceHelper.SessionToken);
            var currentField = await service.Get(this.model!.ID);

            MainThread.BeginInvokeOnMainThread(() => RunOnFirstNavigationTo(async () => await LoadModel(currentField, triggerUpdateEvent)));
        });
    }

    private async Task LoadModel(StatusModel<Web.Models.Field> statusModel, bool triggerUpdateEvent = false)
    {
        // On failure Model is kept and RequestRemote stays true, so the next appearance tries the
        // server again.
        if (statusModel.Success)
        {
            Model = new GroupedModel(statusModel.Data!) { DeleteCommand = DeleteCommand, EditCommand = EditCommand, ViewCommand = ViewCommand };
            RequestRemote = false;

            await LoadLocalData();

            if (triggerUpdateEvent)
                Updated?.Invoke(this, EventArgs.Empty);
        }

        this.container.IsActivityRunning = false;
    }

    private async Task LoadLocalData()
    {
        // Items is rebuilt from Statistics on every load, and the group's enumeration yields
        // exactly these items.
        Model.Items = AgroStatisticsItemModel.CreateForField(Model.Statistics).ToArray();

        // A single-element array makes the list show exactly one group: this field.
        var groupedItems = new[] { Model }.ToArray();
        this.list.SetItemsSource(groupedItems);

        var alreadyAttended = await service.IsAttended(attendanceKey);
        var presentHelpHint = !alreadyAttended;

        await this.list.AssignContextHelp(listItemTapCommand!, listItemHelpCommand!, presentHelpHint);

        // Recording the hint as attended runs in the background, and the list does not wait for
        // it.
        if (presentHelpHint)
            ETask.Run(async () => await service.Set(attendanceKey, TimeSpan.FromDays(30)));
    }

    async void btnDelete_Clicked(object sender, System.EventArgs e)
    {
        await DeleteItemAsync();
    }

    private async Task DeleteItemAsync()
    {
        if (Model is not null)
        {
            // Deletion proceeds only when the returned button text equals DeleteField; Cancel
            // returns different text.
            if (await DisplayActionSheet(AppResources.FieldDeletePrompt, AppResources.Cancel, AppResources.DeleteField) == AppResources.DeleteField)
            {
                this.container.IsActivityRunning = true;

                var oldFieldID = Model.ID;

                using (var service = new FieldService(TokenServiceHelper.SessionToken))
                {
                    var result = await service.Delete(oldFieldID);
                    // If the delete fails, the page stays open and the indicator is simply turned
                    // off.
                    if (result.Success)
                    {
                        Deleted?.Invoke(this, EventArgs.Empty);
                        await Navigation.TPopAsync();
                    }
                }

                this.container.IsActivityRunning = false;
            }
        }
    }

    async void btnEye_Clicked(object sender, System.EventArgs e)
    {
        await ViewItemAsync();
    }

    private async Task ViewItemAsync()
    {
        if (this.Model is not null)
        {
            // The flag is flipped locally first, then the new value is sent for this single field
            // ID.
            this.Model.IsHidden = !this.Model.IsHidden;

            using (var service = new FieldVisibilityService(TokenServiceHelper.SessionToken))
            {
                await service.SetVisibility([this.Model.ID], this.Model.IsHidden);
            }
        }
    }

    async void btnPencil_Clicked(object sender, System.EventArgs e)
    {
        await EditItemAsync();
    }

    private async Task EditItemAsync()
    {
        if (Model is not null)
        {
            var page = new DesignWizardPage() { Model = model! };
            // The subscription is removed in DesignWizardPage_Updated the first time the wizard
            // reports an update.
            page.Updated += DesignWizardPage_Updated;

            await Navigation.TPushAsync(page);
        }
    }

    private void DesignWizardPage_Updated(object? sender, EventArgs e)
    {
        if (sender is DesignWizardPage page)
        {
            page.Updated -= DesignWizardPage_Updated;

            // After an edit, the field is fetched again, and Updated is raised once the new model
            // has loaded.
            LoadRemoteData(true);
        }
    }

    private async void list_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        if (e.Item is ConditionMeasureModel item)
        {
            // Seasons without an end-date estimate are dropped. For example, {2023: ends Oct 2023,
            // 2024: no estimate} becomes {"2023": "2023"}, keyed by season key and valued by end
            // year.
            var availableBusinessYears = Model?.BusinessYears?.Select(x => new KeyValuePair<int, DateTime?>(x.Key, x.Value?.EndDateEstimate)).Where(kvp => kvp.Value.HasValue).ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value?.Year.ToString());
            // When no season has an end estimate, selectedTab is passed as null.
            var lastKey = availableBusinessYears?.Any() is true ? availableBusinessYears.Last().Key : null;

            // The seasons are the page's tabs; the latest one is shown first.
            var page = new NitrogenUptakeConditionChartPage(device: null, measure: item, tabBarItems: availableBusinessYears, selectedTab: lastKey);
            // The field title is appended on its own line under the chart's description.
            page.Description += Environment.NewLine + FieldDetailsModel.GetFieldTitle(this.Model);

            await this.Navigation.TPushAsync(page);
        }
    }
}

public partial class SummaryPage //View Model
{
    /// <summary>
    /// Copies the given field through the base constructor and enumerates its Items, so the list
    /// can treat the field itself as a group of measures.
    /// </summary>
    public class GroupedModel(Web.Models.Field field) : Web.Models.Field(field), IEnumerable<IMeasureModel>
    {
        private Command? deleteCommand;

        private Command? editCommand;

        private Command? viewCommand;

        public IEnumerable<IMeasureModel> Items { get; set; } = [];

        public Command DeleteCommand
        {
            get => deleteCommand!;
            set
            {
                // PropertyChanged is raised only when a different command instance is assigned, so
                // reassigning the same command does nothing.
                if (ReferenceEquals(deleteCommand, value))
                    return;

                deleteCommand = value;
                OnPropertyChanged(nameof(DeleteCommand));
            }
        }

        public Command EditCommand
        {
            get => editCommand!;
            set
            {
                if (ReferenceEquals(editCommand, value))
                    return;

                editCommand = value;
                OnPropertyChanged(nameof(EditCommand));
            }
        }

        public Command ViewCommand
        {
            get => viewCommand!;
            set
            {
                if (ReferenceEquals(viewCommand, value))
                    return;

                viewCommand = value;
                OnPropertyChanged(nameof(ViewCommand));
            }
        }

        /// <summary>
        /// Enumeration always reflects the current Items, so replacing Items changes what the group
        /// yields.
        /// </summary>
        public IEnumerator<IMeasureModel> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
