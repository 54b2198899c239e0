/*
 * Backs the field import wizard's commands and bindings. Browse lets the user pick a zip, sends it
 * to FieldImportService for inspection and, on success, keeps the file, fills Fields and advances
 * the wizard. Import asks for confirmation, sends the same file again with the purge option, and
 * advances to the next step. Both set IsBusy while they run, and both report server errors through
 * alerts on Parent, which leaves the step unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Platform;
using FilePicker = DalveTra.MeteoStation.Mobile.Platform.FilePicker;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// The state of the field import wizard: the picked shape archive, the fields the server found
    /// in it and the purge option. Browse inspects the archive and moves to the list step; Import
    /// sends it and moves to the finish step.
    /// </summary>
    public class ImportShapeModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set only after a successful inspection; ImportCommand can run only while it is non-null.
        /// </summary>
        private FilePicker.File file;

        /// <summary>
        /// The wizard page that shows the steps; alerts and step changes go through it.
        /// </summary>
        public Page Parent { get; set; }

        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                // Returns early on an equal value so bindings are not notified without a change.
                if (isBusy == value)
                {
                    return;
                }

                isBusy = value;
                OnPropertyChanged();
            }
        }

        private bool purge;
        public bool Purge
        {
            get => purge;
            set
            {
                if (purge == value)
                {
                    return;
                }

                purge = value;
                OnPropertyChanged();
                // PurgeText depends on Purge, so its change is announced too.
                OnPropertyChanged(nameof(PurgeText));
            }
        }

        public string PurgeText => Purge ? AppResources.ImportPurgeTrue : AppResources.ImportPurgeFalse;

        private ObservableCollection<ListItem<Field>> fields = new ObservableCollection<ListItem<Field>>();
        public ObservableCollection<ListItem<Field>> Fields
        {
            get => fields;
            private set
            {
                // The whole collection is replaced on each inspection, so the setter must notify.
                fields = value;
                OnPropertyChanged();
            }
        }

        public Command BrowseCommand { get; }

        public Command ImportCommand { get; }

        private ImportShapeModel()
        {
            BrowseCommand = new Command(async () => await Browse(), () => !IsBusy);
            // ImportCommand stays disabled until a file has been inspected. Browse calls
            // ChangeCanExecute after setting file so that the button refreshes.
            ImportCommand = new Command(async () => await Import(), () => !IsBusy && file != null);
        }

        public static ImportShapeModel CreateDefault() => new ImportShapeModel();

        private async Task Browse()
        {
            var picked = await new FilePicker().PickFile(FileTypes.Zip);
            // A cancelled pick returns before IsBusy is set, so nothing changes.
            if (picked == null)
            {
                return;
            }

            IsBusy = true;
            try
            {
                StatusModel<System.Collections.Generic.IEnumerable<Field>> result;
                // The stream and the service are disposed before the result is looked at.
                using (var stream = await picked.GetStreamAsync())
                using (var service = new FieldImportService(TokenServiceHelper.SessionToken))
                {
                    result = await service.Inspect(stream);
                }

                if (result.Success)
                {
                    // On failure, file keeps its earlier value, so a previously inspected archive
                    // can still be imported.
                    file = picked;
                    // Null data gives an empty list. Each field is wrapped with its ID as the key
                    // and its Name as the label.
                    Fields = new ObservableCollection<ListItem<Field>>(
                        (result.Data ?? Enumerable.Empty<Field>()).Select(x => new ListItem<Field>(x, f => f.ID, f => f.Name)));
                    ImportCommand.ChangeCanExecute();
                    (Parent as WizardPage)?.TransitionToAdjacentPage(isNext: true);
                }
                else
                {
                    // Parent must be set before the commands run, since alerts are shown through
                    // it.
                    await Parent.DisplayAlert(null, result.Message, AppResources.OK);
                }
            }
            finally
            {
                // Reset in finally so the model is not left busy after a failed call.
                IsBusy = false;
            }
        }

        private async Task Import()
        {
            if (!await Parent.DisplayAlert(null, AppResources.ImportConfirmPrompt, AppResources.OK, AppResources.Cancel))
            {
                return;
            }

            IsBusy = true;
            try
            {
                var request = new FieldShapeImportRequest
                {
                    FileName = file.FileName,
                    Purge = Purge
                };

                StatusModel result;
                // The archive is read again from the picked file, because the inspection stream
                // was disposed.
                using (var stream = await file.GetStreamAsync())
                using (var service = new FieldImportService(TokenServiceHelper.SessionToken))
                {
                    result = await service.Import(request, stream);
                }

                if (result.Success)
                {
                    await Parent.DisplayAlert(null, AppResources.ImportComplete, AppResources.OK);
                    (Parent as WizardPage)?.TransitionToAdjacentPage(isNext: true);
                }
                else
                {
                    await Parent.DisplayAlert(null, result.Message, AppResources.OK);
                }
            }
            finally
            {
                // Reset in finally so the model is not left busy after a failed call.
                IsBusy = false;
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // When propertyName is omitted, it is filled with the calling member's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
